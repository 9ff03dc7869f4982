// The game's scene, as Unity would load it: the objects the game's components reference, their
// fields, the prefabs that the pools and Dradetix_Prefeb hand out (blank placeholders for art and
// sound) and the buttons wired to the methods a Unity scene wires them to.
//
// Names for `click`, `pick` and `type` (each unique among the scene's objects):
//   home:        PlayBtn, OptionBtn, CheatBtn, ShareBtn
//   level window (LevelWnd):  LevelBtn1 .. LevelBtn10 (texts LevelBtnNLabel, LevelBtnNStage,
//                LevelBtnNLock "LOCKED")
//   stage window (StageWnd):  StageBtn1 .. StageBtn50 (texts StageBtnNLabel, StageBtnNLock)
//   game:        HintBtn, ResetBtn, ReDrawBtn, ShowNumBtn, RandomStageBtn, ExportBtn,
//                ExportModifyBtn; toggles EditToggle, DrawAnyDotsToggle, SnapToggle,
//                DebugLineToggle; dropdown SnapDropdown (0, 1, 2); texts CurLevelText,
//                CurStageText, HintNumText, DebugText
//   ResultPop:        ResultNextBtn, ResultLevelClearBtn
//   StageRewardPop:   RewardGet1Btn, RewardGet2Btn (texts RewardItem1Text, RewardItem2Text)
//   HelpPop:          HelpCloseBtn (pages HelpPage1 .. HelpPage3, texts HelpPageNLabel)
//   ComingSoonPop:    ComingSoonCloseBtn
//   FreeHintPop:      FreeHint1Btn, FreeHint3Btn, FreeHintCloseBtn
//   UnlockingPop:     UnlockingCloseBtn
//   MoreGamesPop:     MoreGamesBtn, MoreGamesCloseBtn
//   UpdatePop:        UpdateOkBtn, UpdateCloseBtn
//   QuitWnd:          QuitBtn, QuitCancelBtn
//   RewardNotReadyPop: RewardNotReadyCloseBtn
//   NoInternetPop:    NoInternetCloseBtn
//   ShopWnd:          ShopBuyBtn, ShopCloseBtn (text ShopPrice)
//   OptionWnd:        SoundToggle, SoundEffectToggle, VibrateToggle, LanguageDropdown
//                     (0 Korean, 1 English, 2 Spanish), OptionCloseBtn (text VersionText)
//   CheatWnd:         inputs CheatHintInput, CheatLevelInput, CheatStageInput; CheatHintBtn,
//                     CheatUnlockBtn, CheatBuyLevelBtn, CheatResetBtn, CheatItemTestBtn,
//                     CheatKeyboardBtn, CheatCloseBtn
//                     (text CheatRemainingTime)
using System;
using System.Collections.Generic;
using Dradetix;
using EVVONEX;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the whole scene in code and keeps references to its main objects and windows for the
/// commands and for the wiring between components.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Every field below is null until Build runs. Build fills them in the order its steps create
    /// the objects.
    /// </summary>
    public static GameObject App;
    public static P3_GameManager GameManager;
    public static Dradetix_Popup Popup;
    public static Dradetix_CheckVersion CheckVersion;
    public static AdMobManager AdMob;
    public static Dradetix_SoundManager Sound;
    public static GameObject Home;
    public static GameObject Game;
    public static GameObject LevelWnd;
    public static GameObject StageWnd;
    public static GameObject ResultPop;
    public static GameObject StageRewardPop;
    public static GameObject HelpPop;
    public static GameObject ComingSoonPop;
    public static GameObject FreeHintPop;
    public static GameObject UnlockingPop;
    public static GameObject MoreGamesPop;
    public static GameObject UpdatePop;
    public static GameObject QuitWnd;
    public static GameObject RewardNotReadyPop;
    public static GameObject NoInternetPop;
    public static GameObject ShopWnd;
    public static GameObject OptionWnd;
    public static GameObject CheatWnd;
    /// <summary>
    /// Sized to match the LevelBtn1..LevelBtn10 and StageBtn1..StageBtn50 loops, which run to
    /// Length.
    /// </summary>
    public static Level[] Levels = new Level[10];
    public static Stage[] Stages = new Stage[50];

    // Every popup window, in the order made; `show` lists the open ones.
    public static List<GameObject> Popups = new List<GameObject>();

    /// <summary>
    /// Store listing prefix; the app's own Application.identifier is appended wherever it is used.
    /// </summary>
    public const string StoreUrl = "https://play.google.com/store/apps/details?id=";

    /// <summary>
    /// Makes Build run only once, however many times it is called.
    /// </summary>
    static bool _built;

    /// <summary>
    /// Starts the scene and runs its first frame, as Unity does before any input can arrive: the
    /// Starts run (BF_App's loads the tables and the player data) before the first command.
    /// </summary>
    public static void Start()
    {
        // Runs one frame with no UI action, so every Start has run before Run handles its first
        // command.
        Host.StartScene();
        Host.Frame();
    }

    public static void Build()
    {
        if (_built)
        {
            return;
        }
        _built = true;

        // BF_App comes first: its Start loads the tables and the player data that the other
        // components' Starts read.
        App = Make("App", null, typeof(BF_App), typeof(BF_CheatKey), typeof(InputTouch), typeof(ObjectPool),
            typeof(PopUp_Manager), typeof(GPGS), typeof(IAP_manager), typeof(AdMobManager),
            typeof(Dradetix_SoundManager), typeof(Dradetix_CheckVersion), typeof(Settings),
            typeof(TakeScreenshot), typeof(Dradetix_Materal), typeof(Dradetix_Prefeb), typeof(Dradetix_Resource));
        // The EventSystem is its own object; BF_App holds the reference.
        App.GetComponent<BF_App>().eventSystem = Make<EventSystem>("EventSystem", null);

        Camera camera = Make<Camera>("Main Camera", null);
        // The MainCamera tag lets Camera.main find it.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        // Half-height 6.4 world units at 100 pixels per unit makes 1280 pixels tall, which matches
        // y pixel = 640 + 100 y in Show.
        camera.orthographicSize = 6.4f;

        // Order matters. BuildUI wires buttons to GameManager's methods, so GameManager must exist
        // first. BuildBoard reads ResultPop and the other popups that BuildUI makes. WireApp needs
        // the windows and CheckVersion, which are set by then.
        BuildApp();
        GameManager = Make<P3_GameManager>("GameManager", null);
        BuildUI();
        BuildBoard();
        WireApp();
    }

    //------------------------------------------------------------------ app object and prefabs

    static void BuildApp()
    {
        ObjectPool pool = App.GetComponent<ObjectPool>();
        // A fresh list replaces whatever the component held, so only the entries below are pooled.
        pool._poolList = new List<PoolItem>();
        AddPool(pool, "Dot", DotPrefab(), 40);
        AddPool(pool, "OneWay", Asset(Make<OnewayManager>("OneWay", null).gameObject), 5);
        GameObject hint = HintPrefab();
        // Fifty pools named Hint0 to Hint49 share one prefab, with one instance each.
        for (int i = 0; i < 50; i++)
        {
            AddPool(pool, "Hint" + i, hint, 1);
        }
        AddPool(pool, "flyingText", FlyingTextPrefab(), 3);

        Sound = App.GetComponent<Dradetix_SoundManager>();
        // Both audio sources are children of App, so they live as long as App does.
        Sound._BGM = Make<AudioSource>("BGM", App.transform);
        Sound._SoundEffect = Make<AudioSource>("SoundEffect", App.transform);
        Sound._clickAudioClip = new AudioClip { name = "Click" };
        Sound._menuClickAudioClip = new AudioClip { name = "MenuClick" };
        Sound._movableAudioClip = new AudioClip { name = "Movable" };
        Sound._imMovableAudioClip = new AudioClip { name = "Immovable" };
        Sound._sucessAudioClip = new AudioClip { name = "Success" };
        Sound._sucessPopUpAudioClip = new AudioClip { name = "SuccessPopUp" };
        Sound._hintAudioClip = new AudioClip { name = "Hint" };
        Sound._resultStarAudioClip = new AudioClip { name = "ResultStar" };

        CheckVersion = App.GetComponent<Dradetix_CheckVersion>();
        // The version check and Settings both take the package name from Application.identifier.
        CheckVersion._aos_URL = StoreUrl + Application.identifier;
        App.GetComponent<Settings>().androidPackageName = Application.identifier;

        Dradetix_Prefeb prefabs = App.GetComponent<Dradetix_Prefeb>();
        // The TwowayMark prefab takes index 0, so the prefabs named "1" to "4" sit at indices 1 to
        // 4. The materials Level1 to Level4 and the sprites "1" to "4" sit at indices 0 to 3.
        prefabs.prefebPool.Add(TwoWayPrefab());
        for (int i = 1; i <= 4; i++)
        {
            App.GetComponent<Dradetix_Materal>().materalePool.Add(new Material { name = "Level" + i });
            prefabs.prefebPool.Add(Asset(new GameObject(i.ToString())));
            App.GetComponent<Dradetix_Resource>().spritePool.Add(new Sprite { name = i.ToString() });
        }
    }

    static void AddPool(ObjectPool pool, string name, GameObject prefab, int count)
    {
        pool._poolList.Add(new PoolItem { name = name, prefab = prefab, count = count });
    }

    static GameObject DotPrefab()
    {
        GameObject dot = Make("Dot", null, typeof(DotsManager), typeof(SphereCollider), typeof(DragObject));
        dot.layer = LayerMask.NameToLayer("Dot");
        dot.tag = "Dot";
        SphereCollider collider = dot.GetComponent<SphereCollider>();
        // A trigger sphere of radius 0.4 world units, 40 pixels at the camera's scale.
        collider.radius = 0.4f;
        collider.isTrigger = true;
        // Dragging starts switched off on every pooled dot.
        dot.GetComponent<DragObject>().enabled = false;

        // The label shows only when ShowNum or a hint turns it on.
        DotsManager manager = dot.GetComponent<DotsManager>();
        manager._text = Make<TextMesh>("DotLabel", dot.transform);
        manager._text.gameObject.SetActive(false);
        manager._eft = Make<ParticleSystem>("DotEft", dot.transform);
        return Asset(dot);
    }

    static GameObject HintPrefab()
    {
        GameObject hint = Make("Hint", null, typeof(Hint_manager), typeof(TextMesh));
        // The hint's _text is the TextMesh on its own object, not a child.
        hint.GetComponent<Hint_manager>()._text = hint.GetComponent<TextMesh>();
        return Asset(hint);
    }

    static GameObject TwoWayPrefab()
    {
        return Asset(Make("TwowayMark", null, typeof(TwoWayManager), typeof(LineRenderer)));
    }

    static GameObject FlyingTextPrefab()
    {
        GameObject text = Make("flyingText", null, typeof(flyingText), typeof(TextMesh));
        // Like the hint prefab, its text is a component on the same object.
        text.GetComponent<flyingText>()._textMesh = text.GetComponent<TextMesh>();
        return Asset(text);
    }

    static GameObject Asset(GameObject go)
    {
        // Registers the object and returns it unchanged, so the calls can be nested inside an
        // AddPool or Add.
        Host.MakeAsset(go);
        return go;
    }

    static void WireApp()
    {
        PopUp_Manager popUps = App.GetComponent<PopUp_Manager>();
        // These windows exist only after BuildUI, which is why wiring runs last.
        popUps._levelWnd = LevelWnd;
        popUps._stageWnd = StageWnd;
        popUps._quitWnd = QuitWnd;

        AdMob = App.GetComponent<AdMobManager>();
        AdMob._rewardNotReadyPop = RewardNotReadyPop;
        AdMob._internetNotReadyPoP = NoInternetPop;

        CheckVersion._updatePop = UpdatePop;
    }

    //------------------------------------------------------------------ board

    static void BuildBoard()
    {
        P3_GameManager gm = GameManager;
        // All board objects are children of the GameManager object.
        Transform board = gm.transform;
        gm._levlelimit = 9;

        gm._bgGradient = Make("BgGradient", board, typeof(MeshRenderer));
        gm._lineBg = Make("LineBg", board, typeof(LineRenderer), typeof(DrawBGLine)).GetComponent<DrawBGLine>();
        gm._lineHint = Make<LineRenderer>("LineHint", board);
        gm._line = Make("Line", board, typeof(LineRenderer), typeof(DrawLine));
        gm._lineTemp = Make<LineRenderer>("LineTemp", board);
        gm._twoWayManager = Make("TwoWayParent", board);
        gm._debugLine = Make("DebugLine", board);
        // The debug line stays hidden until DebugLineToggle changes it.
        gm._debugLine.SetActive(false);

        gm._clickEft = Make<ParticleSystem>("ClickEft", board);
        // The click, star and confetti effects all start inactive.
        gm._clickEft.gameObject.SetActive(false);
        gm._starEft = Make("StarEft", board, typeof(starFxController), typeof(SoundDelay));
        ParticleSystem[] stars = new ParticleSystem[3];
        for (int i = 0; i < stars.Length; i++)
        {
            // Star1 to Star3 are children of StarEft and are handed to its starFxController in
            // that order.
            stars[i] = Make<ParticleSystem>("Star" + (i + 1), gm._starEft.transform);
        }
        gm._starEft.GetComponent<starFxController>()._stars = stars;
        gm._starEft.SetActive(false);
        gm._confettiEft = Make("ConfettiEft", board, typeof(ParticleSystem));
        gm._confettiEft.SetActive(false);

        gm._target = Make("Target", board, typeof(Character), typeof(SphereCollider));
        Character character = gm._target.GetComponent<Character>();
        // The Character draws into the same two line objects the GameManager holds.
        character._line = gm._line;
        character._lineTemp = gm._lineTemp;
        character._gm = gm;
        SphereCollider collider = gm._target.GetComponent<SphereCollider>();
        collider.radius = 0.2f;
        // The target's trigger radius is 0.2, half a dot's, 20 pixels at the camera's scale.
        collider.isTrigger = true;

        gm._resultPop = ResultPop;
        gm._stageRewardPop = StageRewardPop;
        // Reads the component that Window added when BuildPopups made StageRewardPop.
        gm._stageRewardManager = StageRewardPop.GetComponent<P3_StageRewardManager>();
        gm._helpPop = HelpPop;
        gm._commingSoonPop = ComingSoonPop;
        gm._freeHintPop = FreeHintPop;
        gm._unLockingPop = UnlockingPop;
        gm._moreGamesPop = MoreGamesPop;
    }

    //------------------------------------------------------------------ UI

    static void BuildUI()
    {
        Transform canvas = Make("Canvas", null).transform;
        // Every window made by Window becomes a child of this Popups object.
        Popup = Make<Dradetix_Popup>("Popups", canvas);
        Transform popups = Popup.transform;
        P3_GameManager gm = GameManager;

        Home = Make("Home", canvas);
        AddButton(Home, "PlayBtn", "PLAY", () =>
        {
            Popup.Show(LevelWnd);
            // Opens the level window and records the menu depth on PopUp_Manager's instance.
            PopUp_Manager.Instance._menu = Menu.Depth1_level;
        }, 1);
        AddButton(Home, "OptionBtn", "OPTIONS", () => Popup.Show(OptionWnd), 2);
        // With no string id, AddLabel adds no LocalString, so the CHEAT text is never localised.
        AddButton(Home, "CheatBtn", "CHEAT", () => Popup.Show(CheatWnd));
        AddButton(Home, "ShareBtn", "SHARE", () => App.GetComponent<TakeScreenshot>().shareScreenshot());

        Game = Make("Game", canvas);
        // The four game labels start empty.
        gm._curLevel = AddLabel(Game, "CurLevelText", "");
        gm._curStage = AddLabel(Game, "CurStageText", "");
        gm._hintNumText = AddLabel(Game, "HintNumText", "");
        gm._debugText = AddLabel(Game, "DebugText", "");
        AddButton(Game, "HintBtn", "HINT", gm.Hint, 7);
        AddButton(Game, "ResetBtn", "RESET", gm.ResetStage);
        AddButton(Game, "ReDrawBtn", "REDRAW", gm.ReDrawAll);
        AddButton(Game, "ShowNumBtn", "NUMBERS", gm.ShowNum);
        AddButton(Game, "RandomStageBtn", "RANDOM", gm.LoadRandomStage);
        AddButton(Game, "ExportBtn", "EXPORT", gm.ExportDot);
        AddButton(Game, "ExportModifyBtn", "EXPORT EDIT", gm.ExportModifyDot);
        AddToggle(Game, "EditToggle", "EDIT", isOn =>
        {
            // SetMode receives the new state before ToggleEditMode runs. The other toggles ignore
            // isOn and only call their toggle method.
            gm.SetMode(isOn);
            gm.ToggleEditMode();
        });
        AddToggle(Game, "DrawAnyDotsToggle", "ANY DOTS", isOn => gm.ToggleDrawOnAnyDots());
        AddToggle(Game, "SnapToggle", "SNAP", isOn => gm.ToggleSnapMode());
        AddToggle(Game, "DebugLineToggle", "DEBUG LINE", isOn => gm.ToggleViewDebugLine());
        // The listener ignores the chosen index. The dropdown itself is handed to the GameManager.
        gm._snapValueChage = AddDropdown(Game, "SnapDropdown", new[] { "0", "1", "2" }, value => gm.SnapValueChange());

        // Level windows come first because BuildPopups gives CheatBuyLevelBtn a reference to
        // Levels[1].
        BuildLevelWindows(popups);
        BuildPopups(popups);

        // The fade covers everything, so it comes last; its image shows only while it fades.
        GameObject fade = Make("Fade", canvas, typeof(RectTransform), typeof(Dradetix_Fade));
        fade.GetComponent<Dradetix_Fade>()._img = Make<Image>("FadeImg", fade.transform);
        // The fade image starts inactive.
        fade.GetComponent<Dradetix_Fade>()._img.gameObject.SetActive(false);
    }

    static void BuildLevelWindows(Transform popups)
    {
        LevelWnd = Window(popups, "LevelWnd");
        StageWnd = Window(popups, "StageWnd");
        // ShopWnd is made before the level buttons, which each keep a reference to it.
        ShopWnd = Window(popups, "ShopWnd", typeof(P3_Shop));

        for (int i = 0; i < Levels.Length; i++)
        {
            Button button = AddButton(LevelWnd, "LevelBtn" + (i + 1), "");
            Level level = button.gameObject.AddComponent<Level>();
            // The ids are 0-based while the names are 1-based: LevelBtn1 gets _levelID 0 and
            // _shopID 0.
            level._levelID = i;
            level._shopID = i;
            level._levelBtn = button;
            // At this point the button's only child Text is its LevelBtnNLabel, since the Stage
            // and Lock labels are added just after.
            level._title = button.GetComponentInChildren<Text>(true);
            level._stage = AddLabel(button.gameObject, button.name + "Stage", "");
            // The background is the Image that AddButton put on the button object.
            level._bgImg = button.GetComponent<Image>();
            // The lock is the LOCKED label's object, so hiding it hides the text.
            level._lockImg = AddLabel(button.gameObject, button.name + "Lock", "LOCKED").gameObject;
            level._shopWnd = ShopWnd;
            level._stageWnd = StageWnd;
            Levels[i] = level;
        }

        for (int i = 0; i < Stages.Length; i++)
        {
            Button button = AddButton(StageWnd, "StageBtn" + (i + 1), "");
            Stage stage = button.gameObject.AddComponent<Stage>();
            stage._stageID = i;
            stage._stageBtn = button;
            // As with levels, the StageBtnNLabel is found before the Lock label exists.
            stage._text = button.GetComponentInChildren<Text>(true);
            stage._lockImg = AddLabel(button.gameObject, button.name + "Lock", "LOCKED").gameObject;
            stage._stageWnd = StageWnd;
            Stages[i] = stage;
        }

        P3_Shop shop = ShopWnd.GetComponent<P3_Shop>();
        AddLabel(ShopWnd, "ShopTitle", "SHOP", 11);
        shop._price = AddLabel(ShopWnd, "ShopPrice", "");
        // The shop's buttons get no listeners here.
        shop._btnBuy = AddButton(ShopWnd, "ShopBuyBtn", "BUY");
        shop._btnClose = AddButton(ShopWnd, "ShopCloseBtn", "X");
    }

    static void BuildPopups(Transform popups)
    {
        P3_GameManager gm = GameManager;

        ResultPop = Window(popups, "ResultPop", typeof(ResultPop_Manager));
        ResultPop_Manager result = ResultPop.GetComponent<ResultPop_Manager>();
        // The result buttons get no listeners here. Only their labels have string ids.
        result._btnNext = AddButton(ResultPop, "ResultNextBtn", "NEXT", null, 8);
        result._btnLevelClear = AddButton(ResultPop, "ResultLevelClearBtn", "LEVEL CLEAR", null, 9);
        // The level-clear button starts hidden.
        result._btnLevelClear.gameObject.SetActive(false);

        StageRewardPop = Window(popups, "StageRewardPop", typeof(P3_StageRewardManager));
        P3_StageRewardManager reward = StageRewardPop.GetComponent<P3_StageRewardManager>();
        reward._item1Text = AddLabel(StageRewardPop, "RewardItem1Text", "");
        reward._item2Text = AddLabel(StageRewardPop, "RewardItem2Text", "");
        reward._btnGet1 = AddButton(StageRewardPop, "RewardGet1Btn", "GET");
        reward._btnGet2 = AddButton(StageRewardPop, "RewardGet2Btn", "GET (AD)");

        HelpPop = Window(popups, "HelpPop", typeof(P3_HelpManager));
        GameObject[] pages = new GameObject[3];
        for (int i = 0; i < pages.Length; i++)
        {
            // Each help page is an Image object under HelpPop with one label.
            pages[i] = Make<Image>("HelpPage" + (i + 1), HelpPop.transform).gameObject;
            AddLabel(pages[i], "HelpPage" + (i + 1) + "Label", "HELP " + (i + 1));
        }
        HelpPop.GetComponent<P3_HelpManager>()._pages = pages;
        CloseButton(HelpPop, "HelpCloseBtn", false);

        ComingSoonPop = Window(popups, "ComingSoonPop");
        AddLabel(ComingSoonPop, "ComingSoonText", "COMING SOON", 12);
        CloseButton(ComingSoonPop, "ComingSoonCloseBtn", false);

        FreeHintPop = Window(popups, "FreeHintPop");
        AddLabel(FreeHintPop, "FreeHintTitle", "HINT", 7);
        // The lambdas read AdMob when clicked. It is assigned later, in WireApp, but before any
        // click can happen.
        AddButton(FreeHintPop, "FreeHint1Btn", "+1", () => AdMob.ShowRewardVideo_get1());
        AddButton(FreeHintPop, "FreeHint3Btn", "+3", () => AdMob.ShowRewardVideo_get3());
        CloseButton(FreeHintPop, "FreeHintCloseBtn", false);

        UnlockingPop = Window(popups, "UnlockingPop");
        AddLabel(UnlockingPop, "UnlockingText", "NEW LEVEL");
        CloseButton(UnlockingPop, "UnlockingCloseBtn", false);

        // P3_GameManager opens it with ShowSub at start.
        MoreGamesPop = Window(popups, "MoreGamesPop", typeof(Dradetix_MoreGame));
        Dradetix_MoreGame moreGames = MoreGamesPop.GetComponent<Dradetix_MoreGame>();
        // The MoreGamesBtn is handed to the component as btnMoregame.
        moreGames.btnMoregame = AddButton(MoreGamesPop, "MoreGamesBtn", "MORE GAMES");
        moreGames.AOS_URL = StoreUrl + Application.identifier;
        CloseButton(MoreGamesPop, "MoreGamesCloseBtn", true);

        UpdatePop = Window(popups, "UpdatePop", typeof(Dradetix_Update));
        Dradetix_Update update = UpdatePop.GetComponent<Dradetix_Update>();
        AddLabel(UpdatePop, "UpdateText", "UPDATE");
        // The update window also stores its OK button in a field named btnMoregame.
        update.btnMoregame = AddButton(UpdatePop, "UpdateOkBtn", "OK");
        update.AOS_URL = StoreUrl + Application.identifier;
        // This close button calls the window's own ClosePop instead of the popup root.
        AddButton(UpdatePop, "UpdateCloseBtn", "X", update.ClosePop);

        // PopUp_Manager opens it with ShowSub.
        QuitWnd = Window(popups, "QuitWnd", typeof(Dradetix_QuitWndManager));
        AddLabel(QuitWnd, "QuitText", "QUIT?", 10);
        // Confirming calls the GameManager's Quit.
        AddButton(QuitWnd, "QuitBtn", "OK", gm.Quit);
        CloseButton(QuitWnd, "QuitCancelBtn", true);

        RewardNotReadyPop = Window(popups, "RewardNotReadyPop");
        AddLabel(RewardNotReadyPop, "RewardNotReadyText", "NOT READY");
        CloseButton(RewardNotReadyPop, "RewardNotReadyCloseBtn", false);

        NoInternetPop = Window(popups, "NoInternetPop");
        AddLabel(NoInternetPop, "NoInternetText", "NO INTERNET");
        CloseButton(NoInternetPop, "NoInternetCloseBtn", false);

        OptionWnd = Window(popups, "OptionWnd", typeof(Dradetix_Option));
        Dradetix_Option option = OptionWnd.GetComponent<Dradetix_Option>();
        AddLabel(OptionWnd, "OptionTitle", "OPTIONS", 2);
        // Each row returns its container object; the toggle sits inside it.
        option.Sound = OptionRow("Sound", "SOUND", 3);
        option.SoundEffect = OptionRow("SoundEffect", "EFFECT", 4);
        option.Vibrate = OptionRow("Vibrate", "VIBRATION", 5);
        AddLabel(OptionWnd, "LanguageText", "LANGUAGE", 6);
        // The index handed to LanguageSet is the option's position: 0 Korean, 1 English, 2
        // Spanish.
        option._language = AddDropdown(OptionWnd, "LanguageDropdown", new[] { "Korean", "English", "Spanish" }, option.LanguageSet);
        option._version = AddLabel(OptionWnd, "VersionText", "");
        CloseButton(OptionWnd, "OptionCloseBtn", false);

        CheatWnd = Window(popups, "CheatWnd", typeof(P3_Cheat));
        P3_Cheat cheat = CheatWnd.GetComponent<P3_Cheat>();
        // The three cheat inputs have no labels; Run's type command fills them by name.
        cheat._hintNum = Make<InputField>("CheatHintInput", CheatWnd.transform);
        cheat._unlockLevel = Make<InputField>("CheatLevelInput", CheatWnd.transform);
        cheat._unlockStage = Make<InputField>("CheatStageInput", CheatWnd.transform);
        cheat._btnHint = AddButton(CheatWnd, "CheatHintBtn", "ADD HINTS");
        cheat._btnUnlockStage = AddButton(CheatWnd, "CheatUnlockBtn", "UNLOCK");
        // The level-2 unlock item, given without a store.
        Button buyLevelBtn = AddButton(CheatWnd, "CheatBuyLevelBtn", "UNLOCK LEVEL 2");
        BuyLevel buyLevel = buyLevelBtn.gameObject.AddComponent<BuyLevel>();
        buyLevel._buyBtn = buyLevelBtn;
        buyLevel._levelID = 12;
        buyLevel._shopID = 1;
        // Levels[1] is the LevelBtn2 object, which exists only because BuildLevelWindows ran
        // first.
        buyLevel._selectedLevel = Levels[1].gameObject;
        cheat._btnReset = AddButton(CheatWnd, "CheatResetBtn", "RESET DATA", cheat.ResetData);
        // These two buttons are wired but not stored on the cheat component.
        AddButton(CheatWnd, "CheatItemTestBtn", "ITEM TEST", cheat.ItemTest);
        AddButton(CheatWnd, "CheatKeyboardBtn", "KEYBOARD", cheat.OpenKeyboard);
        cheat._remainingTimeText = AddLabel(CheatWnd, "CheatRemainingTime", "");
        CloseButton(CheatWnd, "CheatCloseBtn", false);
    }

    // An option row: its label and, inside it, the toggle that Dradetix_Option looks up.
    static GameObject OptionRow(string name, string text, int stringID)
    {
        // OptionRow("Sound", ...) makes OptionSound, containing SoundText and SoundToggle.
        GameObject row = Make("Option" + name, OptionWnd.transform);
        AddLabel(row, name + "Text", text, stringID);
        // The option toggles get no listener and no text of their own.
        AddToggle(row, name + "Toggle", "", null);
        return row;
    }

    //------------------------------------------------------------------ helpers

    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // With worldPositionStays false the child keeps its local values rather than its world
            // position.
            go.transform.SetParent(parent, false);
        }
        foreach (Type type in components)
        {
            // Components are added in the order given, which sets the order of their Starts on the
            // App object.
            go.AddComponent(type);
        }
        return go;
    }

    static T Make<T>(string name, Transform parent) where T : Component
    {
        return Make(name, parent, typeof(T)).GetComponent<T>();
    }

    // A popup window under the popup root; it starts closed.
    static GameObject Window(Transform popups, string name, params Type[] components)
    {
        GameObject window = Make(name, popups, components);
        // Windows start inactive, and Popups keeps them in creation order for show.
        window.SetActive(false);
        Popups.Add(window);
        return window;
    }

    // A Text, localised by LocalString when it has a tbl_StringCommon id.
    static Text AddLabel(GameObject parent, string name, string text, int stringID = 0)
    {
        Text label = Make<Text>(name, parent.transform);
        label.text = text;
        // Only positive ids get a LocalString; 0, the default, leaves the text fixed.
        if (stringID > 0)
        {
            LocalString local = label.gameObject.AddComponent<LocalString>();
            local.locasDatas.Add(new LocalData { _stringID = stringID, _text = label });
        }
        return label;
    }

    static Button AddButton(GameObject parent, string name, string text, UnityAction onClick = null, int stringID = 0)
    {
        // Each button gets an Image and a child label named after it, for example HintBtn and
        // HintBtnLabel.
        GameObject go = Make(name, parent.transform, typeof(Image), typeof(Button));
        AddLabel(go, name + "Label", text, stringID);
        Button button = go.GetComponent<Button>();
        if (onClick != null)
        {
            // With no onClick the button gets no listener, and Click's Invoke does nothing.
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    // Closes a window the way it was opened: Show with Hide, ShowSub with HideSub.
    static void CloseButton(GameObject window, string name, bool sub)
    {
        // The lambda captures window and sub, so each close button hides only its own window.
        AddButton(window, name, "X", () =>
        {
            if (sub)
            {
                Popup.HideSub(window);
            }
            else
            {
                Popup.Hide(window);
            }
        });
    }

    static Toggle AddToggle(GameObject parent, string name, string text, UnityAction<bool> onChange)
    {
        Toggle toggle = Make<Toggle>(name, parent.transform);
        // An empty text means no label child at all.
        if (text.Length > 0)
        {
            AddLabel(toggle.gameObject, name + "Label", text);
        }
        if (onChange != null)
        {
            toggle.onValueChanged.AddListener(onChange);
        }
        return toggle;
    }

    static Dropdown AddDropdown(GameObject parent, string name, string[] options, UnityAction<int> onChange)
    {
        Dropdown dropdown = Make<Dropdown>(name, parent.transform);
        foreach (string option in options)
        {
            // Options are appended in array order, so a dropdown's value is the option's index.
            dropdown.options.Add(new Dropdown.OptionData(option));
        }
        dropdown.onValueChanged.AddListener(onChange);
        return dropdown;
    }
}
