/*
 * A base for level layouts that keeps a public untyped data list and a virtual Build step for
 * subclasses to override.
 */
using UnityEngine;
using System.Collections;

public class LevelData : MonoBehaviour {
	public ArrayList data;
	
	void Awake () {
	}
	
	protected virtual void Build () {
	}
}
