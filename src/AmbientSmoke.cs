/*
 * Plays a one-off smoke puff. Reset runs from Awake and can be called again: it enables the
 * particle renderers on this object and its active children, zeroes the scaler (the parent when
 * none is set), grows the parent and fades in the tint. After 1.6 seconds it disables the
 * renderers and deactivates the parent. The growth is two 0.8-second scale tweens, with the second
 * delayed to start as the first ends.
 */
using UnityEngine;

public class AmbientSmoke : MonoBehaviour
{
    public Transform scaler;

    // Use this for initialization
    void Awake()
    {
        Reset();
    }

    public void Reset()
    {
        ParticleRenderer[] emitters = GetComponentsInChildren<ParticleRenderer>();

        for (int i = 0; i < emitters.Length; i++)
            emitters[i].enabled = true;

        if (scaler == null) scaler = transform.parent;
        scaler.localScale = Vector3.zero;

        LeanTween.scale(transform.parent.gameObject, new Vector3(1f, 1f, 1.25f), 0.8f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.scale(transform.parent.gameObject, Vector3.one * 2f, 0.8f).setEase(LeanTweenType.easeInCubic).setDelay(0.8f);

        LeanTween.value(transform.parent.gameObject, 0, 255, 0.8f).setOnUpdate((float val) => {

            for (int i = 0; i < emitters.Length; i++)
				emitters[i].particleRenderer.material.SetColor("_TintColor", new Color(1, 1, 1, val / 255f));

        }).setEase(LeanTweenType.easeInCubic);
        LeanTween.delayedCall(1.6f, () =>
        {
            for (int i = 0; i < emitters.Length; i++)
                emitters[i].enabled = false;

            transform.parent.gameObject.SetActive(false);
        });
    }
}
