  /*
   * Runs one puzzle board: a level map from Engine.GetLevel becomes Slot pieces under root, the
   * player drags them with the mouse, SwitchBlob resolves each drop, and Refresh recounts each
   * piece's touching neighbours, colouring it blue when the count equals its node value and red
   * otherwise. Loading goes clearBoard, LoadLevel, SelecLevel, ReBuilt, Refresh; clearBoard must
   * run first because ReBuilt only appends to the shared lists and counters. In cartridge mode the
   * board starts as empty cells and pieces are drawn from seven per-value counters that
   * ClickOnCartridge and DestroyFluby keep in step. Update also drives the countdown bar, a
   * hand-stepped hint coroutine for tutorial moves, and the win check that saves progress, while a
   * depth-limited solver and difficulty sorting helpers work on the same lists.
   */
  using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game : MonoBehaviour
{
    // Singleton .
    private static Game _Instance;

    // Preference for the ball.
    public Slot pref;
    public GameObject bridge;
    /// <summary>
    /// Background cell sprite cloned once per occupied map cell at z -1, behind the pieces; all of
    /// them are hidden when a level is won.
    /// </summary>
    public SpriteRenderer slotPrefab;

    // A root for all ball.
    public Transform root;

    // area for game.

    public RectTransform areaMC;
    /// <summary>
    /// Each label receives the translated level text followed by pack and level numbers, both shown
    /// 1-based.
    /// </summary>
    public Text[] GfxlvlTxt;
    public Font fnt;

    // Hint hand .

    public GameObject handTuto = null;



    /// <summary>
    /// Selects the hex layout: rows with even j are shifted right by half a cell and rows are
    /// spaced at three quarters of the cell height.
    /// </summary>
    public bool hexa = false;
    /// <summary>
    /// Set by Update after a successful Win(); while true Update ignores all drag input. SelecLevel
    /// clears it.
    /// </summary>
    public bool iWin = false;

    private bool _tutoIsPlaying = false;

    /// <summary>
    /// The setter has side effects only on the in-game panel: the menu buttons are disabled for
    /// levels 0 and 1 of pack 0 and enabled otherwise, and setting true starts the tutorial text.
    /// It reads _curentLvl, so the level must be assigned before this is set.
    /// </summary>
    public bool tutoIsPlaying
    {
        get { return _tutoIsPlaying; }
        set
        {
            _tutoIsPlaying = value;
            if (UIManager.Instance.myCurrentPanel == EnumManager.UiPanel.inGame)
            {
                if (_curentLvl.numOfPack == 0 && (_curentLvl.index == 0 || _curentLvl.index == 1))
                {
                    UIManager.Instance.ActivedOrDesactivedBtnMenuInGame(false);
                }
                else
                    UIManager.Instance.ActivedOrDesactivedBtnMenuInGame(true);

                if (_tutoIsPlaying)
                {
                    Loadtuto();
                }

            }
        }
    }
    // Game info

    public PlayerPreference myProgress;

    /// <summary>
    /// Despite the name this is the time left: _timeForWin holds an absolute deadline. Setting 90
    /// at Time.time 10 stores 100, so at Time.time 40 the getter returns 60; while paused the value
    /// stays frozen at deadline minus pause start.
    /// </summary>
    public float elapsedTime
    {
        get { return inPause ? _timeForWin - _timePause : _timeForWin - Time.time; }
        set
        {
            if (inPause)
                _timeForWin = value + _timePause;
            else
                _timeForWin = value + Time.time;
        }
    }

    /// <summary>
    /// Set by SelecLevel from the level's typeMode (1 means cartridge mode).
    /// </summary>
    public bool cartridgeMode;

    /// <summary>
    /// While true, Update returns before any drag handling; clearBoard resets it.
    /// </summary>
    public bool BlockMove;
    [HideInInspector]
    public int Indexlvl;
    [default_translation_key("res_Curent_Level")]
    public TranslatedString txtLevel;
    /// <summary>
    /// Target index computed by NextLvl before it is range-checked and loaded.
    /// </summary>
    int myCurrentindexlvl;

    // slots List
    List<int> _lstCartridge = new List<int>();
    /// <summary>
    /// Parallel to _lHint_v3: for each map cell with a solution value of 0 or more, the expected
    /// node value, in map row order.
    /// </summary>
    List<int> _lHint_hint = new List<int>();
    public List<int> lHint_hint = new List<int>();

    /// <summary>
    /// Solution depth per level index, appended by CallSolve and read by tri, Pick and Find.
    /// </summary>
    List<int> _diff = new List<int>();

    /// <summary>
    /// Local position of each hint cell, paired by index with _lHint_hint.
    /// </summary>
    List<Vector3> _lHint_v3 = new List<Vector3>();
    List<Level> _listLvl = new List<Level>();
    List<Level> _lstMap = new List<Level>();
    List<Text> _lstTxtCartridge = new List<Text>();
    /// <summary>
    /// Every live piece, including empty cartridge-mode cells and pieces created from the
    /// cartridge; neighbour search, win checks and hints all scan this list.
    /// </summary>
    List<Slot> _listSlot = new List<Slot>();
    /// <summary>
    /// Rebuilt on each cartridge-mode Refresh with only playable pieces that sit under root.
    /// </summary>
    List<Slot> _listSlotInMainRoot = new List<Slot>();
    List<Slot> _listSlotRoot3 = new List<Slot>();

    /// <summary>
    /// Built in the same order as _listSlot during ReBuilt, so index i pairs a background with the
    /// piece created with it.
    /// </summary>
    List<SpriteRenderer> _listSlotBg = new List<SpriteRenderer>();

    Vector3 _size;
    Vector3 _ofs;
    RectTransform _area;

    /// <summary>
    /// Per-value tallies of the map in cartridge mode; ReBuilt copies them into _lstCartridge and
    /// clearBoard zeroes them.
    /// </summary>
    int _numNoBridge = 0;
    int _numOneBridge = 0;
    int _numTwoBridge = 0;
    int _numThreeBridge = 0;
    int _numFourBridge = 0;
    int _numFiveBridge = 0;
    int _numSixBridge = 0;

    /// <summary>
    /// Grid extent from the furthest occupied cell (highest index plus one), copied into _cols and
    /// _rows at the end of layout.
    /// </summary>
    int cols;
    int rows;
    private int _cols;
    private int _rows;
    private bool _hexa;

    [HideInInspector]
    public Level
    _curentLvl;
    private Slot _selected;
    private Vector3 _oldPosOfSelected;
    private Vector2 _mp;
    /// <summary>
    /// Jagged map indexed [row j][column i]; -1 marks no cell, other values are node values.
    /// </summary>
    private int[][] _map;


    //For Load a LvL
    string CurrenteProgressFile = "/Resources/Pack1.bytes";


    // Play Hint in corountine.

    private IEnumerator hintIsPlay_IE = null;
    private IEnumerator EndGameIsPlay_IE = null;



    // Play Hint When Click.

    float _scrollSpeed;

    /// <summary>
    /// Colour for a piece whose neighbour count equals its node value; _red below is used for both
    /// too few and too many.
    /// </summary>
    public Color _blue;
    public Color _red;

    // Bar info and win or not.

    public int colorSelect = 0;
    /// <summary>
    /// Its adnWin is reset to 3 for each level and stored as the level's score on a win.
    /// </summary>
    public BarUi infoBar;



    //UI

    public Image BarTime;

    /// <summary>
    /// Total seconds of the level; the bar fill is remaining time divided by this.
    /// </summary>
    float timeLvl = 60;
    public bool inPause = false;

    float _timeForWin = 0.0f;
    float _timePause = 0.0f;
    /// <summary>
    /// True from SelecLevel until a solved board is detected; gates the time bar and the music
    /// countdown.
    /// </summary>
    public bool _isPlaying;

    // Cartridge mode
    public Text[] numOfFluby;
    /// <summary>
    /// Cartridge icon per node value 0 to 6, shown only while its count is above zero.
    /// </summary>
    public GameObject[] flubyCartouche;
    public Image[] flubyCartoucheHint;
    /// <summary>
    /// Collider whose world size and position are copied onto an empty cell whose piece has gone
    /// back to the cartridge.
    /// </summary>
    public BoxCollider2D CartrigeRect;
    [HideInInspector]
    public int IdTypeOfMonster;
    public int monsterVoice;

    /// <summary>
    /// Seconds left before a random in-game sound plays; counted down only while _musicPlaying and
    /// _isPlaying.
    /// </summary>
    float _timeForMusic;
    bool _musicPlaying;


    /// <summary>
    /// Tutorial text id that, when _indexTextTutoBeforeMove reaches it, makes Hint show a sentence
    /// and pause; advanced 5, 10, 14 by chooseSentenceIndex.
    /// </summary>
    int _sentenceIndex = 5;
    /// <summary>
    /// Current tutorial text id, advanced 4, 5, 10, 13, 14 by chooseIdText; clearBoard restores 4
    /// and 5.
    /// </summary>
    int _indexTextTutoBeforeMove = 4;
    /// <summary>
    /// Target local position the hand moves to and that Distance measures the dragged piece
    /// against.
    /// </summary>
    Vector3 _posHint;
    /// <summary>
    /// Set when a cartridge icon is lit for a hint step, so the step then tracks the destination
    /// cell instead of a board piece.
    /// </summary>
    bool _flubyLight;
    /// <summary>
    /// Index into the hint lists of the current cartridge hint step; GetIt and ClickOnCartridge
    /// compare the clicked value with _lHint_hint at this index.
    /// </summary>
    int _indiceC = 0;
    /// <summary>
    /// Keeps the tutorial label from reading the same line again until the hint step moves on.
    /// </summary>
    bool _readOneTime;

    /// <summary>
    /// When set by Hint, PlayHint_IE stops looping so the tutorial sentence can be shown.
    /// </summary>
    public bool breakInTutoForSentence;

    public static Game Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<Game>();
            }
            return _Instance;
        }
    }


    // Use this for initialization
    void Start()
    {
        // Must run before any level load, since LoadLevel reads levels through Engine.GetLevel.
        Engine.Initialize();
    }

    // Update is called once per frame
    void Update()
    {
        // The G key runs the win sequence directly, whatever the board state.
        if (Input.GetKeyDown("g"))
        {
            PlayGoodJob();
        }
        // The bar does not move during pause, tutorials or after the level ends.
        if (!inPause && _isPlaying && !_tutoIsPlaying)
            PlayTimeBar();

        // Stepped before the input block so the hint keeps advancing even on frames where
        // BlockMove or iWin return early.
        if (hintIsPlay_IE != null)
        {
            if (!hintIsPlay_IE.MoveNext())
                hintIsPlay_IE = null;
        }

        if (BlockMove || iWin)
            return;

        // && binds tighter than ||, so input is handled on the in-game panel, or on the
        // hint-request panel only while the video object is inactive.
        if ((UIManager.Instance.myCurrentPanel == EnumManager.UiPanel.inGame || UIManager.Instance.myCurrentPanel == EnumManager.UiPanel.askHint && !UIManager.Instance.WatchVideo.activeInHierarchy))
        {
            // Drag all ball.
            if (Input.GetMouseButtonDown(0))
            {
                // Only playable pieces are lifted: origine is saved and z set to -4 so the piece
                // renders in front of the others, and the pick sound depends on the neighbour
                // count from the last Refresh.
                Vector2 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                _selected = GetIt(v);
                if (_selected != null && _selected.playableCreature)
                {
                    _selected.origine = _selected.transform.localPosition;
                    _selected.transform.localPosition = new Vector3(_selected.origine.x, _selected.origine.y, -4f);
                    if (_selected != null && _selected.neighbours <= 0)
                    {
                        UIManager.Instance.PrendrePieceSound();
                    }
                    else if (_selected != null && _selected.neighbours > 0)
                    {
                        UIManager.Instance.TakeFlubyDeconnectedSound();
                    }
                }

                // Stored even when nothing was picked; it is the baseline for the next drag delta.
                _mp = v;
            }
            else if (Input.GetMouseButton(0))
            {
                if (_selected != null && _selected.playableCreature)
                {
                    Vector2 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // The world-space mouse delta is divided by the root's lossy scale to get
                    // root-local units: with root scale 0.5, a 1-unit mouse move shifts the piece
                    // 2 local units. origine is updated every frame so neighbour checks use the
                    // live position.
                    Vector3 dragforce = v - _mp;
                    Vector3 rootScale = _selected.myRoot.lossyScale;
                    Slot s = _selected;
                    Vector3 pos = _selected.transform.localPosition + new Vector3(dragforce.x / rootScale.x, dragforce.y / rootScale.y, 0f);
                    _selected.transform.localPosition = pos;
                    s.origine = pos;
                    _mp = v;

                    // During a hint, the range arrow is stretched toward the target, its texture
                    // scrolled and mirrored to the arrow length, and the hand moves toward the
                    // target.
                    if (hintIsPlay_IE != null)
                    {
                        Distance(_scrollSpeed);
                        _scrollSpeed = Time.time / .5f;
                        _selected.MeshRange.material.SetTextureOffset("_MainTex", new Vector2(_scrollSpeed, 0f));
                        _selected.MeshRange.material.SetTextureScale("_MainTex", new Vector2(-_selected.range.transform.localScale.x, 1f));
                        HandMoveTo();
                    }

                    // Recolours every piece each drag frame, so links appear and vanish while
                    // dragging.
                    Refresh();
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (_selected != null && _selected.playableCreature)
                {
                    Vector2 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                    // The dragged piece is switched off briefly so OverlapPoint finds the piece or
                    // cell underneath rather than the piece itself; GetIt can still return null
                    // over empty space or a locked piece.
                    _selected.gameObject.SetActive(false);
                    Slot endPoint = GetIt(v);

                    _selected.gameObject.SetActive(true);


                    // After SwitchBlob, origine equals saveOrigine; the hint coroutine compares
                    // _oldPosOfSelected with the hint position to detect a correct drop.
                    SwitchBlob(_selected, endPoint);
                    _oldPosOfSelected = _selected.origine;
                }
                Refresh();

                if (_selected != null && _selected.neighbours <= 0)
                {
                    UIManager.Instance.PoserPieceSound();
                }
                else if (_selected != null && _selected.neighbours > 0)
                {
                    UIManager.Instance.PoserPieceConnectedSound();
                }

                if (hintIsPlay_IE != null)
                {


                    // A piece dropped during a hint is locked so only the pieces the hint unlocks
                    // can move.
                    if (_selected != null)
                        _selected.lockMove = true;
                }

                // neighbours() hides the link sprite of the selected piece, so Refresh runs again
                // after clearing the selection to show it.
                _selected = null;
                Refresh();


                // Win() has side effects: on a solved board outside a tutorial it stops play and
                // starts the good-job sequence.
                if (Win())
                {
                    iWin = true;
                }
            }
        }
        if (_musicPlaying && _isPlaying)
        {
            PlayMusicGame();
        }
    }

    void HandMoveTo()
    {
        bool handComeTo = false;

        if (!handComeTo)
        {
            // z is copied from the target first so MoveTowards only moves in x and y, at 10 local
            // units per second.
            handTuto.transform.localPosition = new Vector3(handTuto.transform.localPosition.x, handTuto.transform.localPosition.y, _posHint.z);
            handTuto.transform.localPosition = Vector3.MoveTowards(handTuto.transform.localPosition, _posHint, 10f * Time.deltaTime);
        }

        // Once x matches the target exactly, the hand snaps onto the target at z -5.
        if (handTuto.transform.localPosition.x == _posHint.x)
        {
            handComeTo = true;
            handTuto.transform.localPosition = new Vector3(_posHint.x, _posHint.y, -5f);
        }
    }
    //Write num in the text
    void TextCartridge()
    {
        // y indexes the text labels and advances once per written entry; counts [2, 0, 1] give
        // "2x", "" and "1x". A zero count is written only while y is still inside the label list.
        int y = 0;
        for (int x = 0; x < _lstCartridge.Count; x++)
        {
            if (_lstCartridge[x] > 0)
            {
                _lstTxtCartridge[y].text = _lstCartridge[x].ToString() + "x";
                y++;
            }
            else if (_lstCartridge[x] == 0 && y < _lstTxtCartridge.Count)
            {
                _lstTxtCartridge[y].text = string.Empty;
                y++;
            }

        }
    }

    /// <summary>
    /// Builds slots from the center of the screen.
    /// Sets the area to the correct size.
    /// </summary>
    private void ReBuilt()
    {
        // First pass finds the highest occupied row and column; a last occupied cell at j 2, i 4
        // gives rows 3 and cols 5.
        _area = areaMC;
        Vector3 ofs = _area.localPosition;
        Vector3 size = _area.rect.size;

        BoxCollider2D db = pref.myBoxColl;
        float smallerX = db.size.x;
        float smallerY = db.size.y;

        int maxX = 0;
        int maxY = 0;

        for (int j = 0; j < _map.Length; j++)
            for (int i = 0; i < _map[j].Length; i++)
                if (_map[j][i] != -1)
                {
                    if (j > maxX)
                        maxX = j;
                    if (i > maxY)
                        maxY = i;
                }
        maxX++;
        maxY++;

        rows = maxX;
        cols = maxY;



        // Reset to unit scale before cloning so pieces are placed in unscaled cell units; the fit
        // scale is applied afterwards.
        root.localScale = Vector3.one;

        pref.gameObject.SetActive(true);

        float minx = float.PositiveInfinity;
        float miny = float.PositiveInfinity;
        float maxx = float.NegativeInfinity;
        float maxy = float.NegativeInfinity;
        for (int j = 0; j < _map.Length; j++)
        {
            for (int i = 0; i < _map[j].Length; i++)
            {
                if (_map[j][i] != -1)
                {
                    // x is -0.5 plus i cell widths, plus half a width on even rows in hex mode; y
                    // uses 0.75 of the cell height in hex mode. With 1x1 cells in hex mode, j 0, i
                    // 2 gives (2.0, 0) and j 1, i 2 gives (1.5, 0.75).
                    float x = -0.5f + i * smallerX + (hexa ? ((j + 1) % 2) * smallerX * 0.5f : 0f);
                    float y = hexa ? j * smallerY * 0.75f : j * smallerY;
                    minx = Mathf.Min(minx, x);
                    maxx = Mathf.Max(maxx, x);
                    miny = Mathf.Min(miny, y);
                    maxy = Mathf.Max(maxy, y);

                    Slot s = Instantiate(pref);
                    s.x = i;
                    s.y = j;

                    s.myGo.name = "Fluby => " + x + " X " + y;
                    s.myGo.transform.parent = root;
                    s.spritConnect.enabled = true;

                    // Normal mode gives each piece its map value at z -3. Cartridge mode makes
                    // every cell an empty placeholder (node -2) at z -2 and counts its map value
                    // toward the cartridge stock instead.
                    if (!cartridgeMode)
                    {
                        s.node = _map[j][i];
                        s.PosEyes();
                        s.myGo.transform.localPosition = new Vector3(x, y, -3f);
                        s.myGo.transform.localScale = Vector3.one;

                    }
                    else
                    {
                        s.myGo.transform.localPosition = new Vector3(x, y, -2f);
                        s.myGo.transform.localScale = Vector3.one;
                        s.node = -2;
                        s.inCartridge = false;
                        if (_map[j][i] == 0) _numNoBridge++;
                        if (_map[j][i] == 1) _numOneBridge++;
                        if (_map[j][i] == 2) _numTwoBridge++;
                        if (_map[j][i] == 3) _numThreeBridge++;
                        if (_map[j][i] == 4) _numFourBridge++;
                        if (_map[j][i] == 5) _numFiveBridge++;
                        if (_map[j][i] == 6) _numSixBridge++;
                    }

                    // Each cell with a solution value records that value and the new piece's
                    // position for the hint system.
                    if (_curentLvl.solution[j][i] >= 0)
                    {
                        _lHint_hint.Add(_curentLvl.solution[j][i]);
                        _lHint_v3.Add(s.transform.localPosition);
                    }
                    // Only node values of 0 or more are draggable, so cartridge placeholders serve
                    // only as drop targets.
                    if (s.node >= 0)
                    {
                        s.playableCreature = true;
                    }

                    s.myRoot = root;
                    // origine must be set before neighbour checks, which compare origine values
                    // rather than transform positions.
                    s.origine = s.transform.localPosition;
                    _listSlot.Add(s);

                    SpriteRenderer slot = Instantiate(slotPrefab);
                    slot.name = "CellEmpty => " + i + " x " + j;
                    slot.transform.parent = root;
                    slot.transform.localScale = Vector3.one;
                    slot.transform.localPosition = new Vector3(x, y, -1f);

                    _listSlotBg.Add(slot);
                }
            }
        }


        pref.gameObject.SetActive(false);

        // Appended in value order so list index equals node value; in normal mode all seven are
        // zero and every icon is hidden.
        _lstCartridge.Add(_numNoBridge);
        _lstCartridge.Add(_numOneBridge);
        _lstCartridge.Add(_numTwoBridge);
        _lstCartridge.Add(_numThreeBridge);
        _lstCartridge.Add(_numFourBridge);
        _lstCartridge.Add(_numFiveBridge);
        _lstCartridge.Add(_numSixBridge);

        // numOfFluby and flubyCartouche need at least seven entries each.
        for (int i = 0; i < _lstCartridge.Count; i++)
        {
            numOfFluby[i].text = _lstCartridge[i].ToString();
            if (_lstCartridge[i] != 0)
            {
                flubyCartouche[i].SetActive(true);
            }
            else
            {
                flubyCartouche[i].SetActive(false);
            }
            flubyCartouche[i].GetComponent<PopFluby>().ChangeColorOfFluby(colorSelect);
        }

        // w is the aspect ratio, so h*w is the area width; z1 fits the content width and z2 the
        // height, and the smaller keeps both inside. One cell is added to each range because min
        // and max are cell positions, not edges. Area 800x600 with content 10 by 6 gives z1 80, z2
        // 100, so z is 80.
        Vector2 v = size;
        float h = v.y;
        float w = v.x / v.y;
        float rangeX = maxx - minx + smallerX;
        float rangeY = maxy - miny + smallerY;
        float z1 = (h * w) / rangeX;
        float z2 = (h) / rangeY;

        float z = z1 < z2 ? z1 : z2;
        root.localScale = new Vector3(z, z, 1f);
        // Moves root so the scaled midpoint of the content lands on the area's local position.
        float cx = -((minx + maxx) / 2f) * z + ofs.x;
        float cy = -((miny + maxy) / 2f) * z + ofs.y;
        root.localPosition = new Vector3(cx, cy, -1f);

        _cols = cols;
        _rows = rows;
        _hexa = hexa;
        _size = size;
        _ofs = ofs;

        Refresh();



    }

    private void ajustScreenSpace()
    {
        // Lays out existing pieces again from each piece's own grid x and y, which Swap exchanges,
        // so pieces land on the cells they now hold; does nothing when no map is loaded.
        if (_map == null)
            return;


        _area = areaMC;
        Vector3 ofs = _area.localPosition;
        Vector3 size = _area.rect.size;

        // Facilit_e compréhension code.
        BoxCollider2D db = pref.myBoxColl;
        float smallerX = db.size.x;
        float smallerY = db.size.y;

        int maxX = 0;
        int maxY = 0;

        // Same extent and bounds passes as ReBuilt, but without creating or counting anything.
        for (int j = 0; j < _map.Length; j++)
            for (int i = 0; i < _map[j].Length; i++)
                if (_map[j][i] != -1)
                {
                    if (j > maxX)
                        maxX = j;
                    if (i > maxY)
                        maxY = i;
                }
        maxX++;
        maxY++;

        rows = maxX;
        cols = maxY;



        root.localScale = Vector3.one;

        pref.gameObject.SetActive(true);

        float minx = float.PositiveInfinity;
        float miny = float.PositiveInfinity;
        float maxx = float.NegativeInfinity;
        float maxy = float.NegativeInfinity;
        for (int j = 0; j < _map.Length; j++)
        {
            for (int i = 0; i < _map[j].Length; i++)
            {
                if (_map[j][i] != -1)
                {
                    float x = -0.5f + i * smallerX + (hexa ? ((j + 1) % 2) * smallerX * 0.5f : 0f);
                    float y = hexa ? j * smallerY * 0.75f : j * smallerY;
                    minx = Mathf.Min(minx, x);
                    maxx = Mathf.Max(maxx, x);
                    miny = Mathf.Min(miny, y);
                    maxy = Mathf.Max(maxy, y);
                }
            }
        }

        // Backgrounds are repositioned by the same index as their piece, relying on both lists
        // sharing ReBuilt's order.
        for (int i = 0; i < _listSlot.Count; i++)
        {
            Slot s = _listSlot[i];
            float x = -0.5f + s.x * smallerX + (hexa ? ((s.y + 1) % 2) * smallerX * 0.5f : 0f);
            float y = hexa ? s.y * smallerY * 0.75f : s.y * smallerY;

            if (!cartridgeMode)
            {
                s.myGo.transform.localPosition = new Vector3(x, y, -3f);
            }
            else
            {
                s.myGo.transform.localPosition = new Vector3(x, y, -2f);
            }

            if (s.node >= 0)
            {
                s.playableCreature = true;
            }

            if (i < _listSlotBg.Count)
            {
                SpriteRenderer slot = _listSlotBg[i];
                slot.transform.localPosition = new Vector3(x, y, -1f);
            }
        }

        // Same fit-and-centre calculation as ReBuilt.
        Vector2 v = size;
        float h = v.y;
        float w = v.x / v.y;
        // Facilit_e compréhension code.
        float rangeX = maxx - minx + smallerX;
        float rangeY = maxy - miny + smallerY;
        float z1 = (h * w) / rangeX;
        float z2 = (h) / rangeY;

        float z = z1 < z2 ? z1 : z2;
        root.localScale = new Vector3(z, z, 1f);
        float cx = -((minx + maxx) / 2f) * z + ofs.x;
        float cy = -((miny + maxy) / 2f) * z + ofs.y;
        root.localPosition = new Vector3(cx, cy, -1f);

        _cols = cols;
        _rows = rows;
        _hexa = hexa;
        _size = size;
        _ofs = ofs;

        Refresh();
    }



    private void Swap(Slot startingPoint, Slot endPoint)
    {
        // Grid coordinates, owning root and cartridge flag are all exchanged, then each slot
        // returns to its own saveOrigine.
        int t = startingPoint.x;
        startingPoint.x = endPoint.x;
        endPoint.x = t;

        t = startingPoint.y;
        startingPoint.y = endPoint.y;
        endPoint.y = t;

        // Captures the starting slot's cartridge flag before the exchange, to choose which
        // collider an empty end slot gets.
        bool v = startingPoint.inCartridge;
        Transform p = endPoint.myRoot;
        endPoint.myRoot = startingPoint.myRoot;
        startingPoint.myRoot = p;

        bool a = startingPoint.inCartridge;
        startingPoint.inCartridge = endPoint.inCartridge;
        endPoint.inCartridge = a;


        endPoint.origine = endPoint.transform.localPosition = endPoint.saveOrigine;
        startingPoint.origine = startingPoint.transform.localPosition = startingPoint.saveOrigine;

        // Only an empty (non-playable) end slot gets its collider resized: to the cartridge rect
        // when the piece came from the cartridge, otherwise back to grid size.
        if (!endPoint.playableCreature)
        {
            if (v)
            {
                ChangeRectForCartrige(endPoint);
            }
            else
            {
                ChangeRectForGame(endPoint);
            }
        }

    }

    private void DoubleSwap(Slot frist, Slot second)
    {
        // Looks in _listSlotRoot3 for the slot whose saveOrigine matches the first slot's
        // cartridgeOrigine in x and y; swapping first with it and then second with it rotates the
        // three.
        Slot s = _listSlotRoot3.Find(b => (Mathf.Approximately(b.saveOrigine.x, frist.cartridgeOrigine.x) && Mathf.Approximately(b.saveOrigine.y, frist.cartridgeOrigine.y)));
        if (s != null)
        {
            Swap(frist, s);
            Swap(second, s);

        }
        else
        {
            // With no such slot, only the second piece is put back at its saveOrigine.
            second.transform.localPosition = second.saveOrigine;
        }


    }


    private void SwitchBlob(Slot startingPoint, Slot endPoint)
    {
        // Desactived coloor When Tuto In Play
        if (startingPoint)
            startingPoint.hintColor.SetActive(false);

        if (endPoint)
            endPoint.hintColor.SetActive(false);

        // Dropped over nothing: a cartridge piece returns its count to the cartridge and is
        // destroyed; any other piece snaps back to saveOrigine.
        if (endPoint == null)
        {
            if (cartridgeMode && startingPoint.inCartridge)
            {
                DestroyFluby(startingPoint);
            }
            else if (cartridgeMode && !startingPoint.inCartridge)//Fluby Game
            {
                startingPoint.transform.localPosition = startingPoint.saveOrigine;
            }
            else
            {
                startingPoint.transform.localPosition = startingPoint.saveOrigine;
            }

        }
        else if (cartridgeMode)
        {
            // Dropped on a board cell or piece. After Swap the flags are exchanged, so if a
            // playable piece now carries the cartridge flag, a cartridge piece replaced it and the
            // displaced piece is returned to the cartridge.
            if (!endPoint.inCartridge)
            {
                Swap(startingPoint, endPoint);

                if (endPoint.playableCreature && endPoint.inCartridge)
                {
                    DestroyFluby(endPoint);
                }
            }
            else
                if (endPoint.inCartridge)
            {
                // Dropped on a cartridge slot: after the swap the dragged piece carries the
                // cartridge flag and is returned to stock, and the slot left behind gets
                // grid-sized collider again.
                Swap(startingPoint, endPoint);
                DestroyFluby(startingPoint);
                ChangeRectForGame(endPoint);
            }
        }
        else
        if (!startingPoint.lockMove && !(endPoint.lockMove))
        {
            // Normal mode swaps only when neither end is locked, which is how hints restrict
            // moves.
            Swap(startingPoint, endPoint);
        }
        else
        {

            startingPoint.transform.localPosition = startingPoint.saveOrigine;
        }
        // Always resets origine to the rest position so the following Refresh counts neighbours at
        // the final spot.
        startingPoint.origine = startingPoint.saveOrigine;


    }

    private Slot GetIt(Vector2 v, int index = -1)
    {

        // New algorithme.
        if (hintIsPlay_IE != null && cartridgeMode && index == _lHint_hint[_indiceC])
        {
            RaycastHit2D[] hits = Physics2D.RaycastAll(v, Vector3.forward);
            Debug.Log("hits.Count = " + hits.Length);
            for (int i = 0; i < hits.Length; i++)
            {
                BoxCollider2D c = hits[i].transform.GetComponent<BoxCollider2D>();
                Debug.Log("hit = " + c);
                Slot s = c.transform.GetComponent<Slot>();
                if (!s.lockMove)
                {
                    return s;
                }
            }
        }
        else
        {
            // Otherwise only the topmost collider at the point counts; null when nothing is there
            // or the slot found is locked.
            Collider2D it = Physics2D.OverlapPoint(v);
            Debug.Log("IT = " + it);
            if (it == null)
            {
                return null;
            }
            else if (it != null && it.gameObject.GetComponent<Slot>().lockMove)
            {
                return null;
            }
            return it.gameObject.GetComponent<Slot>();
        }
        return null;
    }


    public void InitTimeBar()
    {
        // Restarts the countdown at 90 seconds with a full bar.
        BarTime.fillAmount = 1;
        elapsedTime = 90;
        timeLvl = 90;
    }

    private void PlayTimeBar()
    {
        // Image clamps fillAmount to 0 to 1, so the bar stays empty once the deadline has passed.
        BarTime.fillAmount = elapsedTime / timeLvl;
    }

    void OnApplicationPause(bool pause)
    {
        // Switching away from a running, unsolved, non-tutorial level opens the pause panel.
        // MaximeWin is used because it has no side effects.
        if (pause && !inPause && !MaximeWin() && !tutoIsPlaying && UIManager.Instance.myCurrentPanel == EnumManager.UiPanel.inGame)
        {
            Debug.Log("pause=" + pause + " && ! this.inPause=" + inPause + " && !this.Win()=" + MaximeWin());

            UIManager.Instance.myCurrentPanel = EnumManager.UiPanel.pause;
        }
    }

    public void StartPause()
    {
        // A second call while already paused is logged and changes nothing.
        if (inPause)
        {
            Debug.LogError("PAUSE QUAND ON EST DEJA EN PAUSE");
        }
        else
        {
            inPause = true;
            // The pause start is kept so elapsedTime can freeze and EndPause can extend the
            // deadline.
            _timePause = Time.time;
        }
    }

    public void EndPause()
    {
        // Without a pause in progress the call is logged and ignored.
        if (!inPause)
        {
            Debug.LogError("END PAUSE QUAND ON EST PAS EN PAUSE");
        }
        else
        {
            inPause = false;
            // Extends the deadline by the paused duration: paused at 30, resumed at 45, deadline
            // 100 becomes 115.
            _timeForWin += (Time.time - _timePause);
            _timePause = 0;
        }
    }

    public void ClickOnCartridge(int index)
    {
        // Allowed with no hint and no tutorial, or during a hint only for the value the current
        // hint step asks for; otherwise the selection is cleared.
        if ((hintIsPlay_IE == null && !tutoIsPlaying) || (hintIsPlay_IE != null && index == _lHint_hint[_indiceC]))
        {
            // The available count is parsed from the label text, not from _lstCartridge.
            if (int.Parse(numOfFluby[index].text) >= 1)
            {
                // At zero the icon is hidden instead of showing "0"; DestroyFluby shows it again
                // when a piece comes back.
                _lstCartridge[index] = _lstCartridge[index] - 1;
                if (_lstCartridge[index] == 0)
                {
                    flubyCartouche[index].SetActive(false);
                }
                else
                {
                    numOfFluby[index].text = _lstCartridge[index].ToString();
                }

                Slot s = Instantiate(pref);
                s.myGo.name = "Fluby";
                s.myGo.transform.parent = root;
                s.myGo.transform.localScale = Vector3.one;
                // origine and cartridgeOrigine are taken from the template position before the
                // piece is moved to the mouse.
                s.origine = s.transform.localPosition;
                s.cartridgeOrigine = s.transform.localPosition;
                s.node = index;
                s.inCartridge = true;
                s.PosEyes();
                s.myRoot = root;
                s.playableCreature = true;
                _listSlot.Add(s);

                // Placed under the mouse, then whatever GetIt finds there becomes the selection,
                // so the next frames of the same press drag it.
                s.myGo.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                _selected = GetIt(s.myGo.transform.localPosition, index);
                s.myGo.SetActive(true);
            }
        }
        else
            _selected = null;

    }

    private void DestroyFluby(Slot fluby)
    {
        // A count going from 0 to 1 shows its icon again before the number is written.
        if (_lstCartridge[fluby.node] == 0)
        {
            flubyCartouche[fluby.node].SetActive(true);
        }
        _lstCartridge[fluby.node] = _lstCartridge[fluby.node] + 1;
        numOfFluby[fluby.node].text = _lstCartridge[fluby.node].ToString();
        // Removed from the list before destruction so later Refresh and win checks skip it;
        // fluby.node must be 0 to 6.
        _listSlot.Remove(fluby);
        Destroy(fluby.myGo);
    }

    /// Use to Change collider when fluby is not in the Gride.
    private void ChangeRectForCartrige(Slot empty)
    {
        //Reverce the ChangeRectForGame() function.
        Vector3 invserseScale = new Vector3(1 / empty.transform.lossyScale.x, 1 / empty.transform.lossyScale.y, 1 / empty.transform.lossyScale.z);
        // Sets the collider's world size to the cartridge rect's world size by dividing out the
        // piece's own lossy scale: cartridge size 2 at scale 1 on a piece with lossy scale 0.5
        // gives local size 4. The offset is the cartridge offset taken into world space and back
        // into the piece's local space.
        empty.myBoxColl.size = Vector2.Scale(Vector2.Scale(CartrigeRect.transform.lossyScale, invserseScale),CartrigeRect.size);
        empty.myBoxColl.offset = empty.transform.InverseTransformPoint(CartrigeRect.transform.TransformPoint(CartrigeRect.offset));
    }
    //// Use to Change collider when an empty is in the Gride.
    private void ChangeRectForGame(Slot empty)
    {
        //Reverce the ChangeRectForCartrige() function.
        empty.myBoxColl.offset = pref.myBoxColl.offset;

        // Restores the template collider so the cell is hit-tested at normal grid size again.
        empty.myBoxColl.size = pref.myBoxColl.size;
    }

    /// <summary>
    /// Destroys All and button and ball.
    /// </summary>
    private void clearBoard()
    {
        // Walks children backwards so destroying them does not shift the indices still to visit;
        // children tagged "tuto" are kept.
        if (root.transform.childCount > 0)
        {
            for (int i = root.transform.childCount - 1; i >= 0; i--)
            {
                if (root.transform.GetChild(i).gameObject.tag != "tuto")
                {
                    Destroy(root.transform.GetChild(i).gameObject);
                }
            }
        }

        for (int i = 0; i < flubyCartouche.Length; i++)
        {
            flubyCartouche[i].SetActive(false);
        }
        if (tutoIsPlaying)
        {
            UIManager.Instance.BoxTxtTop.SetActive(false);
        }
        // Resets flags, lists, counters and tutorial text ids so ReBuilt, which only appends,
        // starts from empty.
        BlockMove = false;
        _isPlaying = false;
        hintIsPlay_IE = null;
        EndGameIsPlay_IE = null;
        handTuto.SetActive(false);
        _listSlot.Clear();
        _lstTxtCartridge.Clear();
        _listSlotInMainRoot.Clear();
        _lstCartridge.Clear();
        _listSlotBg.Clear();
        _lHint_v3.Clear();
        _lHint_hint.Clear();
        _numNoBridge = 0;
        _numOneBridge = 0;
        _numTwoBridge = 0;
        _numThreeBridge = 0;
        _numFourBridge = 0;
        _numFiveBridge = 0;
        _numSixBridge = 0;
        _sentenceIndex = 5;
        _indexTextTutoBeforeMove = 4;
    }

    /// Refresh neghbours
    void Refresh()
    {

        // Link flags are cleared first because neighbours() sets flags on the slots it finds; a
        // later slot then skips drawing a link an earlier one already drew.
        for (int i = 0; i < _listSlot.Count; i++)
        {
            for (int j = 0; j < _listSlot[i].ImgConnect.Length; j++)
            {
                _listSlot[i].ImgConnect[j] = false;
            }
        }
        // Cartridge mode resets lighting on all slots but only scores playable pieces under root;
        // normal mode passes every slot and lets ChangeColor filter.
        if (cartridgeMode)
        {
            _listSlotInMainRoot.Clear();
            for (int u = 0; u < _listSlot.Count; u++)
            {
                _listSlot[u].RezLightning();
                if (_listSlot[u].playableCreature && _listSlot[u].myRoot == root)
                {
                    _listSlotInMainRoot.Add(_listSlot[u]);
                }
            }
            for (int i = 0; i < _listSlotInMainRoot.Count; i++)
            {
                ChangeColor(_listSlotInMainRoot[i]);
            }
        }
        else
        {
            for (int i = 0; i < _listSlot.Count; i++)
            {

                ChangeColor(_listSlot[i]);
            }
        }
    }


    void ChangeColor(Slot MySlot)
    {
        // Only board pieces with a node value are scored: equal neighbour count means blue and
        // connected, anything else red. Node 3 with 2 neighbours is red.
        if ((MySlot.myRoot == root && MySlot.node >= 0))
        {

            int v = 0;
            v = neighbours(MySlot);

            if (v == MySlot.node)
            {
                MySlot.spritConnect.color = _blue;
                MySlot.connect = true;
            }

            else if (v > MySlot.node)
            {
                MySlot.spritConnect.color = _red;
                MySlot.connect = false;
            }
            else
            {
                MySlot.spritConnect.color = _red;
                MySlot.connect = false;
            }
            // Stored for the pick and drop sounds in Update.
            MySlot.neighbours = v;
        }

    }

    private bool dec(int y)
    {
        // True for even rows.
        return y % 2 == 0;
    }

    private int neighbours(Slot mySlot)
    {
        // Y distance .
        float dy = mySlot.myBoxColl.size.y * .75f;

        // X distance .
        float dx = mySlot.myBoxColl.size.x;
        // The two diagonal columns above and below sit at origine.x - 1 and origine.x - 1 + dx.
        // With a 2x2 collider (dx 2, dy 1.5) the six checked spots are (x+1,y+1.5), (x-1,y+1.5),
        // (x-2,y), (x-1,y-1.5), (x+1,y-1.5) and (x+2,y).
        float decx = -1f;

        //Deccallage pour mettre les ball sur un point de fixatiion

        float x = mySlot.origine.x + decx;
        int nok = 0;
        int onok = nok;

        float mySlotOX = mySlot.origine.x;
        float mySlotOY = mySlot.origine.y;


        // posConnect is refilled on every call with the angles of occupied directions.
        mySlot.posConnect.Clear();
        int i = 1;
        Slot Ts = get(x + dx, mySlotOY + dy);
        nok += Ts == null ? 0 : 1;
        // Directions are numbered 1 to 6, so savePos records 60 to 360 degrees for each one where
        // a neighbour was found.
        onok = savePos(mySlot, nok, onok, i++);
        // This slot draws its link only if the neighbour has not already drawn the shared link,
        // and marks the opposite flag on the neighbour so it will not draw it again. Pairs are 0
        // with 5, 3 with 2, 4 with 1.
        if (!mySlot.ImgConnect[0] && Ts != null)
        {
            mySlot.linkFloby[0].enabled = true;
        }
        else
        {
            mySlot.linkFloby[0].enabled = false;
        }
        if (Ts != null)
        {
            Ts.ImgConnect[5] = true;
        }

        Ts = get(x, mySlotOY + dy);
        nok += Ts == null ? 0 : 1;
        onok = savePos(mySlot, nok, onok, i++);
        if (!mySlot.ImgConnect[3] && Ts != null)
        {
            mySlot.linkFloby[3].enabled = true;
        }
        else
        {
            mySlot.linkFloby[3].enabled = false;
        }
        if (Ts != null)
        {
            Ts.ImgConnect[2] = true;
        }

        Ts = get(mySlotOX - dx, mySlotOY);
        nok += Ts == null ? 0 : 1;
        onok = savePos(mySlot, nok, onok, i++);
        if (!mySlot.ImgConnect[4] && Ts != null)
        {
            mySlot.linkFloby[4].enabled = true;
        }
        else
        {
            mySlot.linkFloby[4].enabled = false;
        }
        if (Ts != null)
        {
            Ts.ImgConnect[1] = true;
        }

        Ts = get(x, mySlotOY - dy);
        nok += Ts == null ? 0 : 1;
        onok = savePos(mySlot, nok, onok, i++);
        if (!mySlot.ImgConnect[5] && Ts != null)
        {
            mySlot.linkFloby[5].enabled = true;
        }
        else
        {
            mySlot.linkFloby[5].enabled = false;
        }
        if (Ts != null)
        {
            Ts.ImgConnect[0] = true;
        }

        Ts = get(x + dx, mySlotOY - dy);
        nok += Ts == null ? 0 : 1;
        onok = savePos(mySlot, nok, onok, i++);
        if (!mySlot.ImgConnect[2] && Ts != null)
        {
            mySlot.linkFloby[2].enabled = true;
        }
        else
        {
            mySlot.linkFloby[2].enabled = false;
        }
        if (Ts != null)
        {
            Ts.ImgConnect[3] = true;
        }

        Ts = get(mySlotOX + dx, mySlotOY);
        nok += Ts == null ? 0 : 1;
        onok = savePos(mySlot, nok, onok, i++);
        if (!mySlot.ImgConnect[1] && Ts != null)
        {
            mySlot.linkFloby[1].enabled = true;
        }
        else
        {
            mySlot.linkFloby[1].enabled = false;
        }
        if (Ts != null)
        {
            Ts.ImgConnect[4] = true;
        }



        // nok is never negative, so the connection sprite is hidden only for the selected piece.
        if (nok >= 0 && mySlot != _selected)
        {
            mySlot.spritConnect.enabled = true;
        }
        else
        {
            mySlot.spritConnect.enabled = false;
        }
        return nok;

    }

    private int savePos(Slot mySlot, int c, int saveC, int i)
    {
        // A change in the running count means the direction just tested had a neighbour.
        if (c != saveC)
        {
            mySlot.posConnect.Add(i * 60);
        }

        return c;
    }

    private Slot get(float x, float y)
    {
        foreach (Slot v in _listSlot)
        {
            // Linear scan with approximate float match; only playable pieces under root count, so
            // empty cells and cartridge pieces are never neighbours.
            if ((Mathf.Approximately(v.origine.x, x) && Mathf.Approximately(v.origine.y, y)) && (v.playableCreature && v.myRoot == root))
            {
                return v;
            }
        }
        return null;
    }

    public void PlayThisLvl(int lvl)
    {
        // Clearing first is required because the build appends to the shared lists.
        clearBoard();
        LoadLevel(lvl);
    }

    #region Mthd Tuto

    void Loadtuto()
    {
        // Pack 0 levels 0 and 1 open the tutorial at text ids 0 and 18.
        if (_curentLvl.index == 0)
        {
            UIManager.Instance.StartTxt(0);
        }

        if (_curentLvl.index == 1
        )
        {
            UIManager.Instance.StartTxt(18);
        }
    }


    void ProfSay(int id)
    {
        UIManager.Instance.StartTxt(id);
    }

    #endregion

    // Load  slotMap
    public void LoadLevel(int index)
    {
        _curentLvl = Engine.GetLevel(this, index);

        // Assigned after _curentLvl because the tutoIsPlaying setter reads the current level.
        if (_curentLvl.numOfPack == 0 && (_curentLvl.index == 0 || _curentLvl.index == 1))
        {
            tutoIsPlaying = true;
        }
        else
            tutoIsPlaying = false;

        SelecLevel(index);

    }

    /// <summary>
    /// Clears and builds the board from scratch.
    /// </summary>
    public void Retry()
    {

        // Rebuilds the same level index from scratch.
        clearBoard();
        LoadLevel(Indexlvl);
    }

    public void NextLvl(int lvl)
    {
        clearBoard();

        // Cycles the piece colour 0 to 7 across levels.
        colorSelect++;
        if (colorSelect > 7)
        {
            colorSelect = 0;
        }

        myCurrentindexlvl = Indexlvl + lvl;

        // Wraps to the first level when the target is negative or past the last: with totalLevel
        // 50, Indexlvl 49 and lvl 1, 50 + 1 exceeds 50, so 0 is loaded.
        if (myCurrentindexlvl + 1 > Engine.content.totalLevel || myCurrentindexlvl < 0)
        {
            myCurrentindexlvl = 0;
        }

        LoadLevel(myCurrentindexlvl);
    }

    /// Select level .
    private void SelecLevel(int index)
    {
        iWin = false;
        // Mode and map must be set before ReBuilt, which reads both.
        _map = _curentLvl.map;

        Indexlvl = index;
        if (_curentLvl.typeMode == 1)
        {
            cartridgeMode = true;
        }
        else
        {
            cartridgeMode = false;
        }

        // Create all slots.
        ReBuilt();
        _isPlaying = true;

        inPause = false;

        infoBar.adnWin = 3;

        for (int i = 0; i < GfxlvlTxt.Length; i++)
        {
            // Pack and index are shown 1-based: pack 0, index 4 shows "1-5".
            GfxlvlTxt[i].text = txtLevel.str + " " + (_curentLvl.numOfPack + 1).ToString() + "-" + (_curentLvl.index + 1);
        }
        UIManager.Instance.ActivedOrDesactivedBtnMenuInGameinteractable(true);

        InitTimeBar();

        IdTypeOfMonster = Environment.TickCount;
        // Integer Range excludes the maximum, so the voice is 0 to 33.
        monsterVoice = UnityEngine.Random.Range(0, 34);
    }

    private bool Win()
    {
        int nBad = 0;
        bool cartriFin = false;
        // cartriFin becomes true if any cartridge count is nonzero; then every slot counts as bad,
        // so cartridge mode needs an empty cartridge and all playable pieces connected.
        if (cartridgeMode)
        {
            for (int i = 0; i < _lstCartridge.Count; i++)
            {
                if (_lstCartridge[i] != 0)
                {
                    cartriFin = true;
                }
            }
        }
        for (int i = 0; i < _listSlot.Count; i++)
        {
            if ((!cartridgeMode && _listSlot[i].playableCreature && !_listSlot[i].connect) || (cartridgeMode && (cartriFin || (!_listSlot[i].connect && _listSlot[i].playableCreature))))
            {
                nBad++;
            }
        }

        bool win = false;
        if (nBad == 0)
        {
            win = true;
            _isPlaying = false;

            // In a tutorial a solved board stops play but returns false and skips the good-job
            // sequence.
            if (!tutoIsPlaying)
            {
                UIManager.Instance.ActivedOrDesactivedBtnMenuInGameinteractable(false);
                PlayGoodJob();
            }
            else
            {
                win = false;
            }
        }

        return win;
    }

    private bool MaximeWin()
    {
        // Same test as Win without stopping play or triggering anything.
        int nBad = 0;
        bool cartriFin = false;
        if (cartridgeMode)
        {
            for (int i = 0; i < _lstCartridge.Count; i++)
            {
                if (_lstCartridge[i] != 0)
                {
                    cartriFin = true;
                }
            }
        }
        for (int i = 0; i < _listSlot.Count; i++)
        {
            if ((!cartridgeMode && _listSlot[i].playableCreature && !_listSlot[i].connect) || (cartridgeMode && (cartriFin || (!_listSlot[i].connect && _listSlot[i].playableCreature))))
            {
                nBad++;
            }

        }

        if (nBad == 0)
        {
            return true;
        }
        else
            return false;
    }

    /// When Win unlock the game and opening dialoge.
    public void PlayGoodJob()
    {
        // Only win() runs as a Unity coroutine here.
        EndGameIsPlay_IE = PlayWin_IE();
        StartCoroutine(win());
    }

    /// <summary>
    /// Forwards every yield of win() and then yields false once.
    /// </summary>
    IEnumerator PlayWin_IE()
    {

        IEnumerator ie = win();

        while (ie.MoveNext())
        {
            yield return ie.Current;
        }

        yield return false;
    }

    IEnumerator win()
    {
        // The half-second delay lets the final drop settle before the backgrounds disappear.
        yield return new WaitForSeconds(0.5f);

        foreach (SpriteRenderer s in _listSlotBg)
        {
            s.enabled = false;
        }



        // On sauvagarde les Donn_ees point

        int pack = _curentLvl.numOfPack + 1;
        // Progress arrays are indexed by pack plus one. currentLevel keeps its highest value: at
        // 7, finishing index 3 leaves it at 7. leveldone counts every win, replays included.
        int leveli = _curentLvl.index;
        Data.I.numberOfAdnByLvl[pack, leveli] = infoBar.adnWin;
        Data.I.currentLevel[pack] = Mathf.Max(Data.I.currentLevel[pack], leveli + 1);
        Data.I.level_done[pack, leveli] = true;
        Data.I.leveldone.val++;

        UIManager.Instance.BtnPanel(EnumManager.UiPanel.goodJob);


    }

    public void gjScriptUpdate()
    {
        // Same pack offset as the saved progress.
        UIManager.Instance.gjScript.Init(_curentLvl.numOfPack + 1, _curentLvl.index);
    }

    #region solveur algo

    private void makeMove(Slot MySlot, Slot newSlot)
    {
        // Simulates a player drop: the piece is selected while Refresh runs, then released.
        _selected = MySlot;
        saveMove(MySlot);
        SwitchBlob(_selected, newSlot);
        Refresh();
        _selected = null;
    }

    private void saveMove(Slot MySlot)
    {
        MySlot.listOfOldOrigine.Add(MySlot.origine);

    }

    private bool winOrNot()
    {
        // Unlike Win, cartridge counts are ignored and a solved board hides and clears its
        // backgrounds.
        int nBad = 0;
        bool win = false;
        for (int i = 0; i < _listSlot.Count; i++)
        {
            if (_listSlot[i].playableCreature && !_listSlot[i].connect)
            {
                nBad++;
            }

        }
        if (nBad == 0)
        {
            foreach (SpriteRenderer s in _listSlotBg)
            {
                s.enabled = false;
            }
            _listSlotBg.Clear();
            win = true;
        }

        return win;
    }

    private void cancelMove(Slot MySlot)
    {
        // Pops the last saved position and moves the piece onto the _listSlotRoot3 slot there,
        // matched by exact float equality; with no match SwitchBlob sends the piece back to its
        // rest position.
        if (MySlot.listOfOldOrigine.Count - 1 >= 0)
        {
            Slot n = _listSlotRoot3.Find(b => b.origine.x == (MySlot.listOfOldOrigine[MySlot.listOfOldOrigine.Count - 1].x) && b.origine.y == (MySlot.listOfOldOrigine[MySlot.listOfOldOrigine.Count - 1].y));
            MySlot.listOfOldOrigine.Remove(MySlot.listOfOldOrigine[MySlot.listOfOldOrigine.Count - 1]);
            makeMove(MySlot, n);
        }

    }


    private void CallSolve()
    {

        // Iterative deepening: solve(0), solve(1) and so on until one succeeds or the depth passes
        // the number of playable pieces.
        int n = 0;
        int max = 0;
        bool v = false;

        foreach (Slot s in _listSlot)
        {
            if (s.playableCreature)
            {
                max++;
            }
        }
        Debug.Log("max = " + max);

        while (!v)
        {
            // n is post-incremented, so a solution at depth 2 leaves n at 3: the log shows 2 and
            // _diff stores 3. Nothing is stored when no depth succeeds.
            v = solve(n++);
            if (n > max)
            {
                return;
            }

        }
        Debug.Log("s = " + (n - 1));
        _diff.Add(n);
        return;
    }

    /*
    * backtraking test
    */

    private bool solve(int maxP)
    {
        // Depth-limited search that tries moving every playable piece onto every slot and undoes
        // each try by repeating the same move. It returns on the first success, leaving the board
        // solved.
        if (winOrNot())
        {

            return true;
        }
        if (maxP == 0)
        {
            return false;
        }

        for (int i = 0; i < _listSlot.Count; i++)
        {
            if (_listSlot[i].playableCreature)
            {
                for (int j = 0; j < _listSlot.Count; j++)
                {
                    makeMove(_listSlot[i], _listSlot[j]);
                    if (solve(maxP - 1))
                        return true;
                    makeMove(_listSlot[i], _listSlot[j]);

                }
            }
        }

        return false;
    }

    private bool cmpxy(Vector3 v1, Vector3 v2)
    {
        // Compares x and y only, so pieces lifted to a different z still match.
        return (Mathf.Approximately(v1.x, v2.x) && Mathf.Approximately(v1.y, v2.y));
    }

    #endregion

    #region Hint Menbers

    /* HINT METHODS TUTO */
    public void PlayHint()
    {
        hintIsPlay_IE = null;
        _indiceC = 0;
        if (hintIsPlay_IE == null)
        {
            foreach (Slot s in _listSlot)
            {
                // Every piece is locked; each hint step unlocks only the piece and cell it points
                // to. The iterator is stepped from Update, not by StartCoroutine.
                s.lockMove = true;
            }
            hintIsPlay_IE = PlayHint_IE();
        }
    }

    IEnumerator PlayHint_IE()
    {
        // Runs hint steps until the tutorial pauses for a sentence or the board is won. Win() is
        // called each pass and can start the good-job sequence itself.
        while (!breakInTutoForSentence && !iWin && !Win())
        {
            IEnumerator ie = Hint();
            while (ie.MoveNext())
            {
                yield return ie.Current;
            }

            yield return false;
        }
    }

    List<Slot> slotsNotOnHint()
    {
        // Starts from all pieces with a node value and removes, once per hint entry, one piece
        // with the right value already sitting on that hint's position.
        List<Slot> _lSlotForHint = new List<Slot>(_listSlot).FindAll(x => x.node >= 0);

        for (int i = 0; i < _lHint_v3.Count; i++)
        {
            Slot aSlot = _lSlotForHint.Find(
                  b => b.node == _lHint_hint[i]
               && cmpxy(b.origine, _lHint_v3[i])
            );

            if (aSlot != null)
            {
                _lSlotForHint.Remove(aSlot);
            }
        }

        return _lSlotForHint;
    }

    int firstHintNotFilled()
    {
        // Returns the index of the first hint entry with no matching piece on it, or -1 when all
        // are filled.
        List<Slot> _lSlotForHint = new List<Slot>(_listSlot).FindAll(x => x.node >= 0);

        for (int i = 0; i < _lHint_v3.Count; i++)
        {
            Slot aSlot = _lSlotForHint.Find(
                  b => b.node == _lHint_hint[i]
               && cmpxy(b.origine, _lHint_v3[i])
            );

            if (aSlot == null)
            {
                return i;
            }
        }
        return -1;
    }

    IEnumerator Hint()
    {
        // When the tutorial text id has reached the sentence index and the next unfilled hint is
        // not the current one, a sentence is shown, the hint loop stops, and the next sentence
        // index is chosen.
        if (_indexTextTutoBeforeMove == _sentenceIndex && tutoIsPlaying && firstHintNotFilled() != _indiceC)
        {
            UIManager.Instance.StartTxt(_indexTextTutoBeforeMove);
            breakInTutoForSentence = true;
            chooseSentenceIndex();
        }
        else
        {
            bool moveInGrill = false;
            List<Slot> _lSlotForHint = slotsNotOnHint();
            // Normal mode with every piece in place has nothing left to show.
            if (!cartridgeMode && _lSlotForHint.Count == 0)
            {
                yield break;
            }
            Slot _slot = null;
            // In cartridge mode an empty list leaves _slot null, so the next piece must come from
            // the cartridge.
            if (!cartridgeMode || _lSlotForHint.Count > 0)
            {
                _slot = _lSlotForHint[0];
            }
            else
            {
                _slot = null;
            }

            int indice = -1;
            // Finds the first hint entry wanting this piece's value that no piece already fills.
            for (int i = 0; i < _lHint_hint.Count; i++)
            {
                if (_slot != null && _lHint_hint[i] == _slot.node && !_listSlot.Exists(
                   another => another.node == _lHint_hint[i]
                   && cmpxy(another.origine, _lHint_v3[i])
             ))
                {
                    indice = i;
                    break;
                }
            }

            // No board piece to move: target the first unfilled hint, light its cartridge icon,
            // and move the tutorial text on when the step changed.
            if (_slot == null)
            {
                int id = firstHintNotFilled();
                if (id != _indiceC)
                {
                    chooseIdText();
                    _readOneTime = false;
                }

                if (id != -1)
                {
                    flubyCartouche[_lHint_hint[id]].GetComponent<PopFluby>().img.enabled = true;
                    _flubyLight = true;
                    indice = id;
                    _indiceC = id;
                    moveInGrill = false;
                }
            }
            else if (_slot != null)
            {
                // The chosen board piece is highlighted and unlocked.
                _slot.hintColor.SetActive(true);
                Vector3 origSave = _slot.origine;
                _slot.lockMove = false;
                moveInGrill = true;
            }
            //Place return a finger Hint.

            if (_slot != null)
            {
                // The hand goes over the piece in root space, or over the cartridge icon in world
                // space since the icon sits outside root.
                handTuto.transform.localPosition = new Vector3(_slot.transform.localPosition.x, _slot.transform.localPosition.y, -5f);
            }
            else
            {
                handTuto.transform.position = new Vector3(flubyCartouche[_lHint_hint[indice]].transform.position.x, flubyCartouche[_lHint_hint[indice]].transform.position.y, -5f);
            }

            handTuto.SetActive(true);

            // add sentence when Rest activ.
            if (tutoIsPlaying && !_readOneTime)
            {
                UIManager.Instance.TutoLabel.currentLine = _indexTextTutoBeforeMove;
                UIManager.Instance.TutoLabel.ReadTxt();
                _readOneTime = true;
            }

            // Waits until the player picks this piece (normal mode) or anything at all (cartridge
            // mode).
            while ((_selected != _slot && !cartridgeMode) || (_selected == null && cartridgeMode))
            {
                yield return false;
            }

            if (_slot != null)
            {
                _slot.hintColor.SetActive(false);
            }

            // The destination is the first slot standing on the hint position; it is highlighted
            // and unlocked as a drop target.
            Slot destination = _listSlot.Find(
               another => cmpxy(another.origine, _lHint_v3[indice])
            );

            // Desactived coloor When Tuto In Play
            destination.hintColor.SetActive(true);

            destination.lockMove = false;
            // Zeroed so the next loop waits for a fresh drop, which Update records on mouse up.
            _oldPosOfSelected = Vector3.zero;
            // In a cartridge step the icon light goes out and the destination becomes the slot
            // relocked at the end of the step.
            if (_flubyLight)
            {
                flubyCartouche[_lHint_hint[indice]].GetComponent<PopFluby>().img.enabled = false;
                _slot = destination;
                _slot.lockMove = false;

            }

            // The position test comes before the release test, so a correct drop is seen on the
            // frame after mouse up even though the selection is already cleared. A release
            // anywhere else ends the step, and PlayHint_IE starts a new one.
            while (!cmpxy(_lHint_v3[indice], _oldPosOfSelected))
            {
                _posHint = _lHint_v3[indice];
                if (_selected == null && _slot != null)
                {

                    _slot.range.SetActive(false);
                    //Desactived coloor When Tuto In Play
                    destination.hintColor.SetActive(false);

                    _slot.lockMove = true;
                    yield break;
                }

                yield return false;
            }
            // Relocks so the piece stays put after a correct hint move.
            _slot.lockMove = true;

            if (moveInGrill)
            {
                _slot.range.SetActive(false);
                destination.lockMove = true;

                destination.hintColor.SetActive(false);
            }

        }
    }

    private void chooseSentenceIndex()
    {
        // Only 5 and 10 advance; any other value leaves the sentence index unchanged.
        if (_indexTextTutoBeforeMove == 5)
        {
            _sentenceIndex = 10;
        }
        else if (_indexTextTutoBeforeMove == 10)
        {
            _sentenceIndex = 14;
        }
    }




    private void chooseIdText()
    {

        // Advances 4, 5, 10, 13, 14; 14 stays.
        if (_indexTextTutoBeforeMove == 4)
        {
            _indexTextTutoBeforeMove = 5;
        }
        else if (_indexTextTutoBeforeMove == 5)
        {
            _indexTextTutoBeforeMove = 10;
        }
        else if (_indexTextTutoBeforeMove == 10)
        {
            _indexTextTutoBeforeMove = 13;
        }
        else if (_indexTextTutoBeforeMove == 13)
        {
            _indexTextTutoBeforeMove = 14;
        }
    }

    /********  HINT METHODS TUTO ********/
    /*************************************************************************/



    /// Calculate vector between vecteur of slot choose and vector of hint.
    void Distance(float scrollSpeed)
    {
        // A piece dragged from outside root is moved under root at unit scale so its local
        // position compares with the hint position.
        if (_selected.myRoot != root)
        {
            _selected.myRoot = root;
            _selected.transform.SetParent(root);
            _selected.transform.localScale = Vector3.one;
        }
        Vector2 v = (Vector2)_posHint - (Vector2)_selected.origine;

        // astuce pour corriger le range par rapport _selected je prend pas en compte la _selected
        float Disttance = v.magnitude;
        // The arrow shows only beyond 1.4 units in normal mode or 2.4 in cartridge mode. For v =
        // (3, 4) it is rotated about 53.13 degrees and stretched to length 5.
        if ((Disttance > 1.4f && !cartridgeMode) || (Disttance > 2.4f && cartridgeMode))
        {
            handTuto.SetActive(true);
            handTuto.transform.SetParent(root);
            _selected.range.SetActive(true);
            float ang = Mathf.Atan2(v.y, v.x) * 180 / Mathf.PI;

            _selected.range.transform.localRotation = Quaternion.Euler(0, 0, ang);
            _selected.range.transform.localScale = new Vector3(Disttance, 1f, 1f);
        }
        else
        {
            _selected.range.SetActive(false);
            handTuto.SetActive(false);
        }
    }

    /*Hint & Resolveur & Tuto */

    private void SaveLevel()
    {
        // Writes the serialised level list under the application data path.
        myData().SaveToFile(Application.dataPath + CurrenteProgressFile);
    }

    private ByteStreamWriter myData()
    {
        ByteStreamWriter myBase = new ByteStreamWriter();
        // Layout: level count, then for each level a flag (1 for every fifth level starting at 0),
        // row count, and per row its length followed by map and solution values interleaved per
        // cell. Map and solution must share the same shape.
        myBase.WriteInt(_listLvl.Count);
        for (int i = 0; i < _listLvl.Count; i++)
        {
            myBase.WriteInt(i % 5 == 0 ? 1 : 0);
            myBase.WriteInt(_listLvl[i].map.Length);
            for (int j = 0; j < _listLvl[i].map.Length; j++)
            {
                myBase.WriteInt(_listLvl[i].map[j].Length);
                for (int k = 0; k < _listLvl[i].map[j].Length; k++)
                {
                    myBase.WriteInt(_listLvl[i].map[j][k]);
                    myBase.WriteInt(_listLvl[i].solution[j][k]);
                }

            }
        }
        return myBase;
    }

    // Tri.
    private void tri(List<Level> _tab)
    {
        // Sorts by solver depth from _diff ascending, with ties broken by each level's diff field;
        // a pair with an index outside _diff is logged.
        _tab.Sort((a, b) =>
        {

            if (a.index < 0 || a.index >= _diff.Count || b.index < 0 || b.index >= _diff.Count)
                Debug.LogError(a.index + " -+--+- " + b.index);
            float ns = _diff[a.index] - _diff[b.index];
            if (ns == 0)
                return a.diff - b.diff;
            else
            if (ns > 0)
                return 1;
            return -1;
        });
    }

    private List<Level> Pick(int n, List<Level> _tabLevel)
    {
        List<Level> li = new List<Level>();
        // Needs the list sorted by tri and non-empty. Targets follow min + r1(1 - e^(-i/100)) + 6
        // sin(i pi/30): min 2, max 42 gives r1 12, so i 0 aims at 2 and i 15 at about 9.67.
        float min = _diff[_tabLevel[0].index];
        float max = _diff[_tabLevel[_tabLevel.Count - 1].index];
        float r0 = 12;
        float r1 = (max - min) * 3 / 5 - r0;

        Debug.Log("min = " + min + " max=" + max);
        for (int i = 0; i < n; i++)
        {
            float dif = min + r1 * (1 - Mathf.Exp(-i / 100f)) + Mathf.Sin(i * Mathf.PI / 30) * r0 / 2;
            // Each pick removes its level from the list, so n cannot exceed the list length.
            li.Add(Find(_tabLevel, dif, _tabLevel));
        }
        return li;
    }

    private Level Find(List<Level> li, float score, List<Level> _tabLevel)
    {
        // Removal keeps the list sorted, so later searches still work; in Pick both list arguments
        // are the same list.
        int k = Find(li, score, 0, li.Count - 1, _tabLevel);
        float i = _diff[_tabLevel[k].index];
        Level l = _tabLevel[k];
        li.RemoveAt(k);
        return l;
    }

    private int Find(List<Level> li, float score, int a, int b, List<Level> _tabLevel)
    {
        // Binary search on _diff values of the sorted list; the midpoint stays in the range being
        // searched.
        if (b == a)
            return a;
        // arrondi
        if (b == a + 1)
        {
            float ga = _diff[_tabLevel[a].index] - score;
            float gb = _diff[_tabLevel[b].index] - score;
            // With two candidates left the nearer one wins, ties going to b: values 3 and 7 for
            // score 5 give b.
            return ga * ga < gb * gb ? a : b;
        }

        int m = (a + b) / 2;
        float r = _diff[_tabLevel[m].index];
        if (r == score)
            return m;


        if (r < score)
            return Find(li, score, m, b, _tabLevel);

        return Find(li, score, a, m, _tabLevel);
    }

    #endregion

    /*Hint & Resolveur & Tuto */

    public void TimeForMusic()
    {
        // Integer arguments pick the int overload, so the delay is a whole number of seconds from
        // 0 to 19.
        _timeForMusic = UnityEngine.Random.Range(0, 20);
        _musicPlaying = true;
    }


    private void PlayMusicGame()
    {
        _timeForMusic = _timeForMusic - Time.deltaTime;
        // While the good-job panel is showing the timer keeps running below zero, and the sound
        // plays once the panel closes; one of three sounds plays once, then the countdown stops
        // until TimeForMusic runs again.
        if (_timeForMusic <= 0 && !UIManager.Instance.goodJobPanel.activeInHierarchy)
        {
            _musicPlaying = false;
            int rand = UnityEngine.Random.Range(0, 3);
            UIManager.Instance.InGameSound(rand);
        }
    }
}
