/*
 * Shared popup controller reached through the static instance. Show keeps one main window active:
 * it hides the previous showWnd before activating the new one, and sets the static isActive flag
 * that IsShow reports. A separate sub window can be open alongside it through ShowSub and HideSub,
 * tracked by isSub.
 */
using UnityEngine;
using UnityEngine.UI;


public class Dradetix_Popup : MonoBehaviour {

    static GameObject showWnd = null;

    public static Dradetix_Popup instance;
    static bool isActive = false;

    // Use this for initialization
    void Awake()
    {
        isActive = false;

        instance = this;
    }

    public bool isSub;
    public GameObject _subWnd;

    public void Show(GameObject wnd)
    {
        // Null and the controller's own object are ignored. Showing the window already shown turns
        // it off and then on again.
        if (wnd != null && wnd != instance.transform.gameObject)
        {
            if (showWnd != null)
                showWnd.SetActive(false);

            showWnd = wnd;
            showWnd.SetActive(true);
            isActive = true;
        }
    }

    public void ShowSub(GameObject wnd)
    {
        if (wnd != null)
        {
            _subWnd = wnd;
            wnd.SetActive(true);
            isSub = true;
        }
    }

    /// <summary>
    /// Needs an earlier Show, since showWnd starts null. showWnd is never cleared, so it keeps
    /// pointing at the last window.
    /// </summary>
    public void Hide()
    {
        showWnd.SetActive(false);
        isActive = false;

    }

    public void Hide(GameObject wnd)
    {
        // Clears isActive even when wnd is not the window Show opened.
        wnd.SetActive(false);
        isActive = false;

    }

    public void HideSub()
    {
        _subWnd.SetActive(false);
        isSub = false;

    }

    public void HideSub(GameObject wnd)
    {
        if (wnd != null)
        {
            wnd.SetActive(false);
            isSub = false;
        }
    }


    static public bool IsShow
    {
        get
        {
            // 두개의 팝업 동시에 보이면 안된다.
            // 현제 보이는 팝업이 있는지 체크한다.
            if (isActive)
            {
                return true;
            }

            return false;
        }
    }
}
