/*
 * Fills UI Text fields with localized strings. Each LocalData pairs a string ID with a Text.
 * Refresh looks the string up in the common string table under the saved language index. It runs
 * when the component is enabled, but only once the tables are loaded, and again on each language
 * change or playdata load.
 */
using UnityEngine;
using System.Collections.Generic;

using EVVONEX;
using UnityEngine.UI;

[System.Serializable]
public class LocalData
{
	public int _stringID	;
	public Text _text;
}

public class LocalString : MonoBehaviour {
	

	public List<LocalData> locasDatas = new List<LocalData>(); 
	

	private int _lang;

	void OnEnable(){

		//언어에따라 셋팅한다.
		if(BF_Singleton<BF_Table>.Instance.IsTableComplete())
		{
			Refresh();
		}
		
		// The subscriptions are removed in OnDisable, so an inactive component never receives the
		// refresh events.
		EventManager.OnChangeLanguage 	+= Refresh;
		EventManager.OnPlaydataLoaded 	+= Refresh;
		
	}
	
	void OnDisable(){
		
		EventManager.OnChangeLanguage 	-= Refresh;
		EventManager.OnPlaydataLoaded 	-= Refresh;
	}


	private void Refresh()
	{

		int count = locasDatas.Count;
		
		_lang = BF_Singleton_MonoBehaviour<BF_App>.Instance.LoadLanguage();
		
		for(int i = 0 ; i < count;i++)
		{
			string str = BF_Singleton<BF_Table>.Instance.GetTblStringCommon(locasDatas[i]._stringID).language[_lang].str;
			
			// A null string leaves the Text showing its previous content.
			if (str != null) 
			{
				locasDatas [i]._text.text = str;
			}

		}
		
	}
	
}
