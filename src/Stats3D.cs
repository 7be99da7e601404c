/*
 * Shows a scrolling list of game statistics above a RETURN button. Init places one text post per
 * stat in the container, 0.5 apart with 0.2 spacers, and Enabled refills every post from
 * StatsManager, moves the container and window up by the list height less 9.9, lays out the RETURN
 * row and sets the dragger's bounds. Buttons and dragging turn on only when the move into this
 * state arrives.
 */
using UnityEngine;
using System.Collections;

public class Stats3D : Menu3DState {
    public Window3D window;

    public Transform windowLine;
    public Transform windowButton;

    float _windowHeight;
    ArrayList _buttons;

    bool _isEnabled;

    WindowButton btnReturn;

    public Transform statsPostPrefab;
    public Transform container;
    int _statCounter;

    /// <summary>
    /// Running height of the stat list; after Init it is 30 × 0.5 + 14 × 0.2 = 17.8.
    /// </summary>
    float _statsHeight;

    public IOSDragger dragger;

    public Popup popup;

    public class InternalStatPost {
        public StatsManager.STATS_ID id;
        public Transform transform;
    }

    /// <summary>
    /// Pairs each stat id with its text post so that Enabled can refresh the texts.
    /// </summary>
    ArrayList _internalStatPosts;

    protected override void Init() {
        _internalStatPosts = new ArrayList();
        _buttons = new ArrayList();
        
        AddStat(StatsManager.STATS_ID.TOTAL_FLIGHTS);
        AddStat(StatsManager.STATS_ID.TOTAL_CRASHES);
        AddStat(StatsManager.STATS_ID.TOTAL_RESTARTS);
        AddStat(StatsManager.STATS_ID.TOTAL_TIMER);
        AddStat(StatsManager.STATS_ID.TOTAL_DISTANCE);

        AddSpace();
        AddSpace();

        AddStat(StatsManager.STATS_ID.CURRENCY_COUNT);
        AddStat(StatsManager.STATS_ID.AMOUNT_SPEND);
        AddStat(StatsManager.STATS_ID.AMOUNT_MISSED);
        AddStat(StatsManager.STATS_ID.CURRENCY_RECORD);
        AddStat(StatsManager.STATS_ID.AVERAGE_MERITS);

        AddSpace();
        AddSpace();

        

        AddStat(StatsManager.STATS_ID.AVERAGE_SPEED);
        AddStat(StatsManager.STATS_ID.SPEED_RECORD);

        AddSpace();
        AddSpace();

        
        
        AddStat(StatsManager.STATS_ID.AVERAGE_TIMER);
        AddStat(StatsManager.STATS_ID.AVERAGE_DISTANCE);
        AddStat(StatsManager.STATS_ID.AVERAGE_CASH_MERITS);
        AddStat(StatsManager.STATS_ID.AVERAGE_TRICK_MERITS);
        AddStat(StatsManager.STATS_ID.AVERAGE_JUMPS);
        AddStat(StatsManager.STATS_ID.AVERAGE_JUMP_DISTANCE);

        AddSpace();
        AddSpace();
        
        AddStat(StatsManager.STATS_ID.TIME_RECORD);
        AddStat(StatsManager.STATS_ID.DISTANCE_RECORD);

        
        
        AddStat(StatsManager.STATS_ID.TRICK_MERITS_RECORD);
        AddStat(StatsManager.STATS_ID.CASH_MERITS_RECORD);
        AddStat(StatsManager.STATS_ID.COMBO_1_RECORD);
        AddStat(StatsManager.STATS_ID.COMBO_2_RECORD);
        AddStat(StatsManager.STATS_ID.COMBO_3_RECORD);
        AddStat(StatsManager.STATS_ID.JUMP_DISTANCES);

        AddSpace();
        AddSpace();

        AddStat(StatsManager.STATS_ID.TOXIC_WASTE_DIST);
        AddStat(StatsManager.STATS_ID.FIRE_DIST);

        AddSpace();
        AddSpace();

        AddStat(StatsManager.STATS_ID.JUMPS);
        AddStat(StatsManager.STATS_ID.BOOST_JUMPS);

        AddSpace();
        AddSpace();

        // _windowHeight starts at 0 here, so the two AddLine calls bring it to 1.2 and RETURN is
        // placed at -2.2; Enabled lays this row out again.
        AddLine();
        AddLine();
        _windowHeight += BuildButton("btnReturn", "RETURN", OnReturn) / 2;
        btnReturn.transform.localPosition = new Vector3(0, -_windowHeight, 0);

        SetupLine(windowLine);
        SetupLine(windowButton);
    }

    void AddStat(StatsManager.STATS_ID id) {
        Transform statsPostText = (Transform) Instantiate(statsPostPrefab);
        statsPostText.parent = container;
        statsPostText.localPosition = new Vector3(0, -_statsHeight, 0);
        // The text stays empty until UpdateStat fills it in Enabled.
        statsPostText.GetComponent<SpriteText>().text = "";

        InternalStatPost isp = new InternalStatPost();
        isp.id = id;
        isp.transform = statsPostText;
        _internalStatPosts.Add(isp);

        _statsHeight += 0.5f;
    }

    void AddSpace() {
        _statsHeight += 0.2f;
    }

    public override void SetPathPercent(float value, bool returning) {
        popup.Clear();

        _isEnabled = value >= 1.0f;

        if (_isEnabled) {
            foreach (WindowButton w in _buttons)
                w.Enable();
        }
        else {
            foreach (WindowButton w in _buttons)
                w.Disable();
        }

        // Scrolling is allowed only at full progress, like the buttons.
        if (dragger != null)
            dragger.IsInBounds = value >= 1f;
    }

    void AddLine() {
        // The two copies sit 0.6 above the current height, which then grows by 0.6.
        float y = _windowHeight - 0.6f;

        Transform left = (Transform)Instantiate(windowButton, window.transform.localPosition - new Vector3(10, y, 0), Quaternion.identity);
        left.parent = window.transform;

        Transform right = (Transform)Instantiate(windowButton, window.transform.localPosition - new Vector3(-10, y, 0), Quaternion.identity);
        right.parent = window.transform;

        _windowHeight += 0.6f;
    }

    public override void Disabled() {
        base.Disabled();

        foreach (WindowButton w in _buttons)
            w.Disable();
    }

    public override void Enabled() {
        UpdateAllStats();
    }

    void UpdateAllStats() {
        base.Enabled();
        // The top of the list rises by 17.8 − 9.9 = 7.9.
        container.localPosition = new Vector3(0, _statsHeight - 9.9f, 0);

        if (_internalStatPosts != null) {
            foreach (InternalStatPost isp in _internalStatPosts)
                UpdateStat(isp);
        }

        // Each visit lays the RETURN row out from a height of 10: AddLine makes it 10.6, the
        // reused button adds 1 for 11.6, and RETURN lands at -11.6 + 7.9 = -3.7.
        _windowHeight = 10;
        AddLine();
        _windowHeight += BuildButton("btnReturn", "RETURN", OnReturn) / 2;
        btnReturn.transform.localPosition = new Vector3(0, -_windowHeight + _statsHeight - 9.9f, 0);

        SetupLine(windowLine);
        SetupLine(windowButton);

        // The final height of 12.6 gives a scroll range of 12.6 − 9.9 = 2.7 above the window's
        // current y.
        _windowHeight += 1.0f;

        dragger.SetBounds(window.transform.localPosition.y, window.transform.localPosition.y + _windowHeight - 9.9f);

        // The window is sized to 12.85 and moved up with the list.
        window.SetSize(_windowHeight + 0.25f);
        window.transform.localPosition = new Vector3(0, _statsHeight - 9.9f, transform.localPosition.z);

        PersistentDataManager.MarkButtonPress(PersistentDataManager.ButtonPressEnum.STATS);
    }


    public void UpdateStat(InternalStatPost isp) {
        string fancy = StatsManager.Instance.GetStatFancy(isp.id);
        // A stat with no formatted value shows an empty line; otherwise the line is its enum name
        // in human case, a tab and the value.
        if (fancy == null)
            isp.transform.GetComponent<SpriteText>().text = "";
        else
            isp.transform.GetComponent<SpriteText>().text = EnumHelper.Convert<StatsManager.STATS_ID>(isp.id, EnumHelper.CaseStyle.Human) + std.tab + fancy;
    }

    /// <summary>
    /// Does nothing, so unlike the base Show it leaves the hidden flag as it was.
    /// </summary>
    public override void Show() {
        
    }

    void OnReturn() {
        // From the tutorial flight, return goes through GotoExternalState with the id "0,a,6";
        // otherwise it goes to state "7".
        if (_manager.gameObject.GetComponent<TutorialFlightState>() != null) {
            _manager.GotoExternalState("0,a,6");
        }
        else {
            _manager.GotoState("7", false);
        }
    }
}
