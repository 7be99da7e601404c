/*
 * Holds top, middle and bottom transforms, with a Start hook.
 */
using UnityEngine;


public class Window : MonoBehaviour
{
	public Transform top;
	public Transform middle;
	public Transform bottom;
	
	private void Start()
	{
	}
}
