/*
 * A static publish-subscribe hub: game code adds handlers to the public events, and the matching
 * Set method calls them at once on the caller's thread, in the order they were added. A Set call
 * with no subscribers does nothing. The events that carry a value (edit mode on or off, a hint
 * number, a snap value, an item id) pass the Set method's argument unchanged to every handler. The
 * events are static, so a handler stays subscribed, and its object stays reachable, until it is
 * removed with -=.
 */
using System;

/// <summary>
/// The game's event hub: each Set method raises its own event.
/// </summary>
public static class EventManager
{
    public static event Action OnChangeLanguage;
    public static event Action OnChangedHint;
    public static event Action OnGetHint;
    public static event Action OnCheckEverySecond;
    public static event Action OnClearStage;
    public static event Action OnCloseWinPop;
    public static event Action<bool> OnEditMode;
    public static event Action<int> OnHint;
    public static event Action OnLevelUnlocked;
    public static event Action OnEscapePaused;
    public static event Action OnPlaydataLoaded;
    public static event Action<int> OnSnapValue;
    public static event Action<int> OnUsedItemID;
    public static event Action OnResetStage;
    public static event Action OnQuitStage;
    public static event Action OnInputESC;
    public static event Action OnGPGSLogIn;
    public static event Action OnResultBtn_LoadNext;
    public static event Action OnResultBtn_Unlocking;

    public static void SetChangeLanguage()
    {
        // An event with no handlers is null, so this check makes a raise with no listeners a no-op
        // instead of a NullReferenceException. If a handler throws, the handlers after it are
        // skipped and the exception reaches the caller of the Set method.
        if (OnChangeLanguage != null) OnChangeLanguage();
    }

    public static void SetChangedHint()
    {
        if (OnChangedHint != null) OnChangedHint();
    }

    public static void SetClearStage()
    {
        if (OnClearStage != null) OnClearStage();
    }

    public static void SetCloseWinPop()
    {
        if (OnCloseWinPop != null) OnCloseWinPop();
    }

    public static void SetEditMode(bool isOn)
    {
        if (OnEditMode != null) OnEditMode(isOn);
    }

    public static void SetHint(int n)
    {
        // n goes to every handler as it is, with no range check here.
        if (OnHint != null) OnHint(n);
    }

    public static void SetLevelUnlocked()
    {
        if (OnLevelUnlocked != null) OnLevelUnlocked();
    }

    public static void SetOnEscapePaused()
    {
        if (OnEscapePaused != null) OnEscapePaused();
    }

    public static void SetOnPlaydataLoaded()
    {
        if (OnPlaydataLoaded != null) OnPlaydataLoaded();
    }

    public static void SetSnapValue(int value)
    {
        if (OnSnapValue != null) OnSnapValue(value);
    }

    public static void SetUsedItemID(int itemID)
    {
        if (OnUsedItemID != null) OnUsedItemID(itemID);
    }

    public static void SetQuitStage()
    {
        if (OnQuitStage != null) OnQuitStage();
    }

    public static void SetInputESC()
    {
        if (OnInputESC != null) OnInputESC();
    }

    public static void SetGPGSLogIn()
    {
        if (OnGPGSLogIn != null) OnGPGSLogIn();
    }

    public static void SetResultBtn_LoadNext()
    {
        if (OnResultBtn_LoadNext != null) OnResultBtn_LoadNext();
    }

    public static void SetResultBtn_Unlocking()
    {
        if (OnResultBtn_Unlocking != null) OnResultBtn_Unlocking();
    }
}
