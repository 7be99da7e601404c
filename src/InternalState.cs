/*
 * A base class for states. It gives every state one shared static key-value store, a wrapper for
 * finding and changing child GUI objects, and helpers that attach click handlers to buttons and
 * place them in screen pixels. A manager hands itself in through SetManager and drives the virtual
 * Init and tween hooks, which subclasses override. Awake creates the object lists and fills the
 * TimedGoal array with twelve new objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InternalState : MonoBehaviour
{
	public class OrgObjectValue 
	{
		public Transform obj;
	}

	/// <summary>
	/// A GUI object of the state, found by name among its children.
	/// </summary>
	public class GUIElement
	{
		public Transform transform;

		public GUIElement(Transform transform)
		{
			this.transform = transform;
		}

		// Searches the whole hierarchy below; null when nothing has that name.
		public GUIElement Find(string name)
		{
			// Searches depth-first, so a child's whole subtree is searched before its next sibling
			// and the first match in that order wins.
			foreach (Transform child in transform)
			{
				if (child.name == name) return new GUIElement(child);
				GUIElement found = new GUIElement(child).Find(name);
				if (found != null) return found;
			}
			return null;
		}

		public GUIElement FindChild(string name)
		{
			// Transform.FindChild looks only at direct children, and the result is wrapped either
			// way. A missing name therefore gives an element holding null, where Find returns null
			// itself.
			return new GUIElement(transform.FindChild(name));
		}

		public void SetActive(bool active)
		{
			transform.gameObject.SetActive(active);
		}

		public void Hide()
		{
			SetActive(false);
		}

		public void SetText(object text)
		{
			// Needs a SpriteText on the object; any value is shown through its ToString.
			transform.GetComponent<SpriteText>().Text = text.ToString();
		}
	}

	/// <summary>
	/// The run as the states see it: its score is the store's "score".
	/// </summary>
	public class GameInternal
	{
		public float score
		{
			// Goes through Get<float>, so an int stored under "score" converts and an unset one
			// reads 0.
			get { return Get<float>("score"); }
			set { Set("score", value); }
		}
	}

	public string id;

	/// <summary>
	/// The run's values by name, one store for every state; a run starts it empty.
	/// </summary>
	protected static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

	protected static readonly GameInternal _gameInternal = new GameInternal();

	protected HelpfulFunctions.Localization _localization
	{
		get { return HelpfulFunctions.LOCALIZATION; }
	}

	protected GUIElement GUI
	{
		get { return new GUIElement(transform); }
	}

	protected TimedGoal[] TimedGoal = new TimedGoal[12];

	protected InternalStateManager _manager;
	
	protected ArrayList _orgObjs;
	
	protected ArrayList _hideObjects;
	
	protected ArrayList _showObjects;
	
	private void Awake()
	{
		_orgObjs = new ArrayList();
		_hideObjects = new ArrayList();
		_showObjects = new ArrayList();
		for (int i = 0; i < TimedGoal.Length; i++)
			TimedGoal[i] = new TimedGoal();
	}

	// A missing value reads as the type's zero; numbers convert between int, float and bool, to int cut as (int) does.
	public static T Get<T>(string key)
	{
		object value;
		if (!_values.TryGetValue(key, out value)) return default(T);
		// An exact type match returns as is, which also covers reference types.
		if (value is T) return (T) value;
		// Going through float truncates toward zero: 2.7 reads 2, -2.7 reads -2 and true reads 1.
		if (typeof(T) == typeof(int)) return (T) (object) (int) Convert.ToSingle(value);
		// Convert.ChangeType throws when the stored value cannot become T.
		return (T) Convert.ChangeType(value, typeof(T));
	}

	public static T GetVal<T>(string key)
	{
		return Get<T>(key);
	}

	public static void Set(string key, object value)
	{
		_values[key] = value;
	}

	public static void Set(string key, HelpfulFunctions.DATA value)
	{
		_values[key] = value.value;
	}

	public static void SetZero(params string[] keys)
	{
		foreach (string key in keys)
			_values[key] = 0;
	}

	public static void Inc(string key)
	{
		// A stored 2.7 reads 2, so Inc stores the int 3.
		Set(key, Get<int>(key) + 1);
	}

	public static void SetValOperation(string key, Func<int, int> operation)
	{
		Set(key, operation(Get<int>(key)));
	}
	
	public virtual void Init()
	{
	}
	
	public virtual void CompleteTweenedIn()
	{
	}
	
	public virtual void OnTweenedIn()
	{
	}
	
	public virtual void CompleteTweenedOut()
	{
	}
	
	public virtual void OnTweenedOut()
	{
	}
	
	public virtual void SetManager(InternalStateManager manager)
	{
		_manager = manager;
	}
	
	public void SetupButton(Transform btn, string method)
	{
		SetupButton(btn, this, method);
	}
	
	public void SetupButton(UIButton btn, string method)
	{
		SetupButton(btn, this, method);
	}
	
	public void SetupButton(Transform btn, MonoBehaviour script, string method)
	{
		// UpdateScreenPosition reads the UIDunderButton added here, so these steps must stay in
		// this order.
		btn.gameObject.AddComponent<UIDunderButton>()
			.SetInfo(CameraProjectionLibrary.Instance.MainCamera.camera, null);
		UpdateScreenPosition(btn);
		btn.gameObject.AddComponent<BeanUIButtonHandler>().Init(method, script);
	}
	
	public void SetupButton(UIButton btn, MonoBehaviour script, string method)
	{
		btn.useScreenBounds = true;
		btn.retainScreenPosition = true;
		UpdateScreenPosition(btn);
		btn.gameObject.AddComponent<BeanUIButtonHandler>().Init(method, script);
	}
	
	// Local units to pixels centred on the screen, as the menu states place theirs.
	public void UpdateScreenPosition(Transform btn)
	{
		UIDunderButton button = btn.gameObject.GetComponent<UIDunderButton>();
		// Ceil of x minus 0.5 rounds to the nearest pixel, with halves going down. With 100 pixels
		// a unit and a 640-pixel width, local x 2 gives ceil(200 + 320 - 0.5) = 520, and a raw
		// 10.5 gives 10.
		button.px = (int)Mathf.Ceil(btn.localPosition.x * Globals.HackPixelsPerUnit + Globals.Width * 0.5f - 0.5f);
		button.py = (int)Mathf.Ceil(btn.localPosition.y * Globals.HackPixelsPerUnit + Globals.Height * 0.5f - 0.5f);
	}
	
	public void UpdateScreenPosition(UIButton btn)
	{
		btn.screenPosition = ScreenPosition(btn.transform);
	}

	public void UpdateScreenPosition(SpriteText btn)
	{
		btn.screenPosition = ScreenPosition(btn.transform);
	}

	private static Vector2 ScreenPosition(Transform t)
	{
		return new Vector2(
			(int)Mathf.Ceil(t.localPosition.x * Globals.HackPixelsPerUnit + Globals.Width * 0.5f - 0.5f),
			(int)Mathf.Ceil(t.localPosition.y * Globals.HackPixelsPerUnit + Globals.Height * 0.5f - 0.5f));
	}
	
	public void ResetButton(UIButton button)
	{
	}
}
