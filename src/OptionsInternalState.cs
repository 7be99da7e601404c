/*
 * An InternalState holding an interface camera, header, window and Popup. It has handlers and
 * setters for sound, music and vibration, and handlers for restoring purchases. It also covers a
 * reset with cancel and confirm steps, a popup button callback and returning.
 */
using UnityEngine;

public class OptionsInternalState : InternalState 
{
	public Camera interfaceCamera;
	public Transform header;
	public Transform window;
	
	public Popup popup;

	public override void Init()
	{
	}
	
	private void OnEnable()
	{
	}
	
	private void OnDisable()
	{
	}
	
	private void OnSound()
	{
	}
	
	private void SetSoundMute(bool mute)
	{
	}
	
	private void OnMusic()
	{
	}
	
	private void SetMusicMute(bool mute)
	{
	}
	
	private void OnVibration()
	{
	}
	
	private void SetVibration(bool allow)
	{
	}
	
	private void OnRestorePurchases() 
	{
	}
	
	private void OnRestorePurchasesFinished()
	{
	}
	
	private void OnReset()
	{
	}

	private void alertButtonClicked(string text)
	{
	}

	
	private void OnResetCancel()
	{
	}
	
	private void OnResetConfirm()
	{
	}
	
	private void OnReturn()
	{
	}
}
