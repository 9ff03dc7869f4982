using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Result popup: shows either the next-stage button or, when a clear opened a new level, the
/// level-clear button. P3_GameManager listens to the events the buttons raise.
/// </summary>
public class ResultPop_Manager : MonoBehaviour
{
    public Button _btnNext;
    public Button _btnLevelClear;

    void Awake()
    {
        _btnNext.onClick.AddListener(LoadNext);
        _btnLevelClear.onClick.AddListener(LevelClear);
    }

    public void SetBtn_LoadNext()
    {
        _btnNext.gameObject.SetActive(true);
        _btnLevelClear.gameObject.SetActive(false);
    }

    public void SetBtn_LoadLevelClear()
    {
        _btnNext.gameObject.SetActive(false);
        _btnLevelClear.gameObject.SetActive(true);
    }

    void LoadNext()
    {
        // Closed first: loading the next stage may open the coming-soon popup in its place.
        Dradetix_Popup.instance.Hide(gameObject);
        EventManager.SetResultBtn_LoadNext();
    }

    /// <summary>
    /// The unlocking popup that answers this takes the popup slot, which closes this one.
    /// </summary>
    void LevelClear()
    {
        EventManager.SetResultBtn_Unlocking();
    }
}
