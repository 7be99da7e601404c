/*
 * An InternalState with a window and a black fade object, and OnContinue, OnRestart and OnQuit
 * handlers.
 */
using UnityEngine;

public class PauseInternalState : InternalState
{
	public Transform window;
	public GameObject blackFade;
	
	public override void Init()
	{
	}
	
	private void OnContinue()
	{
	}
	
	private void OnRestart()
	{
	}
	
	private void OnQuit()
	{
	}
}
