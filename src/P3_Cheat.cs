/*
 * Debug panel that edits player data directly. It adds hints, unlocks a level and sets its stage
 * count, clears saved data, and shows the daily reward countdown, refreshed each second through
 * EventManager.
 */
using UnityEngine;
using UnityEngine.UI;
using EVVONEX;
using System;

public class P3_Cheat : MonoBehaviour {

	public InputField _hintNum;
	public InputField _unlockLevel;
	public InputField _unlockStage;

	public Button _btnReset;
	public Button _btnHint;
    public Button _btnUnlockStage;

	public Text _remainingTimeText;

	void Awake()
	{
		_btnHint.onClick.AddListener (() => ChangeHint ());
        _btnUnlockStage.onClick.AddListener(() => UnLockAllStage());
	}
	// Use this for initialization
	void Start () {
		_remainingTimeText.text = BF_Singleton<BF_DataManager>.Instance.playerData._daily_Reward_remain_time.ToString ();
	}

	void OnEnable()
	{
		EventManager.OnCheckEverySecond += Refresh;
	}

	void OnDisable()
	{
		EventManager.OnCheckEverySecond -= Refresh;
	}

	/// <summary>
	/// Above one hour the time shows as hours, minutes and seconds, otherwise as minutes and
	/// seconds: 3725 s gives 01:02:05 and 125 s gives 02:05. At zero or below, the raw number set
	/// on the line above stays.
	/// </summary>
	void Refresh () {
		double time = BF_Singleton<BF_DataManager>.Instance.playerData._daily_Reward_remain_time;
		_remainingTimeText.text = BF_Singleton<BF_DataManager>.Instance.playerData._daily_Reward_remain_time.ToString ();
		if (time > 0) {
			TimeSpan t = TimeSpan.FromSeconds( time );
			if (time > 3600) {
				_remainingTimeText.text = string.Format ("{0:00}:{1:00}:{2:00}", t.Hours, t.Minutes, t.Seconds);
			} else {
				_remainingTimeText.text = string.Format ("{0:00}:{1:00}", t.Minutes, t.Seconds);
			}
		}
	}

    public void OpenKeyboard()
    {
        TouchScreenKeyboard.Open("", TouchScreenKeyboardType.Default, false, false, true);
    }

	public void ResetData()
	{
		BF_Singleton<BF_DataManager>.Instance.ClearPlayerLocalData ();
	}

	public void ChangeHint()
	{
		// int.Parse throws FormatException on empty or non-numeric text, and a negative amount
		// lowers the hint count.
		int changeAmount = int.Parse (_hintNum.text);
		BF_Singleton<BF_DataManager>.Instance.playerData._hintsNum += changeAmount;
		EventManager.SetChangedHint ();
	}

	public void ItemTest()
	{
		ItemManager.ItemUse(3);
	}

	public void UnLockAllStage()
	{
		int levelID = int.Parse (_unlockLevel.text);
		int stageID = int.Parse (_unlockStage.text);
		// The level number is one-based and clamped to 1 to 10, with anything above 9 becoming 10,
		// then used as index levelID - 1; the stage count is clamped to 0 to 50.
		if (levelID < 1) {
			levelID = 1;
		} else if (levelID > 9) {
			levelID = 10;
		}

		if (stageID < 0) {
			stageID = 0;
		} else if (stageID > 50) {
			stageID = 50;
		}
		BF_Singleton<BF_DataManager>.Instance.playerData._levelInfo [levelID-1].unLockedStageNum = stageID;
		EventManager.SetChangedHint ();
		BF_Singleton<BF_DataManager>.Instance.playerData._levelInfo [levelID-1].islock = false;
	}

	public void EraseAll()
	{}
}
