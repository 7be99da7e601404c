using UnityEngine;

/// <summary>
/// Holds a follow target reference; no per-frame behaviour runs here.
/// </summary>
public class BackgroundContainer : MonoBehaviour {
	public Transform followObject;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
