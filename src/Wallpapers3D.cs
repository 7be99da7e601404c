using UnityEngine;
using System.Collections;
using System.IO;

public partial class Wallpapers3D : Menu3DState {
    public Window3D window;

    public Transform windowLine;
    public Transform windowButton;

    float _windowHeight;
    ArrayList _buttons;

    bool _isEnabled;

    WindowButton btnReturn;

    public Texture2D[] wallpaperTextures;

    public Popup waitPopup;

    protected override void Init() {
        _windowHeight = 10.0f;

        _buttons = new ArrayList();

        PersistentDataManager.Instance.Game.CurrentWallpaper = Mathf.Clamp(
            PersistentDataManager.Instance.Game.CurrentWallpaper, 0, wallpaperTextures.Length - 1);

        int counter = 0;
        foreach (Texture2D wallpaperTexture in wallpaperTextures) {
            if (counter % 2 == 0)
                AddLine();

            string text = wallpaperTexture.name.ToUpper();
            
            _windowHeight += BuildButton("wallpaper" + (counter + 1), text, OnButtonChanged) / 2;
            
            Transform newButton = transform.FindChild("wallpaper" + (counter + 1));
            newButton.GetComponent<BeanUIButtonHandler>().ExtraInt = counter;
            if (counter % 2 == 0)
                newButton.localPosition = new Vector3(-3.45f, -_windowHeight, 0);
            else {
                newButton.localPosition = new Vector3(3.45f, -_windowHeight + 2.06306f, 0);
                newButton.GetComponent<WindowButton>().SetText(text + "\r[FF7200]DESTROYER II");
            }

            ++counter;
        }

        _windowHeight += 0.75f;

        if (Application.platform == RuntimePlatform.IPhonePlayer) {
#if UNITY_IPHONE
            _windowHeight += addButton("btnAds", (UnityEngine.Resources.Load("IOS_Loading/ADS") as Texture2D), OnAdsButtonChanged) / 2;

            Transform newButton = transform.FindChild("btnAds");
            newButton.localScale = new Vector3(CameraProjectionLibrary.Instance.BaseScaleToFit, 
                                                CameraProjectionLibrary.Instance.BaseScaleToFit, 
                                                CameraProjectionLibrary.Instance.BaseScaleToFit);
            ResetButton(newButton.GetComponent<UIButton>());
            newButton.localPosition = new Vector3(0, 0f, 0);

            _windowHeight += 0.5f;
#endif
        }

        AddLine();
        _windowHeight += BuildButton("btnReturn", "RETURN", OnReturn) / 2;
        btnReturn.transform.localPosition = new Vector3(0, -_windowHeight, 0);

        SetupLine(windowLine);
        SetupLine(windowButton);

        _windowHeight += 1.0f;
    }

    public override void SetPathPercent(float value, bool returning) {
        waitPopup.Clear();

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

    /// <summary>
    /// A wallpaper button shows that wallpaper and asks in the SAVE popup (YES/NO) whether to save it;
    /// the popup's buttons come back here through OnClick while it shows.
    /// </summary>
    void OnButtonChanged(IUIObject obj) {
        if (!waitPopup.IsActive) {
            ((ConfirmPopup) waitPopup).OnClick = OnButtonChanged;
            ShowWallpaper(((BeanUIButtonHandler)obj).ExtraInt);
            ShowConfirm();
        }
        else {
            ConfirmPopup confirm = (ConfirmPopup) waitPopup;

            switch (confirm.Phase) {
                case ConfirmPopup.ConfirmPhase.MENU:
                    confirm.OnClick((BeanUIButtonHandler) obj);
                    break;
                case ConfirmPopup.ConfirmPhase.SAVE:
                    if (((BeanUIButtonHandler)obj).Text == "OK") {
                        ShowConfirm();
                    }
                    break;
                case ConfirmPopup.ConfirmPhase.CONFIRM:
                    OnSaveAlertButton(((BeanUIButtonHandler) obj).Text);
                    break;
            }
        }
    }

    /// <summary>
    /// The WallpaperFlatN objects are children of this state, so they are found while hidden.
    /// </summary>
    public void ShowWallpaper(int num) {
        PersistentDataManager.Instance.Game.CurrentWallpaper = num;
        for (int i = 0; i < wallpaperTextures.Length; ++i) {
            GameObject wallpaperFlat = transform.FindChild("WallpaperFlat" + (i + 1)).gameObject;
            wallpaperFlat.SetActive(false);
            wallpaperFlat.GetComponent<SpriteRenderer>().material.SetTexture("_MainTex", null);
        }

        GameObject wp = transform.FindChild("WallpaperFlat" + (num + 1)).gameObject;
        wp.GetComponent<SpriteRenderer>().material.SetTexture("_MainTex", wallpaperTextures[num]);
        wp.SetActive(true);
    }

    private bool _isSaving;
    private int _savingNumber;

    void OnSaveAlertButton(string pButtonText) {
        if (pButtonText == "YES") {
            _isSaving = true;

            StartCoroutine("GenerateFile");
        } else {
            ShowWallpaper(_savingNumber);
        }
    }

    /// <summary>
    /// Writes the shown wallpaper's texture as a PNG file in the persistent data folder and ends the
    /// saving. That wallpaper becomes the saved one that NO shows again.
    /// </summary>
    IEnumerator GenerateFile() {
        waitPopup.IsCooking = true;
        yield return null;

        int num = PersistentDataManager.Instance.Game.CurrentWallpaper;
        string path = Path.Combine(Application.persistentDataPath, wallpaperTextures[num].name + ".png");
        File.WriteAllBytes(path, wallpaperTextures[num].EncodeToPNG());
        Debug.Log("Wallpaper saved to " + path);

        _savingNumber = num;
        _isSaving = false;
        waitPopup.IsCooking = false;
    }

    void ShowConfirm() {
        ConfirmPopup confirmPopup = (ConfirmPopup) waitPopup;
        confirmPopup.Phase = ConfirmPopup.ConfirmPhase.CONFIRM;
        confirmPopup.AlertButtonClicked = OnSaveAlertButton;
        confirmPopup.Show("SAVE", "Do you wish to save the wallpaper" + (Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer ? " to your desktop" : "") + "?", "YES", "NO");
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
        window.SetSize(_windowHeight + 0.25f);
        window.transform.localPosition = new Vector3(0, 0, transform.localPosition.z);
    }

    public override void Show() {
        base.Show();

        ShowWallpaper(PersistentDataManager.Instance.Game.CurrentWallpaper);
    }

    void OnReturn() {
        if (Application.platform == RuntimePlatform.Android && waitPopup.IsActive)
            return;
        if (Application.platform.ToString().EndsWith("WebPlayer") && waitPopup.IsCooking)
            return;

        if (PersistentDataManager.Instance.Game.State == PersistentDataManager.StateEnum.MAIN_MENU) {
            _manager.LeaveState(false);
            return;
        }

        _manager.GotoState("7", false);
    }
}
