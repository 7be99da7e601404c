/*
 * Base for the menu screens that Menu3D drives: the manager binds itself with SetManager and then
 * calls Show, Hide, Enabled, Disabled and SetPathPercent as moves start and end, and here these
 * only set the hidden flag or do nothing. Start makes the list of original objects and then calls
 * Init, where subclasses lay out their windows. BuildButton creates labelled window buttons and
 * wires each to a subclass handler by method name, and the UpdateScreenPosition overloads turn
 * local positions into pixel coordinates.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;

public partial class Menu3DState : MonoBehaviour {
    public GameObject line;

    public class OrgObjectValue {
        public Transform obj;
    }
    protected ArrayList _orgObjs;

    protected Menu3D _manager;

    protected bool _hidden;

    void Start() {
        // The list must exist before Init, since subclass layouts call SetupLine from there.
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

    public virtual void SetPathPercent(float value, bool returning) {
    }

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
        // Pixels per unit scale the local position around the screen centre and Mathf.Ceil rounds
        // up: with x at 0 and a width of 1024, ceil(511.5) gives 512.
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
    /// Builds a window button named id, with text, as a child of this state; a tap on it calls the
    /// handler. It goes into the subclass's field named id (where there is one) and its _buttons
    /// list. Returns the button's height.
    /// </summary>
    public float BuildButton(string id, string text, System.Action handler) {
        // The handler's target is cast to MonoBehaviour and its method is later called by name, so
        // it must be an instance method of a MonoBehaviour.
        return BuildButton(id, text, (MonoBehaviour) handler.Target, handler.Method.Name);
    }

    public float BuildButton(string id, string text, System.Action<IUIObject> handler) {
        return BuildButton(id, text, (MonoBehaviour) handler.Target, handler.Method.Name);
    }

    float BuildButton(string id, string text, MonoBehaviour script, string method) {
        // A state that lays out again (Stats3D on every visit) keeps its button of that id and text.
        foreach (Transform built in transform) {
            // A child named id without a BeanUIButtonHandler makes this throw. A reused button is
            // not added to _buttons or to a field again.
            if (built.name == id && built.GetComponent<BeanUIButtonHandler>().Text == text) {
                built.GetComponent<WindowButton>().SetText(text);
                return ButtonHeight;
            }
        }

        GameObject go = new GameObject(id);
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        // The collider is 16 units wide and as tall as the returned height of 2.
        go.AddComponent<BoxCollider>().size = new Vector3(16, ButtonHeight, 1);
        go.AddComponent<SpriteText>().Text = text;

        GameObject icon = new GameObject("icon");
        icon.transform.parent = go.transform;
        // The icon label sits 6 units to the right of the button's text.
        icon.transform.localPosition = new Vector3(6, 0, 0);

        WindowButton button = go.AddComponent<WindowButton>();
        button.icon = icon.AddComponent<SpriteText>();
        button.hasIcon = true;

        BeanUIButtonHandler handler = go.AddComponent<BeanUIButtonHandler>();
        handler.Init(method, script);
        handler.Text = text;

        // The subclass must declare an ArrayList field named _buttons and set it before this runs,
        // or adding the button fails.
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        // The field is looked up on the runtime subclass by the button's id, public or not; a
        // field of another type is left alone.
        FieldInfo field = GetType().GetField(id, flags);
        if (field != null && field.FieldType == typeof(WindowButton))
            field.SetValue(this, button);
        ((ArrayList) GetType().GetField("_buttons", flags).GetValue(this)).Add(button);

        return ButtonHeight;
    }

    const float ButtonHeight = 2.0f;

    /// <summary>
    /// Keeps the template that the window's lines are copied from among the state's original
    /// objects.
    /// </summary>
    public void SetupLine(Transform template) {
        // The same template is kept only once, compared by reference.
        foreach (OrgObjectValue kept in _orgObjs)
            if (kept.obj == template)
                return;
        OrgObjectValue org = new OrgObjectValue();
        org.obj = template;
        _orgObjs.Add(org);
    }

    public void ResetButton(UIButton button) {
        button.SetControlState(UIButton.CONTROL_STATE.IDLE);
    }
}
