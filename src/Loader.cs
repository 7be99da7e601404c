/*
 * A component with Awake and Update hooks that keeps a private numberOfTips count.
 */
using UnityEngine;

public class Loader : MonoBehaviour
{
	private int numberOfTips;
	
	void Awake () {
	}
	
	void Update () {
	}
}
