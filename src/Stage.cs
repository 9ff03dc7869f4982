using UnityEngine;
using UnityEngine.UI;
using EVVONEX;

/// <summary>
/// A button of the stage window. Stage k of the selected level is open while k is at most the
/// level's unLockedStageNum; pressing an open stage loads its board.
/// </summary>
public class Stage : MonoBehaviour
{
    public int _stageID;
    public Text _text;
    public Button _stageBtn;
    public GameObject _lockImg;
    public GameObject _stageWnd;

    private void Awake()
    {
        _stageBtn.onClick.AddListener(LoadStage);
    }

    /// <summary>
    /// The selected level changes while the window is closed, so the button refreshes each time
    /// the window opens. Before the player data has loaded there is nothing to show.
    /// </summary>
    private void OnEnable()
    {
        if (BF_Singleton<BF_DataManager>.Instance.bInit)
        {
            ReFresh();
        }
    }

    void ReFresh()
    {
        _text.text = (_stageID + 1).ToString();
        _lockImg.SetActive(IsLocked());
    }

    bool IsLocked()
    {
        PlayerData data = BF_Singleton<BF_DataManager>.Instance.playerData;
        return _stageID > data._levelInfo[data._selectlevel].unLockedStageNum;
    }

    void LoadStage()
    {
        if (IsLocked())
        {
            return;
        }

        PlayerData data = BF_Singleton<BF_DataManager>.Instance.playerData;
        data._selectStage = _stageID;
        Dradetix_SoundManager.instance.ClickSnd();
        Dradetix_Popup.instance.Hide(_stageWnd);

        P3_GameManager.instance._hintUsed = 0;
        P3_GameManager.instance.LoadStage(BF_Singleton<BF_Table>.Instance.GetTblLevel(data._selectlevel).stage[_stageID]);
    }
}
