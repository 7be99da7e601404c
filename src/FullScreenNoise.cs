/*
 * Drives a full-screen noise overlay through a material. Activate fades _alpha up to 0.5 over 0.1
 * seconds and does nothing while the overlay is already on. The overload with a positive time also
 * plays a sound, fades that sound out from halfway through, and sets a countdown; when it ends,
 * Update zeroes the power and clears the on flag. Each frame, Update scrolls the noise offset by
 * the power while alpha is above zero. The texture offset changes only when the 30-per-second
 * frame index moves on.
 */
using UnityEngine;

public class FullScreenNoise : MonoBehaviour
{
    private float _alpha;

    private float _alphaOffset;

    private float _fadeTimer;
    private bool _init;

    private bool _isOn;
    private int _oldFrame;


    private float _power;

    private float _speed;
    private float _time;
    private static FullScreenNoise _instance = null;

    public AudioClip sound;
    public Material material;

    public void Activate()
    {
        if (_isOn) return;
        _isOn = true;
        _alpha = 0;
        _alphaOffset = 0;
        _oldFrame = -1;
        LeanTween.cancel(gameObject);
        LeanTween.value(gameObject, 0, 0.5f, 0.1f).setOnUpdate((float val) =>
        {
            _alpha = val;
        }).setEase(LeanTweenType.easeInCubic);
        _init = false;
    }

    public void Activate(float power, float time, float volume)
    {
        Activate();
        _power = power;
        _time = time;
        _fadeTimer = _time;
        if (time > 0)
        {
            var ac = UI.SoundManager.Play(sound, "sfx", 0);
            // Playback starts 0.7 seconds into the clip.
            ac.time = 0.7f;
            LeanTween.delayedCall(gameObject, _time * 0.5f, () =>
            {
                LeanTween.value(gameObject, 1.0f, 0.0f, _time * 0.2f).setOnUpdate((float val) =>
                {
                    ac.volume = val * volume;
                });
            });
        }
    }


    private void Update()
    {
        if (_time > 0)
        {
            if (_fadeTimer <= 0)
            {
                _power = 0;
                _isOn = false;
            }
            else
            {
                _fadeTimer -= Time.deltaTime;
            }
        }


        if (_alpha > 0)
        {
            material.color = new Color(1, 1, 1, 10);
            _alphaOffset += 20 * Time.deltaTime * (_power * 0.5f);
        }

        // The shader alpha is a × (2a - a²): at the full 0.5 that gives 0.5 × 0.75 = 0.375.
        material.SetFloat("_Alpha", _alpha * (-_alpha * _alpha + _alpha * 2));
        material.SetVector("_Offset", new Vector4(_alphaOffset, _power * 0.5f, 0, 0));


        //Only update if frame changed
        //Used for performance increase
        var frame = (int) (Time.time * 30f);
        if (frame != _oldFrame)
        {
            _oldFrame = frame;
            SetFrame(frame);
        }
    }

    private void SetFrame(int frame)
    {
        //Changes the texture offset
        material.SetTextureOffset("_MainTex", new Vector2(Time.deltaTime * frame * _speed, frame * 0.1f));
    }
}
