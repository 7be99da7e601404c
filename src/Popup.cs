using UnityEngine;

public class Popup : MonoBehaviour
{
	public GameObject blackFade;
	public Transform window;
	
	public GameObject clickBlocker;
	
	private bool _isShowing;
	
	private void Awake()
	{
	}
	
	public void Show()
	{
	}
	
	public void Hide()
	{
	}
	
	public void OnHideComplete()
	{
	}
}
