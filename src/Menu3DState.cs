using UnityEngine;
using System.Collections;

public partial class Menu3DState : MonoBehaviour {
    public GameObject line;

    public class OrgObjectValue {
        public Transform obj;
    }
    protected ArrayList _orgObjs;

    protected Menu3D _manager;

    protected bool _hidden;

    /// <summary>
    /// _orgObjs exists before Init runs, so subclasses can use it during setup.
    /// </summary>
    void Start() {
        _orgObjs = new ArrayList();
        Init();
    }

    protected virtual void Init() {
    }

    public void SetManager(Menu3D manager) {
        _manager = manager;
    }

    public virtual void Disabled() {
    }
    public virtual void Enabled() {
    }

    public virtual void Show() {
        _hidden = false;
    }
    public virtual void Hide() {
        _hidden = true;
    }

    /// <summary>
    /// value is the tween progress, from 0.01 up to 1. Subclasses treat 1 or more as arrived.
    /// </summary>
    public virtual void SetPathPercent(float value, bool returning) {
    }

    /// <summary>
    /// The handler later calls method by name on this state, or on the given script in the
    /// overloads below.
    /// </summary>
    public void SetupButton(Transform btn, string method) {
        btn.gameObject.AddComponent<UIDunderButton>()
                .SetInfo(CameraProjectionLibrary.Instance.MainCamera.camera, null);

        UpdateScreenPosition(btn);
        
        btn.gameObject.AddComponent<BeanUIButtonHandler>().Init(method, this);
    }

    public void SetupButton(UIButton btn, string method) {
        btn.useScreenBounds = true;
        btn.retainScreenPosition = true;
        UpdateScreenPosition(btn);

        btn.gameObject.AddComponent<BeanUIButtonHandler>().Init(method, this);
    }

    public void SetupButton(Transform btn, MonoBehaviour script, string method) {
        btn.gameObject.AddComponent<UIDunderButton>()
                        .SetInfo(CameraProjectionLibrary.Instance.MainCamera.camera, null);

        UpdateScreenPosition(btn);

        btn.gameObject.AddComponent<BeanUIButtonHandler>().Init(method, script);
    }

    public void SetupButton(UIButton btn, MonoBehaviour script, string method) {
        btn.useScreenBounds = true;
        btn.retainScreenPosition = true;
        UpdateScreenPosition(btn);

        btn.gameObject.AddComponent<BeanUIButtonHandler>().Init(method, script);
    }

    public void UpdateScreenPosition(Transform btn) {
        UIDunderButton button = btn.gameObject.GetComponent<UIDunderButton>();
        // Converts local units to pixels centred on the screen. For example, x 1 at 32 px per unit
        // on a 960-wide screen gives ceil(32 + 480 - 0.5) = 512.
        button.px = (int)Mathf.Ceil(btn.localPosition.x * Globals.HackPixelsPerUnit + Globals.Width * 0.5f - 0.5f);
        button.py = (int)Mathf.Ceil(btn.localPosition.y * Globals.HackPixelsPerUnit + Globals.Height * 0.5f - 0.5f);
    }

    public void UpdateScreenPosition(UIButton btn) {
        btn.screenPosition = new Vector2(
            (int)Mathf.Ceil((btn.transform.localPosition.x * Globals.HackPixelsPerUnit)+ Globals.Width * 0.5f - 0.5f),
            (int)Mathf.Ceil((btn.transform.localPosition.y * Globals.HackPixelsPerUnit) + Globals.Height * 0.5f - 0.5f)
        );
    }

    public void UpdateScreenPosition(SpriteText btn) {
        btn.screenPosition = new Vector2(
            (int)Mathf.Ceil((btn.transform.localPosition.x * Globals.HackPixelsPerUnit) + Globals.Width * 0.5f - 0.5f),
            (int)Mathf.Ceil((btn.transform.localPosition.y * Globals.HackPixelsPerUnit) + Globals.Height * 0.5f - 0.5f)
        );
    }

    /// <summary>
    /// Forces the button back to IDLE so it does not stay highlighted.
    /// </summary>
    public void ResetButton(UIButton button) {
        button.SetControlState(UIButton.CONTROL_STATE.IDLE);
    }
}
