/*
 * Drives one button in the level list. It shows the level's title, background colour and stage
 * progress, and sends a click to the stage window for an unlocked level or to the shop for a
 * locked one. It redraws whenever EventManager reports a level unlock, so an unlock made
 * elsewhere, such as a purchase, updates the button.
 */
using UnityEngine;
using EVVONEX;
using UnityEngine.UI;

public class Level : MonoBehaviour {

	public Text _title;
	public Text _stage;
	public int _levelID;

	public Button _levelBtn;
	public GameObject _lockImg;
	public GameObject _shopWnd;
	public GameObject _stageWnd;
	public Image _bgImg;

	int _lang;

	public int _shopID;
	void OnEnable()
	{
		_lang = BF_Singleton_MonoBehaviour<BF_App>.Instance.LoadLanguage();
		// Skips the redraw until player data has loaded, since ReFresh reads _levelInfo.
		if (BF_Singleton<BF_DataManager>.Instance.bInit) {
			ReFresh ();
		}

		EventManager.OnLevelUnlocked += ReFresh;
	}

	void OnDisable()
	{
		EventManager.OnLevelUnlocked -= ReFresh;
	}

	void LoadStage()
	{
		BF_Singleton<BF_DataManager>.Instance.playerData._selectlevel = _levelID;
		Dradetix_Popup.instance.Show (_stageWnd);
		Singleton<PopUp_Manager>.Instance._menu = Menu.Depth2_stage;
		Dradetix_SoundManager.instance.ClickSnd ();
	}

	void BuyLevel()
	{
		// The shop window receives this level's IDs and GameObject before ShowSub opens it.
		_shopWnd.GetComponent<P3_Shop> ()._levelID = _levelID;
		_shopWnd.GetComponent<P3_Shop> ()._ShopID = _shopID;
		_shopWnd.GetComponent<P3_Shop> ()._selectedLevel = gameObject;

		Dradetix_SoundManager.instance.ClickSnd ();
		Dradetix_Popup.instance.ShowSub (_shopWnd);
	}

	public void BuyedLevel(int levelID)
	{
		BF_Singleton<BF_DataManager>.Instance.playerData._levelInfo[levelID].islock = false;
		ReFresh ();
	}

	/// <summary>
	/// Both listeners are removed before one is added, so repeated refreshes never leave the button
	/// with stacked or mixed click handlers.
	/// </summary>
	public void ReFresh()
	{
		_title.text = "LEVEL " +BF_Singleton<BF_DataManager>.Instance.playerData._levelInfo[_levelID].LevelID.ToString ();
		_bgImg.color = BF_Singleton<BF_Table> .Instance.GetTblLevel(_levelID).bgColor;
		if (BF_Singleton<BF_DataManager>.Instance.playerData._levelInfo [_levelID].islock) {
			_lockImg.SetActive (true);
			_levelBtn.onClick.RemoveListener (LoadStage);
			_levelBtn.onClick.RemoveListener (BuyLevel);
			_levelBtn.onClick.AddListener (BuyLevel);
		} else {
			_lockImg.SetActive (false);
			_stage.text = BF_Singleton<BF_DataManager>.Instance.playerData._levelInfo [_levelID].unLockedStageNum.ToString ()+
				" / "+ BF_Singleton<BF_Table>.Instance.GetTblLevel(_levelID).numofStage.ToString();
			_levelBtn.onClick.RemoveListener (BuyLevel);
			_levelBtn.onClick.RemoveListener (LoadStage);
			_levelBtn.onClick.AddListener (LoadStage);
		}
	}
}
