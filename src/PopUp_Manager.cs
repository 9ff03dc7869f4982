using System.Collections;
using UnityEngine;
using EVVONEX;

/// <summary>
/// The back key: each Escape steps back one menu depth, from the game to the stage window, to the
/// level window, to home; at home it opens the quit window.
/// </summary>
public class PopUp_Manager : Singleton<PopUp_Manager>
{
    public Menu _menu;

    public GameObject _levelWnd;
    public GameObject _stageWnd;
    public GameObject _quitWnd;

    // The quit window's state at the end of the last frame.
    private bool _isQuitWndOpen;

    /// <summary>
    /// While the quit window is open, Escape belongs to Dradetix_QuitWndManager, which closes it.
    /// Its Update may run before or after this one, so the window's state is taken at the end of
    /// each frame, and the window is not opened again in the frame that closed it.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(WatchQuitWnd());
    }

    IEnumerator WatchQuitWnd()
    {
        while (true)
        {
            _isQuitWndOpen = _quitWnd.activeSelf;
            yield return new WaitForEndOfFrame();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            EventManager.SetInputESC();
            Back();
        }
    }

    void Back()
    {
        switch (_menu)
        {
            case Menu.Depth3_game:
                // Puts the board away as loading a stage does; ClearLine also sends its pieces
                // back to the pool.
                P3_GameManager game = P3_GameManager.instance;
                game._lineBg.ClearLine();
                game._lineHint.SetVertexCount(0);
                game._line.GetComponent<LineRenderer>().SetVertexCount(0);
                game._lineTemp.SetVertexCount(0);
                Dradetix_Popup.instance.Show(_stageWnd);
                _menu = Menu.Depth2_stage;
                break;
            case Menu.Depth2_stage:
                Dradetix_Popup.instance.Show(_levelWnd);
                _menu = Menu.Depth1_level;
                break;
            case Menu.Depth1_level:
                Dradetix_Popup.instance.Hide(_levelWnd);
                _menu = Menu.Depth0_home;
                break;
            case Menu.Depth0_home:
                if (!_isQuitWndOpen && !_quitWnd.activeSelf)
                {
                    OpenQuitWnd();
                }
                break;
        }
    }

    /// <summary>
    /// The window's manager turned itself off when it last closed the window. It is turned on
    /// again only at the end of the frame, so the Escape that opened the window does not close it
    /// in the same frame.
    /// </summary>
    void OpenQuitWnd()
    {
        Dradetix_QuitWndManager manager = _quitWnd.GetComponent<Dradetix_QuitWndManager>();
        manager.enabled = false;
        Dradetix_Popup.instance.ShowSub(_quitWnd);
        _isQuitWndOpen = true;
        StartCoroutine(EnableAtEndOfFrame(manager));
    }

    IEnumerator EnableAtEndOfFrame(Dradetix_QuitWndManager manager)
    {
        yield return new WaitForEndOfFrame();
        manager.enabled = true;
    }
}
