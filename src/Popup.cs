/*
 * A modal popup. Show sets the title and message, builds one button per text in a centred row, and
 * turns on the fade, window and click blocker. A tap passes the button text to AlertButtonClicked.
 * While a purchase flow's delegates are set, the tap goes on to ShopManager or CancelDelegate. The
 * popup then closes unless the handler showed it again, and Clear also drops every callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup : MonoBehaviour
{
	public GameObject blackFade;
	public Transform window;
	
	public GameObject clickBlocker;
	
	public SpriteText title;
	public SpriteText text;
	
	public AudioClip purchaseSound;
	
	public static bool IS_SILENT;
	
	// Gets the tapped button's text.
	public System.Action<string> AlertButtonClicked;
	
	// Set by a purchase flow: a "Yes" tap asks ShopManager, which answers through these.
	public System.Action<string> TransactionSuccessDelegate;
	public System.Action PurchaseDelegate;
	public System.Action<string> ConsumeDelegate;
	public System.Action RestoreDelegate;
	public System.Action<string> ErrorDelegate;
	public System.Action<string> CancelDelegate;
	
	public bool IsCooking;
	
	private bool _isShowing;
	
	/// <summary>
	/// Counts Show calls; OnButton compares it before and after a tap to see whether the handler
	/// reopened the popup.
	/// </summary>
	private int _shows;
	private List<GameObject> _buttons = new List<GameObject>();
	
	public bool IsActive { get { return _isShowing; } }
	
	private void Awake()
	{
		OnHideComplete();
	}
	
	public void Show()
	{
		_isShowing = true;
		++_shows;
		blackFade.SetActive(true);
		window.gameObject.SetActive(true);
		clickBlocker.SetActive(true);
	}
	
	// With no button texts the popup gets an "OK".
	public void Show(string titleText, string messageText, params string[] buttons)
	{
		RemoveButtons();
		title.Text = titleText;
		text.Text = messageText;
		
		if (buttons.Length == 0)
			buttons = new string[] { "OK" };
		for (int i = 0; i < buttons.Length; ++i)
		{
			GameObject button = new GameObject(buttons[i]);
			button.transform.parent = window;
			// Places the buttons 4 units apart at y -2, centred: three buttons land at x -4, 0 and
			// 4, and two at -2 and 2.
			button.transform.localPosition = new Vector3((i - (buttons.Length - 1) * 0.5f) * 4, -2, 0);
			button.AddComponent<BoxCollider>();
			button.AddComponent<SpriteText>().Text = buttons[i];
			BeanUIButtonHandler handler = button.AddComponent<BeanUIButtonHandler>();
			handler.Init("OnButton", this);
			handler.Text = buttons[i];
			_buttons.Add(button);
		}
		Show();
	}
	
	public void GenericError(string message)
	{
		Show("ERROR", message, "OK");
	}
	
	public void Hide()
	{
		_isShowing = false;
		OnHideComplete();
	}
	
	public void OnHideComplete()
	{
		RemoveButtons();
		blackFade.SetActive(false);
		window.gameObject.SetActive(false);
		clickBlocker.SetActive(false);
	}
	
	// Hides the popup and drops every delegate.
	public void Clear()
	{
		AlertButtonClicked = null;
		Dismiss();
		Hide();
	}
	
	// Ends a purchase flow.
	public void Dismiss()
	{
		TransactionSuccessDelegate = null;
		PurchaseDelegate = null;
		ConsumeDelegate = null;
		RestoreDelegate = null;
		ErrorDelegate = null;
		CancelDelegate = null;
	}
	
	// A tap on one of the buttons. The popup closes unless the answer showed it again.
	private void OnButton(IUIObject obj)
	{
		// For example, an AlertButtonClicked handler that calls Show raises _shows, so Clear is
		// skipped and the new popup keeps its callbacks.
		int shows = _shows;
		Clicked((BeanUIButtonHandler) obj);
		if (_shows == shows)
			Clear();
	}
	
	protected virtual void Clicked(BeanUIButtonHandler button)
	{
		if (AlertButtonClicked != null)
			AlertButtonClicked(button.Text);
		
		if (PurchaseDelegate != null || ErrorDelegate != null)
		{
			if (button.Text == "Yes")
				ShopManager.Purchase(this);
			else if (button.Text == "No" && CancelDelegate != null)
				CancelDelegate("cancelled");
			// Runs right after ShopManager.Purchase returns, so the delegates are gone for
			// anything that later reads them from this popup.
			Dismiss();
		}
	}
	
	private void RemoveButtons()
	{
		foreach (GameObject button in _buttons)
		{
			// Deactivated at once, because Destroy only takes effect at the end of the frame.
			button.SetActive(false);
			Destroy(button);
		}
		_buttons.Clear();
	}
}
