/*
 * Makes a spawned object grow to eight times its size in 0.15 seconds. On its first collision it
 * spawns an explosion, plays a random sound from the set given to SetSounds and destroys itself
 * 1.63 seconds later. SetSounds must run before that collision, because the sound is picked from
 * its copy.
 */
using UnityEngine;
using System.Collections;


public class ExplodeAndDestroy : MonoBehaviour
{
    private AudioClip[] _sounds;


    public Transform explosionPrefab;

    private bool _hasExploded;


    private void Awake()
    {
        StopAllCoroutines();
        LeanTween.cancel(gameObject);

        LeanTween.scale(gameObject, new Vector3(8, 8, 8), 0.15f).setEase(LeanTweenType.easeInCirc);
    }

    public void SetSounds(AudioClip[] sounds)
    {
        _sounds = new AudioClip[sounds.Length];
        for (int i = 0; i < sounds.Length; i++)
            _sounds[i] = sounds[i];
    }

    void OnCollisionEnter(Collision collision)
    {
        // Only the first hit explodes.
        if (_hasExploded) return;
        _hasExploded = true;
        //create a explosion
        Transform explosion = HelpfulFunctions.SpawnInstance(gameObject, explosionPrefab);
        explosion.GetComponent<Explosion>().SetSpeed(0.06f);
        // Random.Range with an int maximum excludes it, so the index always falls inside the
        // array.
        HelpfulFunctions.PLAY_SOUND(_sounds[Random.Range(0, _sounds.Length)], 0.9f, Random.Range(3, 4.0f));
        StartCoroutine(IERemove(1.63f));
    }

    IEnumerator IERemove(float pTime)
    {
        yield return new WaitForSeconds(pTime);
        Destroy(gameObject);
    }
}
