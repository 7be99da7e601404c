// Stand-in for the EZ GUI plug-in: UIButton with control states and screen placement, SpriteText, PackedSprite, IUIObject and POINTER_INFO, and EZInput.Tap, the host's tap that reaches a control as EZ GUI's raycast would.
using UnityEngine;

public struct POINTER_INFO
{
    public enum INPUT_EVENT { NO_CHANGE, TAP }

    public INPUT_EVENT evt;
}

public interface IUIObject
{
    void OnInput(POINTER_INFO ptr);
    GameObject gameObject { get; }
}

public class UIButton : MonoBehaviour
{
    public enum CONTROL_STATE { IDLE, ACTIVE }

    public bool useScreenBounds;
    public bool retainScreenPosition;
    public bool IsSelectedByDefault;
    public GameObject group;
    public Vector2 screenPosition;
    public int px, py;
    public Camera renderCamera;

    public bool isEnabled {
        get { return enabled; }
    }

    protected void Start()
    {
        SetControlState(CONTROL_STATE.IDLE);
    }

    // The state only picks the button's look, which nothing draws here.
    public virtual void SetControlState(CONTROL_STATE s)
    {
    }

    public void SetInfo(Camera camera, Transform anchor)
    {
        renderCamera = camera;
    }

    // Lays the button out at its pixel position (px, py).
    public void SetLayout()
    {
        screenPosition = new Vector2(px, py);
    }
}

public class SpriteText : MonoBehaviour
{
    public struct TextLayout
    {
        public bool dirty;
    }

    public string text = "";
    public Vector2 screenPosition;
    public TextLayout layout;

    public string Text {
        get { return text; }
        set { SetText(value); }
    }

    public void SetText(string newText)
    {
        text = newText;
        layout.dirty = true;
    }
}

public class PackedSprite : MonoBehaviour
{
    public string SpriteName { get; private set; }

    public void SetSprite(string spriteName)
    {
        SpriteName = spriteName;
    }
}

public static class EZInput
{
    // Reaches an object active in hierarchy whose collider (if any) is enabled and whose UIButton (if any) is
    // enabled; every enabled IUIObject on it gets OnInput with a TAP.
    public static bool Tap(GameObject go)
    {
        if (go == null || !go.activeInHierarchy)
            return false;
        Collider c = go.GetComponent<Collider>();
        if (c != null && !c.enabled)
            return false;
        UIButton b = go.GetComponent<UIButton>();
        if (b != null && !b.isEnabled)
            return false;
        bool reached = false;
        foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>()) {
            IUIObject o = m as IUIObject;
            if (o != null && m.enabled) {
                // As in Unity, a script's exception is logged and the game goes on.
                try { o.OnInput(new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.TAP }); }
                catch (System.Exception e) { Debug.LogException(e is System.Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
                reached = true;
            }
        }
        return reached;
    }
}
