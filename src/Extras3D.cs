/*
 * Builds a menu window of seven stacked buttons, each leading to another menu state through the
 * manager, and switches their colliders with the tween progress and the enable calls from Menu3D.
 * Init lays the rows out downward from a height of 10, and Enabled sizes the window to the final
 * height.
 */
using UnityEngine;
using System.Collections;

public class Extras3D : Menu3DState {
    public Window3D window;

    public Transform windowLine;
    public Transform windowButton;

    float _windowHeight;
    ArrayList _buttons;

    bool _isEnabled;

    WindowButton btnHowToPlay;
    
    WindowButton btnStats;
    WindowButton btnLeaderboards;
    WindowButton btnAchievements;
    WindowButton btnWallpapers;
    WindowButton btnAbout;

    WindowButton btnReturn;

    public Popup popup;

    protected override void Init() {
        _windowHeight = 10.0f;

        _buttons = new ArrayList();

        AddLine();
        // BuildButton returns 2, so each row adds 1 to the height: the buttons land at y -11, -12
        // and so on down to -17 for RETURN.
        _windowHeight += BuildButton("btnHowToPlay", "HOW TO PLAY", OnHowToPlay) / 2;
        btnHowToPlay.transform.localPosition = new Vector3(0, -_windowHeight, 0);

        AddLine();
        _windowHeight += BuildButton("btnStats", "STATS", OnStats) / 2;
        btnStats.transform.localPosition = new Vector3(0, -_windowHeight, 0);

        AddLine();
        _windowHeight += BuildButton("btnLeaderboards", "LEADERBOARDS", OnLeaderboards) / 2;
        btnLeaderboards.transform.localPosition = new Vector3(0, -_windowHeight, 0);

        AddLine();
        _windowHeight += BuildButton("btnAchievements", "ACHIEVEMENTS", OnAchivemenets) / 2;
        btnAchievements.transform.localPosition = new Vector3(0, -_windowHeight, 0);

        AddLine();
        _windowHeight += BuildButton("btnWallpapers", "WALLPAPERS", OnWallpapers) / 2;
        btnWallpapers.transform.localPosition = new Vector3(0, -_windowHeight, 0);

        AddLine();
        _windowHeight += BuildButton("btnAbout", "ABOUT", OnAbout) / 2;
        btnAbout.transform.localPosition = new Vector3(0, -_windowHeight, 0);

        AddLine();
        _windowHeight += BuildButton("btnReturn", "RETURN", OnReturn) / 2;
        btnReturn.transform.localPosition = new Vector3(0, -_windowHeight, 0);

        // Registers the line templates with the base class's original objects; SetupLine skips one
        // it already holds.
        SetupLine(windowLine);
        SetupLine(windowButton);
    }

    public override void SetPathPercent(float value, bool returning) {
        popup.Clear();

        // Buttons accept clicks only once the move into this state has fully arrived at 1; any
        // lower value, as during a move away, turns their colliders off.
        _isEnabled = value >= 1.0f;

        if (_isEnabled) {
            foreach (WindowButton w in _buttons)
                w.Enable();
        }
        else {
            foreach (WindowButton w in _buttons)
                w.Disable();
        }
    }

    void AddLine() {
        // Both copies sit 10 units left and right of the window, 0.6 above the current height;
        // unlike the AddLine of Stats3D, this one leaves the height unchanged.
        float y = _windowHeight - 0.6f;

        Transform left = (Transform)Instantiate(windowButton, window.transform.localPosition - new Vector3(10, y, 0), Quaternion.identity);
        left.parent = window.transform;

        Transform right = (Transform)Instantiate(windowButton, window.transform.localPosition - new Vector3(-10, y, 0), Quaternion.identity);
        right.parent = window.transform;
    }

    public override void Disabled() {
        base.Disabled();

        foreach (WindowButton w in _buttons)
            w.Disable();
    }

    public override void Enabled() {
        base.Enabled();
        // With seven rows the height ends at 17, so the window is set to 17.25.
        window.SetSize(_windowHeight + 0.25f);
        window.transform.localPosition = new Vector3(0, 0, transform.localPosition.z);
    }

    void OnHowToPlay() {
        // Each handler moves to the state whose id matches; a call is dropped while Menu3D is
        // still tweening.
        _manager.GotoState("9", false);
    }

    void OnStats() {
        _manager.GotoState("4", false);
    }

    void OnLeaderboards() {
        _manager.GotoState("1", false);
    }

    void OnAchivemenets() {
        _manager.GotoState("2", false);
    }

    void OnWallpapers() {
        _manager.GotoState("8", false);
    }

    void OnAbout() {
        _manager.GotoState("5", false);
    }

    void OnReturn() {
        _manager.GotoState("3", false);
    }
}
