using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace EVVONEX
{
	public class BF_App : BF_Singleton_MonoBehaviour<BF_App>
	{
		#region [  ▣ PUBLIC MEMBER ]
		public bool bInit;
		public bool selectLanguageApply;
		
		[HideInInspector] public string country;
		[SerializeField] public eLanguage selectLanguage = eLanguage.None;
		public int language      = (int)eLanguage.None;
		public DateTime _quitTime;
		public EventSystem eventSystem;
		#endregion
		
		#region [  ▣ PRIVATE MEMBER ]
		private readonly float dragThresholdCM = 0.5f;
		private readonly float inchToCm = 2.54f;
		private DateTime suspendTime;
		#endregion


		#region [  ▣ FUNCTIONS ]
		void Awake() 
		{
			this._quitTime = ReadTimestamp("unbiasedTimer", UnbiasedTime.Instance.Now());
		}

		void Start() 
		{
			SetDragThreshold();
			if(bInit)
			{
				return;
			}
            selectLanguageApply = false;
            this.SetLanguage();
            BF_Table.Instance.Init();
            BF_DataManager.Instance.Init();
			bInit = true;
		}

		void OnApplicationPause(bool paused)
		{
			if(paused)
			{
				this._quitTime = UnbiasedTime.Instance.Now();
				this.WriteTimestamp("unbiasedTimer", this._quitTime);
				BF_DataManager.Instance.SavePlayerLocalData();
			}
			else
			{
				this._quitTime = this.ReadTimestamp("unbiasedTimer", UnbiasedTime.Instance.Now());
				BF_DataManager.Instance.LoadPlayerLocalData();
				EventManager.SetOnEscapePaused();
			}
		}

		void OnApplicationQuit()
		{
			this._quitTime = UnbiasedTime.Instance.Now();
			this.WriteTimestamp("unbiasedTimer", this._quitTime);
			BF_DataManager.Instance.SavePlayerLocalData();
		}
	
		void SetLanguage()
		{
            this.language = this.LoadLanguage();
            if(language == (int)eLanguage.None)
			{
				switch(BF_SystemInfomation.Language)
				{
				case SystemLanguage.Korean:
					language = (int)eLanguage.Korean;
					break;

				case SystemLanguage.Spanish:
					this.language = (int)eLanguage.Spanish;
					break;

				default:
					this.language = (int)eLanguage.English;
					break;
				}
				SaveLanguage(language);
			}
		}

		public void SaveLanguage(int _language)
		{   
			BF_PlayerPrefs.SetInt(BF_Define.KEY_SETTING_LANGUAGE, _language);
		}

        public int LoadLanguage()
        {
            return BF_PlayerPrefs.GetInt(BF_Define.KEY_SETTING_LANGUAGE, (int)eLanguage.None);
		}

        public static void DebugLog(string _str)
        {
	#if (BF_DEVELOPMENTBUILD || BF_ENABLE_DEBUG_AT_RELEASEBUILD)	
			Debug.Log("@@@ " +  _str);
	#endif
        }

        public void WriteTimestamp(string key, DateTime time)
        {
            PlayerPrefs.SetString(key, time.ToBinary().ToString());
        }

		public DateTime ReadTimestamp(string key, DateTime defaultValue)
		{
			long temp = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
			if (temp == 0)
			{
				return defaultValue;
			}
			else
			{
				return DateTime.FromBinary(temp);
			}
		}

		void SetDragThreshold() 
		{
			if (eventSystem != null) 
			{
				eventSystem.pixelDragThreshold = (int)( dragThresholdCM * Screen.dpi / inchToCm );
			}
		}
		
		public void GameQuit()
		{
			Application.Quit();
		}
		#endregion
	}
}
