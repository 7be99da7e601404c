using UnityEngine;
using System.Collections;

public class Options3D : Menu3DState {
    public Window3D window;

    public Transform windowLine;
    public Transform windowButton;

    float _windowHeight;
    ArrayList _buttons;

    bool _isEnabled;

    WindowButton btnSound;
    WindowButton btnMusic;
    WindowButton btnVibration;
    WindowButton btnRestorePurchases;
    WindowButton btnReset;
    WindowButton btnReturn;

    public Popup popup;

    protected override void Init() {
        _windowHeight = 10.0f;

        _buttons = new ArrayList();

        AddLine();
        _windowHeight += BuildButton("btnSound", "SOUND", OnSound) / 2;
        btnSound.transform.localPosition = new Vector3(0, -_windowHeight, 0);
        SetSoundMute(StatsManager.Instance.GetStat(StatsManager.STATS_ID.MUTE_SOUND) == 1);
        
        AddLine();
        _windowHeight += BuildButton("btnMusic", "MUSIC", OnMusic) / 2;
        btnMusic.transform.localPosition = new Vector3(0, -_windowHeight, 0);
        SetMusicMute(StatsManager.Instance.GetStat(StatsManager.STATS_ID.MUTE_MUSIC) == 1);

#if (!UNITY_FLASH && !UNITY_WEBPLAYER)
#if UNITY_IPHONE || UNITY_ANDROID
        AddLine();
        _windowHeight += BuildButton("btnVibration", "VIBRATION", OnVibration) / 2;
        btnVibration.transform.localPosition = new Vector3(0, -_windowHeight, 0);
        SetVibration(StatsManager.Instance.GetStat(StatsManager.STATS_ID.VIBRATION) == 1);
#endif
#endif


        AddLine();
        _windowHeight += BuildButton("btnRestorePurchases", "RESTORE PURCHASES", OnRestorePurchases) / 2;
        btnRestorePurchases.transform.localPosition = new Vector3(0, -_windowHeight, 0);

        AddLine();
        _windowHeight += BuildButton("btnReset", "RESET SAVE DATA", OnReset) / 2;
        btnReset.transform.localPosition = new Vector3(0, -_windowHeight, 0);

        AddLine();


        AddLine();
        _windowHeight += BuildButton("btnReset", "RESET GAME", OnReset) / 2;
        btnReset.transform.localPosition = new Vector3(0, -_windowHeight, 0);

        AddLine();
        _windowHeight +=  BuildButton("btnReturn", "RETURN", OnReturn) / 2;
        btnReturn.transform.localPosition = new Vector3(0, -_windowHeight, 0);

        SetupLine(windowLine);
        SetupLine(windowButton);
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
    }

    void AddLine() {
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
        window.SetSize(_windowHeight + 0.25f);
        window.transform.localPosition = new Vector3(0, 0, transform.localPosition.z);
    }

    void OnSound() {
        bool mute = StatsManager.Instance.GetStat(StatsManager.STATS_ID.MUTE_SOUND) == 0;

        SetSoundMute(mute);
    }

    void SetSoundMute(bool mute) {
        StatsManager.Instance.StatIs(StatsManager.STATS_ID.MUTE_SOUND, mute ? 1 : 0);

        if (btnSound.hasIcon)
            btnSound.icon.SetText(mute ? "OFF" : "ON");
    }

    void OnMusic() {
        bool mute = StatsManager.Instance.GetStat(StatsManager.STATS_ID.MUTE_MUSIC) == 0;

        SetMusicMute(mute);
    }

    void SetMusicMute(bool mute) {
        StatsManager.Instance.StatIs(StatsManager.STATS_ID.MUTE_MUSIC, mute ? 1 : 0);

        if (btnMusic.hasIcon)
            btnMusic.icon.SetText(mute ? "OFF" : "ON");
    }

    void OnVibration() {
        bool allow = StatsManager.Instance.GetStat(StatsManager.STATS_ID.VIBRATION) == 0;

        SetVibration(allow);
    }

    void SetVibration(bool allow) {
        StatsManager.Instance.StatIs(StatsManager.STATS_ID.VIBRATION, allow ? 1 : 0);

        if (btnVibration.hasIcon)
            btnVibration.icon.SetText(allow ? "ON" : "OFF");
    }
    
    void OnRestorePurchases(){
#if UNITY_IPHONE || UNITY_ANDROID

        popup.RestoreDelegate = OnRestorePurchasesFinished;
        popup.Show("Restore", "Would you like to restore all of your sandbox type universe features?");
#endif
    }

    void OnRestorePurchasesFinished(){
        PersistentDataManager.Instance.Game = new GamePersistentData(PersistentDataManager.Instance.Game);
    }

    void OnReset() {
        popup.AlertButtonClicked = alertButtonClicked;
        popup.Show("RESET GAME", "Do you wish to reset your game data?", "YES", "NO");
    }

    void alertButtonClicked(string text) {
        if (text == "YES") {
            OnResetConfirm();
        } else {
            OnResetCancel();
        }
    }

    void OnResetCancel() {
    }

    void OnResetConfirm() {
		FlyingSandboxPersistentDataManager.Instance.Reset();
		_manager.GotoExternalState("0");

		// Restore defaults on some options
		StatsManager.Instance.StatIs(StatsManager.STATS_ID.VIBRATION, 0);
		StatsManager.Instance.StatIs(StatsManager.STATS_ID.SFX_VOLUME, 4);
		StatsManager.Instance.StatIs(StatsManager.STATS_ID.MUSIC_VOLUME, 4);
    }

    void OnReturn() {
        if (PersistentDataManager.Instance.Game.State == PersistentDataManager.StateEnum.PAUSE) {
            PersistentDataManager.Instance.Game.State = PersistentDataManager.StateEnum.WIPE_FLIGHT_DATA;
            _manager.LeaveState(false);
        }
        else
            _manager.GotoState("3", false);
    }
}
