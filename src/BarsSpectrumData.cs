/*
 * Shows the audio spectrum as two columns of bars, one per stereo channel. Start clones the bar
 * template numSamples times per side under this object's parent, stacked downward 0.5 units apart
 * and 0.2 units either side of centre. Each Update reads both channels' spectrum from the
 * AudioSource on the Audio object. It then uses iTween to move each bar's height toward its band's
 * value and to tint the bar from green toward red by loudness.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class BarsSpectrumData : MonoBehaviour
{
    public GameObject abar;
    public AudioListener Audio;

    public int numSamples;
    private float[] numberleft;
    private float[] numberright;

    private float spacing;
    private GameObject[] thebarsleft;
    private GameObject[] thebarsright;
    private float width;


    // Use this for initialization
    private void Start()
    {
        thebarsleft = new GameObject[numSamples];
        thebarsright = new GameObject[numSamples];
        spacing = 0.5f;
        float size = 1;
        for (var i = 0; i < numSamples; i++)
        {
            var position = new Vector3(0, 0, 0);

            thebarsleft[i] = (GameObject) GameObject.Instantiate(abar, position, Quaternion.identity);
            thebarsright[i] = (GameObject) GameObject.Instantiate(abar, position, Quaternion.identity);

            thebarsleft[i].transform.parent = transform.parent;
            thebarsright[i].transform.parent = transform.parent;

            thebarsleft[i].transform.localPosition = new Vector3(-0.2f, -i * spacing, 0);
            thebarsright[i].transform.localPosition = new Vector3(0.2f, -i * spacing, 0);

            thebarsleft[i].transform.localScale = new Vector3(size, 1f, size);
            thebarsright[i].transform.localScale = new Vector3(size, 1, size);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // GetSpectrumData needs a power of two between 64 and 8192 as its sample count, so
        // numSamples must be one of those values.
        numberleft = Audio.GetComponent<AudioSource>().GetSpectrumData(numSamples, 0, FFTWindow.Hamming);
        numberright = Audio.GetComponent<AudioSource>().GetSpectrumData(numSamples, 1, FFTWindow.Hamming);
        iTween.Init(gameObject);
        var maxScale = 3f;
        for (var i = 0; i < numSamples; i++)
        {
            var up = Random.Range(0.2f, 0.6f);
            var down = up - 0.2f;
            var oldleft = thebarsleft[i].transform.localScale.y;
            var oldright = thebarsright[i].transform.localScale.y;

            // The height moves at most 0.12 per frame toward three times the band's value. A bar
            // at 0.1 with a band value of 0.2 heads for 0.6 but only reaches 0.22 this frame.
            iTween.ScaleUpdate(thebarsleft[i], new Vector3(1, Mathf.MoveTowards(oldleft, numberleft[i] * maxScale, 0.12f), 1),
                0.1f);
            // Right bars keep X and Z at 1, as the left ones do.
            iTween.ScaleUpdate(thebarsright[i], new Vector3(1, Mathf.MoveTowards(oldright, numberright[i] * maxScale, 0.12f), 1),
                0.1f);

            var ot_colores_r_l = Mathf.Max(oldright, oldleft);

            // The lerp factor is the louder of the two old heights times 12, minus a random
            // offset, and Lerp clamps it to 0..1. A height of 0.1 with up at 0.4 gives 1.2 - 0.4 =
            // 0.8, mostly red. The right bar subtracts 0.2 less, so it comes out redder.
            var the_color_left = Color.Lerp(Color.green, Color.red, ot_colores_r_l * 12f - up);
            var the_color_right = Color.Lerp(Color.green, Color.red, ot_colores_r_l * 12f - down);

            var col = thebarsleft[i];
            iTween.ColorUpdate(col, the_color_left, 0.2f);
            col.renderer.material.SetColor("_TintColor", col.GetComponent<Renderer>().material.color);

            col = thebarsright[i];
            iTween.ColorUpdate(col, the_color_right, 0.2f);

            col.renderer.material.SetColor("_TintColor", col.GetComponent<Renderer>().material.color);
        }
    }
}
