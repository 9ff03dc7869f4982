/*
 * Keeps one PlayerData in memory and saves it as a JSON string under a single key through BF_Save.
 * BF_App saves it on pause and quit and reloads it on resume.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

namespace EVVONEX
{
	public class BF_DataManager : BF_Singleton<BF_DataManager> 
	{
		#region  [ CONSTANTS ]
		private readonly string KEY_PLAYER_LOCAL_DATA = "KEY_PLAYER_LOCAL_DATA";
		#endregion

		#region  [ MEMBER ]
		[HideInInspector]public bool bInit;

		public PlayerData playerData;
		#endregion

		#region  [ FUNCTIONS ]
		public void Init()
		{
			// A second Init neither reloads the data nor raises the loaded event again.
			if(bInit)
			{
				return;
			}

			LoadPlayerLocalData();

			// Raised after playerData is set, so listeners see the loaded data.
			EventManager.SetOnPlaydataLoaded();

			bInit = true;
		}

		public void SavePlayerLocalData()
		{
			BF_Save.SaveStringLocalData(KEY_PLAYER_LOCAL_DATA, playerData);
		}

		public void LoadPlayerLocalData()
		{
			string Json = BF_Save.LoadStringLocalData(KEY_PLAYER_LOCAL_DATA);
			
			// An empty stored string means no saved player, so a fresh PlayerData is created.
			if(Json.Equals(string.Empty))
			{
				BF_App.DebugLog("[BF_DataManager] LoadPlayerLocalData data = null");

				playerData = new PlayerData();

			}
			else
			{
				// 로컬 데이터 불러오기
				BF_App.DebugLog("[BF_DataManager] LoadPlayerLocalData data: " + Json);

				playerData = JsonConvert.DeserializeObject<PlayerData>(Json);
			}
		}

		public void ClearPlayerLocalData()
		{
			// Removes the stored copy, then loads again so playerData in memory is a new player's.
			BF_PlayerPrefs.DeleteKey(KEY_PLAYER_LOCAL_DATA);
			LoadPlayerLocalData();
		}
		#endregion
	}
}
