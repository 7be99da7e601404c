/*
 * Animates a dash meter by tweening the material's _Scale from the current fill to a new one. Each
 * Tween call cancels the running tween and starts from wherever it stopped.
 */
using UnityEngine;

public class DashMeter : MonoBehaviour
{
    private float _dashFill;
    private float _dashUVsize;

    public Material material;


    public void Tween(float fill, float time)
    {
        LeanTween.cancel(gameObject);
        LeanTween.value(gameObject, _dashFill, fill, time).setOnUpdate((float val) =>
        {
            SetDashFill(val);
        }).setEase(LeanTweenType.easeOutCubic);
    }

    private void SetDashFill(float fill)
    {
        _dashFill = fill;
        material.SetFloat("_Scale", _dashFill);
    }
}
