/*
 * Stretches a window frame to a height: the middle piece's z scale becomes the size, the bottom
 * moves to -size and the bottom line to twice that, so 17.25 puts the bottom line at -34.5.
 */
using UnityEngine;

public class Window3D : MonoBehaviour {
    public Transform fakeGlow;
    public Transform middle;
    public Transform bottom;
    public Transform bottomLine;

    public void SetSize(float size) {
        if (middle.localScale.z == size)
            return;

        middle.localScale = new Vector3(middle.localScale.x, middle.localScale.y, size);
        bottom.localPosition = new Vector3(bottom.localPosition.x, bottom.localPosition.y, -size);
        bottomLine.localPosition = new Vector3(bottomLine.localPosition.x, bottomLine.localPosition.y, -size * 2);
    }

    public void SetHeader(string txt) {
    }
}
