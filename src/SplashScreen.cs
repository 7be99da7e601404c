/*
 * References two SplashPlane components, a start plane and an end plane, with an Awake hook.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour
{
	public SplashPlane startPlane;
	public SplashPlane endPlane;
	
	private void Awake()
	{
	}
}
