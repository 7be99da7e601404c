/*
 * Menu button behaviour that keeps the label text and layout refreshed and switches clickability
 * by turning its collider on or off. Hover and click calls only set the _isOver and _isClicking
 * flags.
 */
using UnityEngine;
using System.Collections;

public class WindowButton : MonoBehaviour {
    public Transform triangle;
    public Transform clickGlow;

    // Options show ON or OFF here.
    public bool hasIcon;
    public SpriteText icon;

    bool _isClicking;
    bool _isOver;

    void Awake() {
        // GetComponentInChildren checks this object first, so on a button built by BuildButton
        // this is its label, not the ON/OFF icon; SetText later picks the same one.
        SpriteText text = (SpriteText)GetComponentInChildren(typeof(SpriteText));
        if (text != null)
            SetText(text.Text);
    }

    void Start() {
        SpriteText text = (SpriteText) GetComponent("SpriteText");
        if (text == null) {
            // Only a label on a child gets its layout marked dirty at start.
            text = (SpriteText)GetComponentInChildren(typeof(SpriteText));
            if (text != null)
                text.layout.dirty = true;
        }
    }

    void OnEnable() {
        TryGetButton();
    }

    void TryGetButton() {
        UIDunderButton button = (UIDunderButton) GetComponent(typeof (UIDunderButton));
        if (button == null) {
            button = (UIDunderButton) GetComponentInChildren(typeof (UIDunderButton));
            if (button != null)
                button.SetLayout();
        }
    }

    public void Setup(MonoBehaviour script, string method) {
        gameObject.AddComponent<BeanUIButtonHandler>().Init(method, script);
    }

    public void SetText(string txt) {
        SpriteText text = (SpriteText)GetComponentInChildren(typeof(SpriteText));
        text.Text = txt;
    }

    public void OnClick() {
        StartCoroutine("ClickAnimation");
    }

    // A click lasts a fifth of a second.
    IEnumerator ClickAnimation() {
        _isClicking = true;
        yield return new WaitForSeconds(0.2f);
        _isClicking = false;
    }

    public void OnOver() {
        _isOver = true;
    }

    public void OnOut() {
        _isOver = false;
    }

    public void Enable() {
        // Needs a Collider on this object; BuildButton adds a BoxCollider.
        GetComponent<Collider>().enabled = true;
    }

    public void Disable() {
        GetComponent<Collider>().enabled = false;
    }
}
