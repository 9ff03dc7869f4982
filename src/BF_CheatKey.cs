/*
 * Polls the keyboard each frame for developer shortcuts. F1 steps the saved language setting
 * forward through BF_App's load and save calls, Alpha1 writes a debug line, and F2 and F3 do
 * nothing.
 */
using UnityEngine;
using EVVONEX;

public class BF_CheatKey : BF_Singleton_MonoBehaviour<BF_CheatKey>
{
	#region [ Functions ]
	void Start() 
	{
	}

	public void Init()
	{
	}

	void Update() 
	{
		if(Input.GetKeyDown(KeyCode.F1))
		{
			// Only the stored value changes here; BF_App.language is not updated by this key.
			int language = BF_App.Instance.LoadLanguage();
			language++;
			// Wraps after 2, so the stored value cycles 0, 1, 2 and back to 0.
			if(language == (int)eLanguage.None)
			{
				language = 0;
			}
			BF_App.Instance.SaveLanguage(language);
		}

		if(Input.GetKeyDown(KeyCode.Alpha1))
		{
			BF_App.DebugLog("[BF_CheatKey] Update KeyCode.Alpha1");
		}


		if(Input.GetKeyDown(KeyCode.F2))
		{}

		if(Input.GetKeyDown(KeyCode.F3))
		{}
	}
	#endregion
}
