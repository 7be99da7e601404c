using UnityEngine;
using System.Collections;

public partial class About3D : Menu3DState {
    public Window3D window;

    public Transform windowLine;
    public Transform windowButton;

    float _windowHeight;
    ArrayList _buttons;

    bool _isEnabled;

    WindowButton btnReturn;

    public TextAsset creditText;

    public IOSDragger dragger;

    public Popup popup;

    protected override void Init() {
        _windowHeight = 10.0f;

        _buttons = new ArrayList();        

        BuildTextAsset();
        AddLine();
        BuildSGN();

        AddLine();
        float buttonHeight = BuildButton("btnReturn", "RETURN", OnReturn);
#if !UNITY_IPHONE
        btnReturn.transform.localPosition = new Vector3(-9.4f, (-_windowHeight - 5.0f) + buttonHeight * 0.5f, 0);
#endif
        SetupLine(windowLine);
        SetupLine(windowButton);

        _windowHeight += 1.0f;

        dragger.SetBounds(window.transform.localPosition.y, window.transform.localPosition.y + _windowHeight - 1.0f);
    }

    public void OnSGNFacebook() {
#if !UNITY_WINRT || UNITY_EDITOR
        Application.OpenURL("https://facebook.com/ExampleStudio");
#endif
    }

    public void OnSGNTwitter() {
#if !UNITY_WINRT || UNITY_EDITOR
        Application.OpenURL("https://twitter.com/ExampleStudio");
#endif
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

        if (dragger != null)
            dragger.IsInBounds = value >= 1f;
    }

    void AddLine() {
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
        base.Enabled();
        window.SetSize(_windowHeight + 1.0f);
        window.transform.localPosition = new Vector3(0, 0, transform.localPosition.z);

        PersistentDataManager.MarkButtonPress(PersistentDataManager.ButtonPressEnum.ABOUT);
    }

    public override void Show() {
    }

    // A text line per line of creditText, each 0.5 below the last.
    void BuildTextAsset() {
        string[] lines = creditText.text.Split('\n');
        for (int i = 0; i < lines.Length; ++i) {
            GameObject line = new GameObject("credit" + (i + 1));
            line.transform.parent = transform;
            line.transform.localPosition = new Vector3(0, -_windowHeight, 0);
            line.AddComponent<SpriteText>().Text = lines[i].TrimEnd('\r');
            _windowHeight += 0.5f;
        }
    }

    // The Facebook and Twitter buttons side by side on one row.
    void BuildSGN() {
        float height = BuildButton("btnFacebook", "FACEBOOK", OnSGNFacebook);
        BuildButton("btnTwitter", "TWITTER", OnSGNTwitter);
        _windowHeight += height / 2;
        transform.FindChild("btnFacebook").localPosition = new Vector3(-3.45f, -_windowHeight, 0);
        transform.FindChild("btnTwitter").localPosition = new Vector3(3.45f, -_windowHeight, 0);
        _windowHeight += height / 2;
    }

    void OnReturn() {
        _manager.GotoState("3", false);
    }
}
