using System;
using UnityEngine;

/// <summary>
/// Play one of several audio clips at awake on this object.
/// </summary>
public class PlaySound : MonoBehaviour
{
    /// <summary>
    /// Clips played at start.
    /// (one of them will be choosen randomly)
    /// </summary>
	public AudioClip[] sounds;
	
    /// <summary>
    /// Called at object instantiation.
    /// </summary>
    void Awake ()
	{
		// The integer Range excludes the max, so idx runs from 0 to Length-1. An empty array
		// throws when indexing.
		int idx = UnityEngine.Random.Range(0, sounds.Length);
		AudioSource.PlayClipAtPoint(sounds[idx], transform.position);
	}
}
