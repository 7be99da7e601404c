/*
 * Keeps an on or off flag for two spark emitters; switching on clears the one-shot flag, and Awake
 * starts it off.
 */
using UnityEngine;

public class Sparks : MonoBehaviour
{
    private ParticleEmitter _emitter;
    private bool _isOn;
    private bool _oneShot;
    public AudioClip sound;
    public ParticleEmitter emitter1;
    public ParticleEmitter emitter2;


    void Awake()
    {
        Off();
    }

    public void On()
    {
        if (!_isOn)
        {
            _isOn = true;
            _oneShot = false;
        }
    }

    public void Off()
    {
        if (_isOn)
        {
            _isOn = false;
        }
    }
}
