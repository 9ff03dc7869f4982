using UnityEngine;
using UnityEngine.UI;
using EVVONEX;

/// <summary>
/// Stage reward popup: offers the two items of reward slot _n of level _level. Either button takes
/// one of them and closes the popup; P3_GameManager then opens the result popup.
/// </summary>
public class P3_StageRewardManager : MonoBehaviour
{
    public int _n;
    public int _level;

    public Text _item1Text;
    public Text _item2Text;

    public Button _btnGet1;
    public Button _btnGet2;

    void Awake()
    {
        _btnGet1.onClick.AddListener(Get1);
        _btnGet2.onClick.AddListener(Get2);
    }

    /// <summary>
    /// P3_GameManager sets _n and _level before it shows the popup, so the labels are filled on
    /// each showing.
    /// </summary>
    void OnEnable()
    {
        if (!BF_DataManager.Instance.bInit)
        {
            return;
        }

        var reward = BF_DataManager.Instance.playerData._stage_reward[_level, _n];
        _item1Text.text = BF_Table.Instance.GetTblItem(reward.itemID1).name;
        _item2Text.text = BF_Table.Instance.GetTblItem(reward.itemID2).name;
    }

    void Get1()
    {
        Dradetix_Popup.instance.Hide(gameObject);
        P3_GameManager.instance.GetStageReward(_level, _n);
    }

    void Get2()
    {
        Dradetix_Popup.instance.Hide(gameObject);
        P3_GameManager.instance.ShowADGetStageReward(_level, _n);
    }
}
