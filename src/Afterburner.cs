/*
 * Drives an engine flame made of two legacy particle emitters and one shared material. Awake
 * stores each emitter's starting minimum size as its base and zeroes size, speed and fade, and
 * StartUp begins emitting after a one-second coroutine. TurnOn, TurnOff and Boost cancel the
 * tweens on both emitters' objects and start LeanTween value tweens on the start emitter's object.
 * Those tweens feed normalized values through the Set methods, which scale the stored base sizes,
 * set the start emitter's speed and push fade values to the material. _isOn keeps TurnOn and
 * TurnOff from restarting while already in that state; Boost does not check it.
 */
using System.Collections;
using UnityEngine;

public class Afterburner : MonoBehaviour
{
    public void StartUp()
    {
        StartCoroutine(DelayedEmit());
    }


    private float _endSize;

    private float _fadeValue;

    private float _orgEndSize;

    private float _orgStartSize;

    private float _orgStartSpeed;

    private float _speedFadeValue;

    public AudioClip boostSound;

    public ParticleEmitter endEmitter;

    private bool _isOn;

    public Material material;

    public ParticleEmitter startEmitter;


    // Use this for initialization
    private void Awake()
    {
        startEmitter.emit = false;
        endEmitter.emit = false;
        // The later size setters multiply these captured values, so they have to be read before
        // SetStartSize and SetEndSize overwrite minSize below.
        _orgStartSize = startEmitter.minSize;
        _orgEndSize = endEmitter.minSize;

        SetStartSize(0);
        SetEndSize(0);
        SetStartSpeed(0);

        SetFade(0);
    }


    private IEnumerator DelayedEmit()
    {
        yield return new WaitForSeconds(1);
        startEmitter.emit = true;
        endEmitter.emit = true;
    }


    public void TurnOff()
    {
        if (!_isOn) return;
        _isOn = false;
        // Each tween below is attached to the start emitter's object, so cancelling that object
        // also stops a TurnOn or Boost that is still running.
        LeanTween.cancel(startEmitter.gameObject);
        LeanTween.cancel(endEmitter.gameObject);

        LeanTween.value(startEmitter.gameObject, 16f, 0f, 2f).setOnUpdate((float val) =>
        {
            SetStartSpeed(val);
        }).setEase(LeanTweenType.easeOutCubic);

        LeanTween.value(startEmitter.gameObject, 0.3f, 0f, 0.4f).setOnUpdate((float val) =>
        {
            SetStartSize(val);
            SetEndSize(val);
        }).setEase(LeanTweenType.easeOutCubic);
        LeanTween.value(startEmitter.gameObject, 1f, 0f, 0.2f).setOnUpdate((float val) => { SetFade(val); });
    }


    public void SetFade(float fade)
    {
        _fadeValue = fade;
        material.SetFloat("_FadeValue", _fadeValue);
        // Alpha follows 2f - f², which rises fastest near 0 and levels off at 1: a fade of 0.5
        // gives 1 - 0.25 = 0.75.
        material.SetFloat("_Alpha", -_fadeValue * _fadeValue + _fadeValue * 2);
    }

    public void SetStartSize(float size)
    {
        startEmitter.minSize = _orgStartSize * size;
    }

    public void SetEndSize(float size)
    {
        endEmitter.minSize = _orgEndSize * size;
    }

    public void SetStartSpeed(float speed)
    {
        // The speed also sets particle lifetime. At the full 16 used by TurnOn, the forward
        // velocity is 2.02 + 16 × 0.35 = 7.62.
        startEmitter.maxEnergy = speed;
        startEmitter.localVelocity = new Vector3(0, 0, 2.02f + speed * 0.35f);
    }

    public void SetSpeedFadeValue(float value)
    {
        _speedFadeValue = value;
        material.SetFloat("_SpeedFadeValue", _speedFadeValue);
    }

    public void TurnOn()
    {
        if (_isOn) return;
        _isOn = true;
        LeanTween.cancel(startEmitter.gameObject);
        LeanTween.cancel(endEmitter.gameObject);
        LeanTween.value(startEmitter.gameObject, 0f, 16f, 2f).setOnUpdate((float val) => { SetStartSpeed(val); });
        LeanTween.value(startEmitter.gameObject, 0f, 0.3f, 0.4f).setOnUpdate((float val) =>
        {
            SetStartSize(val);
            SetEndSize(val);
        }).setEase(LeanTweenType.easeOutBack);
        LeanTween.value(startEmitter.gameObject, 0f, 1f, 0.2f).setOnUpdate((float val) => { SetFade(val); });
    }

    public void Boost()
    {
        LeanTween.cancel(startEmitter.gameObject);
        LeanTween.cancel(endEmitter.gameObject);

        SetFade(1);
        // The flame shows at full fade at once. The speed-fade parameter jumps to 1, and the last
        // tween runs it back down to 0 over 1.2 seconds.
        SetSpeedFadeValue(1);

        LeanTween.value(startEmitter.gameObject, 0f, 12f, 1f).setOnUpdate((float val) => { SetStartSpeed(val); })
            .setEase(LeanTweenType.easeOutBack);
        LeanTween.value(startEmitter.gameObject, 0f, 0.5f, 0.4f).setOnUpdate((float val) =>
        {
            SetStartSize(val);
            SetEndSize(val);
        }).setEase(LeanTweenType.easeOutBack);
        LeanTween.value(startEmitter.gameObject, 1f, 0f, 1.2f).setOnUpdate((float val) => { SetSpeedFadeValue(val); });
    }
}
