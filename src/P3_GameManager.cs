/*
 * Runs a one-stroke dot-puzzle stage. LoadStage reads a stage's dot path from BF_Table and gives
 * each distinct position an index in _uniqueDotVectorList. It then links consecutive points both
 * ways in _DotList, allocates _table, places one-way and two-way marks and clears every line.
 * Touch handlers registered in Awake start a stroke on a "Dot" collider and drag the _lineTemp
 * rubber band and the _target collider. CheckTable sums _table and calls Win when nothing positive
 * remains, which leads through an optional stage reward to ResultPopup, where progress advances
 * and is saved. Hints replay the first 3n path points with numbered markers.
 */
using Dradetix;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI;
using EVVONEX;


public class P3_GameManager : Singleton<P3_GameManager>
{
    /// <summary>
    /// Set in Awake, so it is null until this component has awoken.
    /// </summary>
    public static P3_GameManager instance;

    [Header ("[Mode]")]
    public bool _isEditMode;
    public bool _isDrawOnAnyDots;
    /// <summary>
    /// When true, CheckTable shows its table dump in _debugText and the touch-down handler writes
    /// the drawing flag there.
    /// </summary>
    public bool _isDebug;
    public bool _isSnap;
    public bool _isDebugLine;
    // Interface
    [Header("[Debug]")]
    public Text _debugText;
    public GameObject _debugLine;

    [Header("[Text]")]
    public Text _curLevel;
    public Text _curStage;
    public Text _hintNumText;

    [Header("[PopUp]")]
    public GameObject _resultPop;
    public GameObject _stageRewardPop;
    public GameObject _helpPop;
    public GameObject _commingSoonPop;
    public GameObject _freeHintPop;
    public GameObject _unLockingPop;
    public GameObject _moreGamesPop;

    [Header("[BG]")]
    public GameObject _bgGradient;

    public bool _isOnDot;
    /// <summary>
    /// Collider object that follows the touch through MoveCollider; LoadStage moves it to
    /// (-3,-3,-1).
    /// </summary>
    public GameObject _target;
    /// <summary>
    /// True while a stroke is active. It is set on touch down over a dot, or on any touch once a
    /// line has started, and cleared on touch up and by Win; touch move tracks the finger only
    /// while it is set.
    /// </summary>
    private bool _isOndraw;

    /// <summary>
    /// Number of unique dots in the loaded stage, set in MakeNeighbors; it is also the size of both
    /// dimensions of _table.
    /// </summary>
    public int nlist;
    public int _leftDots;
    public int _collidertouched;
    public int _positionNum;
    /// <summary>
    /// DotsManager index of the dot that began the first stroke of the current line.
    /// </summary>
    public int _startID;
    /// <summary>
    /// Table index of the stage last passed to LoadStage; ResetStage, ReDrawAll, ShowHintNum and
    /// CheckTable reread the stage data through it.
    /// </summary>
    private int _dataIndex;
    /// <summary>
    /// Square matrix of nlist by nlist whose entries CheckTable sums, counting -1 as 0; MakeOneWay
    /// zeroes the reverse entry of each one-way pair.
    /// </summary>
    public int[,] _table;

    [Header ("[Effect]")]
    public ParticleSystem _clickEft;
    public GameObject _starEft;
    public GameObject _confettiEft;

    [Header("[LineRenderer]")]
    public LineRenderer _lineTemp;
    /// <summary>
    /// Holds the player's committed LineRenderer and a DrawLine component; a position count of zero
    /// means no stroke has started yet.
    /// </summary>
    public GameObject _line;
    public DrawBGLine _lineBg;
    /// <summary>
    /// Path revealed by hints; its position count is how many stage points are already shown.
    /// </summary>
    public LineRenderer _lineHint;

    private Ray ray;
    private RaycastHit hit;
    private GameObject _Oneway;
    private GameObject _Twoway;
    public Menu _menu;
    /// <summary>
    /// Hints spent on the current stage; ResetStage and LoadNext clear it, while LoadStage and
    /// ReDrawAll keep it.
    /// </summary>
    public int _hintUsed;
    /// <summary>
    /// Per-stage hint cap, ceil(path points / 3), computed in MakeNeighbors.
    /// </summary>
    private int _hintMax;

    /// <summary>
    /// Looked up by the name "TwoWay" in LoadStage and read only by CheckTwoWay_old.
    /// </summary>
    private GameObject _twoWayMark;
    /// <summary>
    /// Parent of the stage's two-way marks; CheckTwoWay expects child i to be the mark built for
    /// TwoWays[i].
    /// </summary>
    public GameObject _twoWayManager;

    [Header ("[Setting]")]
    public int _stagelimit=49;
    /// <summary>
    /// Last level index: clearing its last stage does not advance the level, and GetDataIndex tests
    /// it for the coming-soon popup.
    /// </summary>
    public int _levlelimit=5;
    /// <summary>
    /// Number of levels, starting at index 0, that AchievementUpdate checks and
    /// AchievementCheck(int) accepts.
    /// </summary>
    public int _archiveNum=10;

    /// <summary>
    /// Node order gives every distinct dot position its index; path points are mapped to node
    /// numbers through it.
    /// </summary>
    public Graph<Vector3> _uniqueDotVectorList = new Graph<Vector3>();
    /// <summary>
    /// Graph over the unique dot indices, with an edge each way for every consecutive pair of
    /// points in the stage path.
    /// </summary>
    public Graph<int> _DotList = new Graph<int>();
    public Stack<tableAddress> _tableAddress = new Stack<tableAddress>();

    public P3_StageRewardManager _stageRewardManager;
    public Dropdown _snapValueChage;

    /// <summary>
    /// Blocks a new hint while ShowHintNum is still animating; LoadStage also clears it.
    /// </summary>
    private bool _isOnHint;
    /// <summary>
    /// Kept so LoadStage can stop a hint that is still running.
    /// </summary>
    private Coroutine _hintCoroutine;

    /// <summary>
    /// Touch handlers are added here rather than in OnEnable, so disabling the object does not
    /// detach them.
    /// </summary>
    private void Awake()
    {
        instance = this;
        AddTouchListener();
        SetMode(_isEditMode);
    }

    //-------------------------------------------------------------- Event

    public void SetMode(bool isOn)
    {
        if (isOn)
        {
            EventManager.SetEditMode(true);
        }
        else
        {
            EventManager.SetEditMode(false);
        }
    }
    //-----------------------------------------------------------
    void Start()
    {
        AchievementUpdate();
        Dradetix_Popup.instance.ShowSub (_moreGamesPop);
    }

    /// <summary>
    /// Every subscription has a matching removal in OnDisable, so a re-enabled object is subscribed
    /// once. The int-carrying hint events reach the parameterless RefreshText through the overload
    /// below.
    /// </summary>
    private void OnEnable()
    {
        EventManager.OnResetStage += ResetStage;
        EventManager.OnGetHint += this.RefreshText;
        EventManager.OnChangedHint += this.RefreshText;
        EventManager.OnInputESC += HideEffect;
        EventManager.OnGPGSLogIn += AchievementUpdate;
        EventManager.OnResultBtn_LoadNext += LoadNext;
        EventManager.OnResultBtn_Unlocking += UnlockingPop;
    }

    private void OnDisable()
    {
        EventManager.OnResetStage -= ResetStage;
        EventManager.OnGetHint -= this.RefreshText;
        EventManager.OnChangedHint -= this.RefreshText;
        EventManager.OnInputESC -= HideEffect;
        EventManager.OnGPGSLogIn -= AchievementUpdate;
        EventManager.OnResultBtn_LoadNext -= LoadNext;
        EventManager.OnResultBtn_Unlocking -= UnlockingPop;
    }

    //------------------------------------------------------------------
    private void RefreshText(int n)
    {
        RefreshText();
    }

    /// <summary>
    /// The stage label shows _selectStage plus one, so stage 0 reads "1". The level label shows the
    /// selected level's LevelID rather than its index. With zero hints the button reads "Free AD",
    /// matching Hint's fallback to the free-hint popup.
    /// </summary>
    private void RefreshText()
    {
        int tempLevel = BF_DataManager.Instance.playerData._selectlevel;
        int tempStage = BF_DataManager.Instance.playerData._selectStage + 1;
        _curLevel.text = "Lv " + BF_DataManager.Instance.playerData._levelInfo[tempLevel].LevelID.ToString();
        _curStage.text = tempStage.ToString();

        if (BF_DataManager.Instance.playerData._hintsNum == 0)
        {
            _hintNumText.text = "Free AD";
        }
        else
        {
            _hintNumText.text = BF_DataManager.Instance.playerData._hintsNum.ToString();
        }
    }

    public void Quit()
    {
        // Saves first so progress held in playerData is written before the application exits.
        BF_DataManager.Instance.SavePlayerLocalData();
        Application.Quit();
    }

    //------------------------------------------------- Unlock Popup

    public void UnlockingPop ()
    {
        // Turns off the star and confetti effects before the unlocking popup opens.
        HideEffect();
        Dradetix_Popup.instance.Show(_unLockingPop);
    }

    //------------------------------------------------- Hint
    public void ResetStage()
    {
        _hintUsed = 0;
        LoadStage(_dataIndex);
    }

    /// <summary>
    /// Rebuilds the current stage, clearing the player's line and the hint path but keeping
    /// _hintUsed.
    /// </summary>
    public void ReDrawAll()
    {
        LoadStage(_dataIndex);
    }

    /// <summary>
    /// A hint needs stock above zero, fewer than _hintMax used, and no hint animating. With zero
    /// stock the free-hint popup opens instead; with stock but the cap reached or a hint running,
    /// nothing happens. The nth hint reveals path points up to 3n. Example: the second hint
    /// requests 6 points, and because the reload empties _lineHint, all 6 are drawn again from the
    /// start.
    /// </summary>
    public void Hint()
    {
        if (BF_DataManager.Instance.playerData._hintsNum > 0 && _hintUsed < _hintMax && !_isOnHint)
        {
            // The reload must come before _isOnHint is set, because LoadStage stops any hint
            // coroutine and clears the flag.
            ReDrawAll();
            _hintUsed = _hintUsed + 1;
            _isOnHint = true;

            _hintCoroutine = StartCoroutine(ShowHintNum(_hintUsed * 3, 0.2f));
            RefreshText();
            // RefreshText ran before this decrement, so at this point the label still shows the
            // previous count.
            BF_DataManager.Instance.playerData._hintsNum--;
            EventManager.SetChangedHint();
        }
        else if (BF_DataManager.Instance.playerData._hintsNum == 0)
        {
            Dradetix_Popup.instance.Show(_freeHintPop); 
        }

    }

    /// <summary>
    /// Extends _lineHint from its current length up to step points of the stage path, capped at the
    /// path length, and waits duration seconds after each point. Each point's marker is named
    /// "Hint" plus the unique dot index of that position. Example: if the marker for dot 4, placed
    /// at step 2, is found again at step 6, its label becomes "2, 6".
    /// </summary>
    public IEnumerator ShowHintNum(int step, float duration)
    {
        var points = BF_Table.Instance.GetTblDots(_dataIndex).DotPositions;
        int n = points.Length;
        int count = _lineHint.positionCount;

            // When every path point is already shown, nothing is added.
            if (n != count)
            {
                // Example: a third hint asks for 9 points, and a 7-point path caps it at 7.
                if (step > n)
                {
                    step = n;
                }


                for (int i = count; i < step; i++)
                {
                    _lineHint.SetVertexCount(i + 1);
                    _lineHint.SetPosition(i, points[i]);



                    int tempMatchNum = _uniqueDotVectorList.GetMatchNum(points[i]);


                    string _name = "Hint" + tempMatchNum.ToString();


                // Finds an active object of that name, which means the path revisited this dot
                // during the hint.
                GameObject _tempObject = GameObject.Find(_name);



                Dradetix_SoundManager.instance.HintSnd();


                if (_tempObject != null)
                {
                    string _index = _tempObject.GetComponent<Hint_manager>()._index;
                    _tempObject.GetComponent<Hint_manager>()._index = _index + ", " + (i + 1).ToString();
                    // Deactivating and reactivating makes Unity call the marker's OnDisable and
                    // OnEnable again after its label changed.
                    _tempObject.SetActive(false);
                    _tempObject.SetActive(true);
                }
                else
                {
                    // First visit of this dot: a marker is taken from the pool under the same name
                    // and labelled with the 1-based step.
                    GameObject _Hint = Singleton<ObjectPool>.Instance.PopFromPool(_name, null);
                    _Hint.transform.position = new Vector3(points[i].x, points[i].y, -1f);
                    _Hint.GetComponent<Hint_manager>()._index = (i + 1).ToString();
                    _Hint.SetActive(true);
                }

                    yield return new WaitForSeconds(duration);

                }
                _isOnHint = false;

            }


    }


    /// <summary>
    /// This variant reads the stage index through GetDataIndex, takes every marker from the single
    /// "Hint" pool key without merging revisited dots, and takes one hint from stock after the
    /// loop.
    /// </summary>
    public IEnumerator ShowHintNum_back(int step, float duration)
    {
        var points = BF_Table.Instance.GetTblDots(GetDataIndex()).DotPositions;
        int n = points.Length;
        int count = _lineHint.positionCount;
        if (n != count)
        {
            if (step > n)
            {
                step = n;
            }


            for (int i = count ; i < step; i++)
            {
                _lineHint.SetVertexCount(i + 1);
                var temp = points[i];
                _lineHint.SetPosition(i, temp);

                GameObject _Hint = Singleton<ObjectPool>.Instance.PopFromPool("Hint", null);
                _Hint.transform.position = new Vector3(points[i].x, points[i].y, -1f);
                _Hint.GetComponent<Hint_manager>()._index = (i + 1).ToString();
                _Hint.SetActive(true);

               int tempMatchNum= _uniqueDotVectorList.GetMatchNum(points[i]);

                yield return new WaitForSeconds(duration);
            }
            BF_DataManager.Instance.playerData._hintsNum--;
        }
    }

    //-------------------------------------------------
    public void ToggleEditMode()
    {
        // Only flips the field, without calling SetMode, so EventManager keeps its earlier edit
        // mode; the touch handler sees the change on the next touch down.
        if (_isEditMode)
        {
            _isEditMode = false;
        }
        else
        {
            _isEditMode = true;
        }
    }

    public void ToggleDrawOnAnyDots()
    {
        if (_isDrawOnAnyDots)
        {
            _isDrawOnAnyDots = false;
        }
        else
        {
            _isDrawOnAnyDots = true;
        }
    }

    public void ToggleSnapMode()
    {
        if (_isSnap)
        {
            _isSnap = false;
        }
        else
        {
            _isSnap = true;
        }
    }



    public void ToggleViewDebugLine()
    {
        // Keeps the active state of _debugLine equal to the flag.
        if (_isDebugLine)
        {
            _isDebugLine = false;
            _debugLine.SetActive(false);
        }

        else
        {
            _isDebugLine = true;
            _debugLine.SetActive(true);
        }
    }

    public void ShowNum()
    {
        EventManager.SetHint(100);
    }

    public void SnapValueChange ()
    {
        // Sends the dropdown's selected option index, not a parsed value.
        EventManager.SetSnapValue(_snapValueChage.value);
    }

    //--------------------------------------------------
    public void ExportDot()
    {
        System.IO.StreamWriter t = System.IO.File.CreateText("export.txt");
        t.Write("1,1,1,");
        int c = _line.GetComponent<LineRenderer>().positionCount;
        t.Write(c);
        t.Write(",");
        for (int i = 0; i < c; i++)
        {
            Vector3 tempP = _line.GetComponent<LineRenderer>().GetPosition(i);
            t.Write(tempP.x.ToString(CultureInfo.InvariantCulture));
            t.Write(",");
            t.Write(tempP.y.ToString(CultureInfo.InvariantCulture));
            t.Write(",");

        }
        t.Close();
    }

    /// <summary>
    /// Same format as ExportDot, but reads the positions of the background line's LineRenderer.
    /// </summary>
    public void ExportModifyDot()
    {
        System.IO.StreamWriter t = System.IO.File.CreateText("export.txt");
        t.Write("1,1,1,");
        int c = _lineBg.GetComponent<LineRenderer>().positionCount;
        t.Write(c);
        t.Write(",");
        for (int i = 0; i < c; i++)
        {
            Vector3 tempP = _lineBg.GetComponent<LineRenderer>().GetPosition(i);
            t.Write(tempP.x.ToString(CultureInfo.InvariantCulture));
            t.Write(",");
            t.Write(tempP.y.ToString(CultureInfo.InvariantCulture));
            t.Write(",");
        }
        t.Close();
    }

    /// <summary>
    /// Empties the committed line and the rubber band, leaving hints and graphs untouched.
    /// </summary>
    private void EraseAll()
    {
        _line.GetComponent<LineRenderer>().SetVertexCount(0);
        _lineTemp.SetVertexCount(0);
    }

    public void LoadRandomStage()
    {
        // The int overload of Random.Range excludes the upper bound, so the index is 1 to 4.
        int rndPick = UnityEngine.Random.Range(1, 5);
        LoadStage(rndPick);
    }

    /// <summary>
    /// The order of steps matters. MakeUniqueDotsList must run before MakeNeighbors, MakeOneWay and
    /// MakeTwoWay, because they look up node indices and positions in _uniqueDotVectorList.
    /// MakeNeighbors must also allocate _table before MakeOneWay writes zeros into it. n is a table
    /// index, not a level or stage number.
    /// </summary>
    public void LoadStage(int n)
    {
        Singleton<PopUp_Manager>.Instance._menu = Menu.Depth3_game;

        _dataIndex = n;
        ChangeBG();
        RefreshText();
        MakeUniqueDotsList(BF_Table.Instance.GetTblDots(n).DotPositions);
        MakeNeighbors(BF_Table.Instance.GetTblDots(n).DotPositions);

        if (BF_Table.Instance.GetTblDots(n).numOneways > 0)
        {
          MakeOneWay(BF_Table.Instance.GetTblDots(n).Oneways);
        }

        // With two-way pairs present, corner rounding is off on all three lines; otherwise each
        // line gets 10 corner vertices.
        if (BF_Table.Instance.GetTblDots(n).numTwoways > 0)
        {

            MakeTwoWay(BF_Table.Instance.GetTblDots(n).TwoWays);
            // Looked up after MakeTwoWay has run; it finds only an active object with exactly this
            // name.
            _twoWayMark = GameObject.Find("TwoWay");

            _line.GetComponent<LineRenderer>().numCornerVertices = 0;
            _lineHint.numCornerVertices = 0;
            _lineBg.GetComponent<LineRenderer>().numCornerVertices = 0;
        }
        else
        {
            _line.GetComponent<LineRenderer>().numCornerVertices = 10;
            _lineHint.numCornerVertices = 10;
            _lineBg.GetComponent<LineRenderer>().numCornerVertices = 10;
        }
        // A hint still being drawn stops, and all drawn lines are cleared, so that a reload, a hint
        // or the next stage starts with an empty path.
        if (_hintCoroutine != null)
        {
            StopCoroutine(_hintCoroutine);
        }
        _isOnHint = false;
        _lineHint.SetVertexCount(0);
        _line.GetComponent<LineRenderer>().SetVertexCount(0);
        _lineTemp.SetVertexCount(0);
        _line.GetComponent<DrawLine>().EffectAtLastDot();

        // Moves the touch collider to a fixed point until the next touch.
        _target.transform.position = new Vector3(-3, -3, -1);

        // The background outline is drawn from the raw path, with repeated points included.
        _lineBg.DrawBaseLine(BF_Table.Instance.GetTblDots(n).DotPositions);


        // The help check runs last, once the stage is fully built.
        CheckHelp();
    }

    private void ChangeBG()
    {
        // A random material is picked on every load, so reloading the same stage also changes the
        // background.
        _bgGradient.GetComponent<MeshRenderer>().material = Dradetix_Materal.GetRandomMaterial();
    }

    /// <summary>
    /// Each of the three _helpInfo entries fires once: when its level and stage match the selection
    /// and it is unused, it is marked used and the popup coroutine starts. Once entry 2 is used,
    /// the check stops entirely, even for an earlier entry that never fired.
    /// </summary>
    private void CheckHelp ()
    {
        int level = BF_DataManager.Instance.playerData._selectlevel;
        int stage = BF_DataManager.Instance.playerData._selectStage;

        if (BF_DataManager.Instance.playerData._helpInfo[2].isUsed)
        {
            return;
        }

        for (int i = 0; i < 3; i++)
        {
            if (BF_DataManager.Instance.playerData._helpInfo[i].level == level && BF_DataManager.Instance.playerData._helpInfo[i].stage == stage
                && BF_DataManager.Instance.playerData._helpInfo[i].isUsed == false)
            {
                BF_DataManager.Instance.playerData._helpInfo[i].isUsed = true;
                _helpPop.GetComponent<P3_HelpManager>()._index = i;
                StartCoroutine(HelpPop(0.2f));
            }
        }
    }
    //----------------------------------------

    public Vector3 GetVectorUnique(int index)
    {
        // index is a unique dot number from the position graph, not a path step.
        return _uniqueDotVectorList._nodeList[index].Data;
    }

    public void SetVectorUnique(int index, Vector3 position)
    {
        // Overwrites the stored position of that unique dot.
        _uniqueDotVectorList._nodeList[index].Data = position;
    }

    public int[] GetLink(int num)
    {
        return _uniqueDotVectorList.GetLink(num);
    }
    //-------------------------------------------Effect click 

    public void HideEffect()
    {
        // Turns off the effects that ResultPopup turns on; it runs on ESC, before the unlocking
        // popup, and in LoadNext.
        _starEft.SetActive(false);
        _confettiEft.SetActive(false);
    }

    //------------------------------------------ Result


    public void LoadNext()
    {
        // ResultPopup has already advanced the selection, so GetDataIndex resolves to the next
        // stage. _hintUsed is cleared here because LoadStage keeps it.
        HideEffect();
        _hintUsed = 0;
        LoadStage(GetDataIndex());
        EventManager.SetCloseWinPop();
        Dradetix_Fade.Fade(new Color32(0, 0, 0, 255), 0.5f, FadeType.In);
    }

    /// <summary>
    /// Maps the selected level and zero-based stage to a table index through the level table. On
    /// the game's last stage, where the level is _levlelimit, the stage is _stagelimit and the
    /// stage is the level's highest unlocked one, the coming-soon popup opens, but the index is
    /// still returned. Example: with limits 5 and 49, level 5, stage 49 and unLockedStageNum 50
    /// trigger it.
    /// </summary>
    int GetDataIndex()
    {
        int level = BF_DataManager.Instance.playerData._selectlevel;
        int stage = BF_DataManager.Instance.playerData._selectStage;
        int maxStageNum = BF_DataManager.Instance.playerData._levelInfo[level].unLockedStageNum;

        if (level == _levlelimit && (stage + 1) == maxStageNum && stage==_stagelimit)
        {
            Dradetix_Popup.instance.Show(_commingSoonPop);
        }

        return BF_Table.Instance.GetTblLevel(level).stage[stage];

    }

    //---------------------------------------------Table
    public void MakeUniqueDotsList(Vector3[] points)
    {
        int count = points.Length;

        _lineBg.ClearLine();

        _uniqueDotVectorList.Reset();

        _uniqueDotVectorList.AddNode(points[0]);
        for (int i = 1; i < count; i++)
        {
            if (_uniqueDotVectorList.IsOnList(points[i]))
            {
                continue;
            }
            _uniqueDotVectorList.AddNode(points[i]);
        }
        DrawDots();

    }

    void DrawDots()
    {
        int _nodeNum = _uniqueDotVectorList.GetNodeNum();

        // Each dot is drawn with its node list position as its index.
        for (int i = 0; i < _nodeNum; i++)
        {
            Vector3 _dotPosition = _uniqueDotVectorList._nodeList[i].Data;
            _lineBg.DrawDot(_dotPosition, i);
        }
    }

    /// <summary>
    /// Adds one _DotList node per unique dot. Then, for each consecutive pair in the path, it maps
    /// both points to node numbers and calls AddEdge in both directions. A path of count points
    /// gives count-1 pairs, and a segment that the path traces twice gets its AddEdge calls twice.
    /// A fresh _table is allocated before _DotList.MakeTable runs.
    /// </summary>
    void MakeNeighbors(Vector3[] points)
    {
        int count = points.Length;
        nlist = _uniqueDotVectorList.GetNodeNum();
        GraphNode<int>[] gNode = new GraphNode<int>[nlist];

        _DotList.Reset();

        for (int i = 0; i < nlist; ++i)
        {
            gNode[i] = _DotList.AddNode(i);
        }

        for (int i = 0; i < count - 1; ++i)
        {
            int st = _uniqueDotVectorList.GetMatchNum(points[i]);
            int end = _uniqueDotVectorList.GetMatchNum(points[i + 1]);
            _DotList.AddEdge(gNode[st], gNode[end], true, 0);
            _DotList.AddEdge(gNode[end], gNode[st], true, 0);
        }
        _table = new int[nlist, nlist];

        _DotList.MakeTable();
        // Float division keeps the remainder: 9 points allow 3 hints, 10 allow 4.
        _hintMax = (int)Mathf.Ceil(count / 3f);
    }


    /// <summary>
    /// For each one-way pair, zeroes _table[end, start], the reverse direction, and places a pooled
    /// marker at the start dot. Its z rotation of minus atan2(dx, dy) turns the local +y axis
    /// toward the end dot. Example: an end dot straight to the right gives atan2(1,0)=90° and a
    /// rotation of -90°.
    /// </summary>
    void MakeOneWay(OneWay[] points)
    {
        int count = points.Length;

        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                int _start = points[i].start;
                int _end = points[i].end;
                _table[_end, _start] = 0;
                _Oneway = Singleton<ObjectPool>.Instance.PopFromPool("OneWay", null);
                GraphNode<Vector3> _pointStart = _uniqueDotVectorList.GetNodeVec(_start);
                GraphNode<Vector3> _pointEnd = _uniqueDotVectorList.GetNodeVec(_end);

                float _x = _pointEnd.Data.x - _pointStart.Data.x;
                float _y = _pointEnd.Data.y - _pointStart.Data.y;

                float _degree = Mathf.Atan2(_x, _y) * Mathf.Rad2Deg;

                if (_x > 0)
                {
                    _Oneway.transform.rotation = Quaternion.Euler(0, 0, _degree * -1);
                }
                else
                {
                    _Oneway.transform.rotation = Quaternion.Euler(0, 0, _degree * -1f);
                }
                _Oneway.transform.position = _pointStart.Data;

                // Translate works in local space, but with a rotation only about z this is still
                // -1 along world z.
                _Oneway.transform.Translate(new Vector3(0, 0, -1f));

                _Oneway.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Passes the reverse-direction entry _table[end, start] of each pair to the single
    /// _twoWayMark.
    /// </summary>
    void CheckTwoWay_old(TwoWay[] points)
    {
        int count = points.Length;

        if (count > 0)
        {

            for (int i = 0; i < count; i++)
            {
                int _start = points[i].start;
                int _end = points[i].end;
                _twoWayMark.transform.GetComponent<TwoWayManager>().SetVisible(_table[_end, _start]);



            }
        }
    }

    /// <summary>
    /// Child i of _twoWayManager is paired with TwoWays[i], the order in which MakeTwoWay
    /// instantiates them, and each child receives the reverse-direction entry _table[end, start].
    /// </summary>
    void CheckTwoWay(TwoWay[] points)
    {
        int count = points.Length;

        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                int _start = points[i].start;
                int _end = points[i].end;
                _twoWayManager.transform.GetChild(i).GetComponent<TwoWayManager>().SetVisible(_table[_end, _start]);


            }
        }
    }

    /// <summary>
    /// Pool-based variant that takes marks from the "TwoWay" pool key and numbers them with _id =
    /// i.
    /// </summary>
    void MakeTwoWay_old(TwoWay[] points)
    {
        int count = points.Length;

        if (count > 0)
        {

            for (int i = 0; i < count; i++)
            {
                int _start = points[i].start;
                int _end = points[i].end;
                _Twoway = Singleton<ObjectPool>.Instance.PopFromPool("TwoWay", null);
                GraphNode<Vector3> _pointStart = _uniqueDotVectorList.GetNodeVec(_start);
                GraphNode<Vector3> _pointEnd = _uniqueDotVectorList.GetNodeVec(_end);

                float _x = _pointEnd.Data.x - _pointStart.Data.x;
                float _y = _pointEnd.Data.y - _pointStart.Data.y;

                Vector3 _vecCenter = Vector3.Lerp(
                    new Vector3(_pointStart.Data.x, _pointStart.Data.y, 0.5F),
                    new Vector3(_pointEnd.Data.x, _pointEnd.Data.y, _pointEnd.Data.x), 0.5F);

                _Twoway. gameObject.GetComponent<TwoWayManager>().DrawLine(new Vector3(_pointStart.Data.x, _pointStart.Data.y, -0.8f)
                    , new Vector3(_pointEnd.Data.x, _pointEnd.Data.y, -0.8f));
                _Twoway.transform.position = _vecCenter;
                _Twoway.gameObject.GetComponent<TwoWayManager>()._id = i;

                _Twoway.SetActive(true);
            }
        }
    }
    /// <summary>
    /// For each pair, instantiates a TwowayMark prefab under _twoWayManager, keeping its world
    /// position. It draws the mark's line between the two dots at z -0.8, centres it at their
    /// midpoint at z 0.5 and sets _id to i. Example: dots at (0,0) and (2,4) give centre (1,2,0.5).
    /// </summary>
    void MakeTwoWay(TwoWay[] points)
    {
        int count = points.Length;

        if (count > 0)
        {

            for (int i = 0; i < count; i++)
            {
                int _start = points[i].start;
                int _end = points[i].end;

               GameObject _temp = Dradetix_Prefeb.GetPrefab("TwowayMark");
                _twoWayManager.SetActive(true);
                _Twoway = Instantiate(_temp, _twoWayManager.transform, true);

                GraphNode<Vector3> _pointStart = _uniqueDotVectorList.GetNodeVec(_start);
                GraphNode<Vector3> _pointEnd = _uniqueDotVectorList.GetNodeVec(_end);

                Vector3 _vecCenter = Vector3.Lerp(
                    new Vector3(_pointStart.Data.x, _pointStart.Data.y, 0.5F),
                    new Vector3(_pointEnd.Data.x, _pointEnd.Data.y, 0.5F), 0.5F);

                _Twoway.GetComponent<TwoWayManager>().DrawLine(new Vector3(_pointStart.Data.x, _pointStart.Data.y, -0.8f)
                    , new Vector3(_pointEnd.Data.x, _pointEnd.Data.y, -0.8f));
                _Twoway.transform.position = _vecCenter;
                _Twoway.GetComponent<TwoWayManager>()._id = i;
            }
        }
    }

    //======================================================================================= debug

    public void CheckTable()
    {
        int n = _table.GetUpperBound(1) + 1;
        int c = 0;
        int value = 0;



        string temp = string.Empty;

        for (int i = 0; i < n; ++i)
        {
            for (int j = 0; j < n; ++j)
            {
                value = _table[i, j];
                temp += value.ToString();
                if (value == -1)
                {
                    value = 0;
                }
                c += value;
            }
            temp += "\n";
        }

        if (_isDebug)
        {
            _debugText.text = temp;
        }

        if (BF_Table.Instance.GetTblDots(_dataIndex).numTwoways > 0)
        {
            CheckTwoWay(BF_Table.Instance.GetTblDots(_dataIndex).TwoWays);
        }


        if (c <= 0)
        {
            Win();
        }


    }
    //-----------------------------------------------------------------------------------

    //======================================================================================= Result & Reward


    private void Win()
    {
        _isOndraw = false;
        _lineTemp.SetVertexCount(0);
        _clickEft.gameObject.active = false;
        Dradetix_SoundManager.instance.SuccessSnd();
        StartCoroutine(StageRewardPopup2(1.5f));

       

    }

    /// <summary>
    /// Grants itemID1 of the level's reward slot i, marks the slot used so it is not offered again,
    /// then continues to the result popup; ShowADGetStageReward grants itemID2 instead.
    /// </summary>
    public void GetStageReward (int level, int i)
    {
        ItemManager.ItemUse(BF_DataManager.Instance.playerData._stage_reward[level, i].itemID1);
        BF_DataManager.Instance.playerData._stage_reward[level, i].isUsed = true;
        EventManager.SetChangedHint();
        StartCoroutine(ResultPopup(0.125f));
    }

    public void ShowADGetStageReward (int level, int i)
    {
        ItemManager.ItemUse(BF_DataManager.Instance.playerData._stage_reward[level, i].itemID2);
        BF_DataManager.Instance.playerData._stage_reward[level, i].isUsed = true;
        EventManager.SetChangedHint();
        StartCoroutine(ResultPopup(0.125f));
    }

    /// <summary>
    /// Same selection as StageRewardPopup2, but time is not used and the reward popup opens at
    /// once.
    /// </summary>
    public void StageRewardPopup (float time)
    {
        int level = BF_DataManager.Instance.playerData._selectlevel;
        int stage = BF_DataManager.Instance.playerData._selectStage;

        int rewardPopCount = 0;

        EventManager.SetClearStage();
        for (int i = 0; i < 5; i++)
        {
            if (BF_DataManager.Instance.playerData._stage_reward[level, i].stage == stage
                && !BF_DataManager.Instance.playerData._stage_reward[level, i].isUsed)
            {
                _stageRewardManager._n = i;
                _stageRewardManager._level = level;

            Dradetix_Popup.instance.Show(_stageRewardPop);
                rewardPopCount++;
                break;
            }
        }

        if (rewardPopCount == 0)
        {
            StartCoroutine(ResultPopup(1.5f));
        }
    }

    /// <summary>
    /// Scans the level's five reward slots and offers the first one that matches the cleared stage
    /// and is unused; only one popup opens even when several slots match. The reward manager gets
    /// the slot and level before the wait. With no match, the result popup follows; with a match,
    /// ResultPopup later runs from GetStageReward or ShowADGetStageReward.
    /// </summary>
    public IEnumerator StageRewardPopup2(float time)
    {
        int level = BF_DataManager.Instance.playerData._selectlevel;
        int stage = BF_DataManager.Instance.playerData._selectStage;

        int rewardPopCount = 0;

        EventManager.SetClearStage();
        for (int i = 0; i < 5; i++)
        {
            if (BF_DataManager.Instance.playerData._stage_reward[level, i].stage == stage
                && !BF_DataManager.Instance.playerData._stage_reward[level, i].isUsed)
            {
                _stageRewardManager._n = i;
                _stageRewardManager._level = level;
                yield return new WaitForSeconds(time);

                Dradetix_Popup.instance.Show(_stageRewardPop);
                rewardPopCount++;
                break;
            }
        }

        if (rewardPopCount == 0)
        {
            StartCoroutine(ResultPopup(1.5f));


        }
    }

    public IEnumerator HelpPop (float time)
    {
        // Short delay before the help popup opens.
        yield return new WaitForSeconds(time);
        Dradetix_Popup.instance.Show(_helpPop);
    }

    //========================================================================================

    //-------------------------------------------------- ACHIEVEMENT

    public void AchievementUpdate ()
    {
        // Skipped when offline. Each of the first _archiveNum levels with 50 unlocked stages
        // schedules the achievement from GPGS table row index+1. It neither reads nor sets
        // isArcheved, so it repeats at every start and login.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }

        for (int i = 0; i < _archiveNum; i++)
        {
            if (BF_DataManager.Instance.playerData._levelInfo[i].unLockedStageNum ==50)
            {
                StartCoroutine(AchievementCheck(0.5f, BF_Table.Instance.GetTblGPGS(i + 1).gpgsID));
            }
        }
    }

    public IEnumerator AchievementCheck (float time, string id)
    {
        yield return new WaitForSeconds(time);
        Singleton<GPGS>.Instance.UnlockAchievement(id);
    }

    /// <summary>
    /// Unlocks a level's achievement only once, using isArcheved as the guard; levels at or beyond
    /// _archiveNum are ignored.
    /// </summary>
    void AchievementCheck(int level)
    {
        if (level >= _archiveNum)
        {
            return;
        }
        if (BF_DataManager.Instance.playerData._levelInfo[level].isArcheved == false)
        {
            Singleton<GPGS>.Instance.UnlockAchievement(BF_Table.Instance.GetTblGPGS(level + 1).gpgsID);
            BF_DataManager.Instance.playerData._levelInfo[level].isArcheved = true;
        }
    }
    /// <summary>
    /// Records the cleared stage, saves, then after time seconds shows the result popup with the
    /// reset star effect and the confetti. level is captured before any advance, so unlock counts
    /// go to the cleared level.
    /// </summary>
    public IEnumerator ResultPopup(float time)
    {

        int level = BF_DataManager.Instance.playerData._selectlevel;

        // On a level's last stage below the last level, the level advances and the stage resets to
        // 0. The cleared level is marked fully unlocked, which is 50 with the default _stagelimit.
        // If the next level was locked, it is unlocked and the level-clear button is chosen over
        // the next button. On the last level, only the unlock count is set to 50.
        if (
            BF_DataManager.Instance.playerData._selectStage == _stagelimit
            
            )
        {
            if (
              BF_DataManager.Instance.playerData._selectlevel < _levlelimit
                )
            {
                AchievementCheck(BF_DataManager.Instance.playerData._selectlevel);
                BF_DataManager.Instance.playerData._selectlevel++;
                BF_DataManager.Instance.playerData._selectStage = 0;
                BF_DataManager.Instance.playerData._levelInfo[level].unLockedStageNum = _stagelimit + 1;

                if (BF_DataManager.Instance.playerData._levelInfo[level + 1].islock)
                {
                    BF_DataManager.Instance.playerData._levelInfo[level + 1].islock = false;
                    _resultPop.GetComponent<ResultPop_Manager>().SetBtn_LoadLevelClear();
                }
                else
                {
                    _resultPop.GetComponent<ResultPop_Manager>().SetBtn_LoadNext();
                }
            }
            else if 
                ( BF_DataManager.Instance.playerData._selectlevel == _levlelimit)
            {
                BF_DataManager.Instance.playerData._levelInfo[level].unLockedStageNum = 50;
            }

        }
        else
        {
            // The unlock frontier moves only when the highest unlocked stage was cleared and the
            // count is below _stagelimit. Example: with unLockedStageNum 7, clearing stage 7 makes
            // it 8, while clearing stage 3 leaves it at 7. Either way the selection moves to the
            // next stage.
            if (BF_DataManager.Instance.playerData._levelInfo[level].unLockedStageNum < _stagelimit
                && BF_DataManager.Instance.playerData._selectStage == BF_DataManager.Instance.playerData._levelInfo[level].unLockedStageNum)
            {
                BF_DataManager.Instance.playerData._levelInfo[level].unLockedStageNum++;
            }

            BF_DataManager.Instance.playerData._selectStage = BF_DataManager.Instance.playerData._selectStage + 1;
            _resultPop.GetComponent<ResultPop_Manager>().SetBtn_LoadNext();
        }

        BF_DataManager.Instance.SavePlayerLocalData();
        yield return new WaitForSeconds(time);
        Dradetix_Popup.instance.Show(_resultPop);
        _starEft.GetComponent<starFxController>().Reset();
        _starEft.SetActive(true);
        _confettiEft.SetActive(true);
    }

    //---------------------------------------------------
    private void MoveCollider(Vector3 curPostion)
    {
        // Puts _target on the touch point, then moves it 1 unit along its local -z.
        _target.transform.position = curPostion;
        _target.transform.Translate(0, 0, -1F);
    }

    //-------------------------------------------------- touch function
    private void AddTouchListener()
    {

        InputTouch.onTouchDown += (pos) =>
        {
            // Ignores touches past the right or top screen edge.
            if (pos.x < Screen.width * 1.0f && pos.y < Screen.height * 1.0f)
            {
                // For an unrotated camera, a depth of minus the camera's z maps the touch onto the
                // world z = 0 plane.
                Vector3 temp = new Vector3(pos.x, pos.y, -Camera.main.transform.position.z);
                Vector3 worldTemp = Camera.main.ScreenToWorldPoint(temp);
                MoveCollider(worldTemp);    //현재 화면에 닿고 있는 좌표를 target 오브젝의 위치로 설정함.
                int pp = _line.GetComponent<LineRenderer>().positionCount;

                if (!_isEditMode)
                {
                    // With no line yet, a stroke must begin on a collider in the "Dot" layer
                    // within 100 units that is also tagged "Dot".
                    if (pp == 0)
                    {
                        ray = Camera.main.ScreenPointToRay(pos);
                        if (Physics.Raycast(ray, out hit, 100.0f, 1 << LayerMask.NameToLayer("Dot")))
                        {

                            if (hit.collider.tag == "Dot")
                            {
                                _isOndraw = true;
                                _startID = hit.collider.GetComponent<DotsManager>()._index;
                                if (_isDebug)
                                {
                                    _debugText.text = "_isOndraw = " + _isOndraw;
                                }
                                if (pp == 0)
                                {
                                    _line.GetComponent<LineRenderer>().SetVertexCount(1);
                                    // The committed line's first point takes the dot's x and y at
                                    // z -0.5, while _lineTemp keeps the dot's own position.
                                    _line.GetComponent<LineRenderer>().SetPosition(0, new Vector3(hit.collider.transform.position.x, hit.collider.transform.position.y, -0.5f));


                                    _lineTemp.SetVertexCount(1);
                                    _lineTemp.SetPosition(0, hit.collider.transform.position);


                                    _clickEft.transform.position = hit.collider.transform.position;


                                    _clickEft.gameObject.active = true;

                                    // Both rubber-band points start on the dot, and touch move
                                    // then drags the second point.
                                    _lineTemp.SetVertexCount(2);
                                    _lineTemp.SetPosition(1, (hit.collider.transform.position));
                                }
                            }
                        }
                    }
                    else
                    {
                        // With a line already started, any touch resumes drawing, and the rubber
                        // band restarts from the line's last point to the finger.
                        _isOndraw = true;

                        Vector3 tempP = _line.GetComponent<LineRenderer>().GetPosition(pp - 1);
                        _lineTemp.SetVertexCount(1);
                        _lineTemp.SetPosition(0, tempP);


                        _lineTemp.SetVertexCount(2);
                        _lineTemp.SetPosition(1, (worldTemp));
                    }
                }



            }
        };

        InputTouch.onTouchUp += (pos) =>
        {
            // Lifting the finger ends the stroke and clears the rubber band but keeps _line.
            _isOndraw = false;
            _lineTemp.SetVertexCount(0);
        };

        InputTouch.onTouchMove += (pos) =>
        {
            Vector3 temp = new Vector3(pos.x, pos.y, -Camera.main.transform.position.z);
            Vector3 worldTemp = Camera.main.ScreenToWorldPoint(temp);
            // Moves are ignored unless a stroke is active. SetPosition(1) relies on _lineTemp
            // having two points, which both touch-down paths set up.
            if (_isOndraw)
            {
                MoveCollider(worldTemp);
                _lineTemp.SetPosition(1, worldTemp);
            }
        };
    }

    //------------------------------------------------------------------------ debug

    public void ResetData()
    {
        // Clears the stored player data through BF_DataManager; the scene's current state is not
        // reloaded here.
        BF_DataManager.Instance.ClearPlayerLocalData();
    }

    /// <summary>
    /// Pushes three copies of one tableAddress, builds a five-node Graph&lt;int&gt; with five
    /// AddEdge calls, queries the links of 2, and calls Vibrate with 20.
    /// </summary>
    private void Test()
    {
        //table 주소 보관
        Stack<EVVONEX.tableAddress> _buffer = new Stack<EVVONEX.tableAddress>();
        EVVONEX.tableAddress _tempAddress;
        _tempAddress = new EVVONEX.tableAddress();
        _tempAddress.x = 0;
        _tempAddress.y = 1;
        _buffer.Push(_tempAddress);
        _buffer.Push(_tempAddress);
        _buffer.Push(_tempAddress);

        Graph<int> _testnode = new Graph<int>();

        GraphNode<int> _nodeA = _testnode.AddNode(1);
        GraphNode<int> _nodeB = _testnode.AddNode(2);
        GraphNode<int> _nodeC = _testnode.AddNode(3);
        GraphNode<int> _nodeD = _testnode.AddNode(4);
        GraphNode<int> _nodeE = _testnode.AddNode(5);

        _testnode.AddEdge(_nodeA, _nodeC, true, 0);
        _testnode.AddEdge(_nodeA, _nodeB, true, 0);
        _testnode.AddEdge(_nodeB, _nodeD, true, 0);
        _testnode.AddEdge(_nodeC, _nodeD, true, 0);
        _testnode.AddEdge(_nodeC, _nodeE, true, 0);

        _testnode.DebugLink(2);
        _testnode.GetLink(2);

        Dradetix_Vibration.Vibrate(20);

    }

}
