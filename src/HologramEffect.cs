/*
 * Animates a material as a flickering hologram: each frame it sets the alpha of _Color from a
 * triangle wave and drifts the _MainTex offset along two slow sine curves.
 */
using UnityEngine;

public class HologramEffect : MonoBehaviour {
    float _offsetX;
    float _offsetY;

    bool _isLightOn;

    float _baseLight;

    string waveFunction;

    float _base;
    float amplitude;
    float phase;
    float frequency;

    float _ranTimer;

    public Material material;

	void Start () {
        if (material == null) {
            enabled = false;
            return;
        }

        _isLightOn = true;

        // A random start time keeps separate holograms from flickering in step.
        _ranTimer = Random.Range(0, 1000);

        waveFunction = "triangle";

        _base = 0;
        amplitude = 0.4f;
        phase = 0;
        frequency = 1f;
	}
	
	void Update () {
        // light
        Color diffuse = material.GetColor("_Color");
        if (_isLightOn) {
            // The light is always on, so _baseLight climbs by 1 per second and stays at 2 after
            // two seconds.
            _baseLight = Mathf.Clamp(_baseLight + Time.deltaTime, 0, 2);
        }
        else {
            _baseLight = Mathf.Clamp(_baseLight - Time.deltaTime, 0, 2);
        }

        float light = EaseManager.Evaluate(waveFunction, null, _ranTimer, Time.deltaTime * frequency, amplitude, FRBOSpline.total);
        // Once _baseLight is 2, this is 0.75 + 1.15 × light.
        diffuse.a = (_baseLight / 2f) * light + (0.75f + 0.15f * light);
        material.SetColor("_Color", diffuse);
        _ranTimer += Time.deltaTime;

        // uv
        Vector2 offset = material.GetTextureOffset("_MainTex");

        _offsetX += 0.5f * Time.deltaTime;
        offset.x += Mathf.Sin(_offsetX) * 0.07f * Time.deltaTime;

        _offsetY += 0.7f * Time.deltaTime;
        offset.y += Mathf.Sin(_offsetY) * 0.07f * Time.deltaTime;

        material.SetTextureOffset("_MainTex", offset);
	}
}
