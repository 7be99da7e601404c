using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShipWheel : MonoBehaviour
{
	public class ShipHolo
	{
		public Material material;
		
		public float startValue;
		public float endValue;
	}
	
	[System.Serializable]
	public class ShipEntry
	{
		public Transform prefab;
		public string id;
		public int num;
		public bool own;

		public static List<ShipEntry> list = new List<ShipEntry>();

		public string entryID;
		public string name;
		public int price;
		public string productID = "";
		public float speedMetric;
		public float handlingMetric;
		public int league;
		public int speed;
		
		/// <summary>
		/// NonSerialized: set at run time and not kept in the inspector.
		/// </summary>
		[System.NonSerialized]
		public int maxSpeed;
		
		[System.NonSerialized]
		public int handling;
		
		[System.NonSerialized]
		public int startSpeed;
		
		[System.NonSerialized]
		public int dashability;
		
		[System.NonSerialized]
		public DashMeter dashMeter;

		[System.NonSerialized]
		public float dashMeterDelay;

		[System.NonSerialized]
		public bool showDash;
		
		[System.NonSerialized]
		public Transform shipClicker;
	}
	
	public GameObject hangarState;
	
	public Transform holoPrefab;

	public Transform shipClickerPrefab;
	
	public ShipEntry[] ships;
	
	private ArrayList _shipHolos;
	
	public AudioClip clickSound;

	private float _lastClickAngle;

	private float _clickDistance;
	
	public float _wheelSize;
	
	public float shipSizeMulti;
	
	private float _wheelStepSize;
	
	private int _selectedShip;
	
	private ArrayList _spawnedShips;
	
	/// <summary>
	/// The wheel starts enabled.
	/// </summary>
	public bool isEnabled = true;

	private bool _isDragging;
	
	public Ray ray;
	public RaycastHit hit;
	
	public LayerMask dragLayerMask;
	public LayerMask shipClickLayerMask;
	
	public Camera rayCam;

	private float _dragSpeed;

	public Material material;

	public Transform swipeMeter;

	public event System.Action<ShipEntry> WillChangeTo;

	private Dictionary<System.Type, System.Action<bool>> _appHandlers = new Dictionary<System.Type, System.Action<bool>>();

	public ShipEntry FocusedShip
	{
		get { return ships[_selectedShip]; }
	}
	
	/// <summary>
	/// Spreads the ships evenly round the wheel. A drag turns the wheel a quarter degree a pixel,
	/// and a swipe needs 10 pixels.
	/// </summary>
	private void Awake()
	{
		_spawnedShips = new ArrayList();
		_wheelStepSize = 360.0f / ships.Length;
		_dragSpeed = 0.25f;
		_clickDistance = 10;
		for (int i = 0; i < ships.Length; i++)
			ShowShip(i);
	}

	public void Init()
	{
		ShipEntry.list = new List<ShipEntry>(ships);
	}
	
	/// <summary>
	/// Puts ship num at its place on the wheel, drawn with the wheel's material, with its clicker.
	/// </summary>
	public void ShowShip(int num)
	{
		Quaternion place = Quaternion.Euler(0, num * _wheelStepSize, 0);
		Transform ship = (Transform)Instantiate(ships[num].prefab, transform.position, transform.rotation);
		ship.parent = transform;
		ship.localPosition = place * new Vector3(0, 0, -_wheelSize);
		ship.localRotation = place;
		ship.localScale = Vector3.one * shipSizeMulti;
		ship.renderer.sharedMaterial = material;
		_spawnedShips.Add(ship);

		Transform clicker = (Transform)Instantiate(shipClickerPrefab, ship.position, ship.rotation);
		clicker.parent = ship;
		clicker.name = "shipClicker_" + ships[num].entryID;
		ships[num].shipClicker = clicker;
	}
	
	public Transform wheelDragger;
	
	private float _startRotation;
	
	float _deltaRotation;
	
	private float _rotationTimer;
	
	private bool _setupDelta;

	private int _prevShipNum;
	
	/// <summary>
	/// A press on a ship's clicker taps it; a press on wheelDragger starts a drag. The wheel eases
	/// toward the focused ship, or follows the drag.
	/// </summary>
	private void Update()
	{
		if (!isEnabled)
			_isDragging = false;
		else if (Input.GetMouseButtonDown(0))
		{
			ray = rayCam.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, 1000, shipClickLayerMask))
				Click();
			else if (Physics.Raycast(ray, out hit, 1000, dragLayerMask) && hit.transform == wheelDragger)
			{
				_isDragging = true;
				_lastClickAngle = Input.mousePosition.x * _dragSpeed;
				_startRotation = transform.localEulerAngles.y;
				_deltaRotation = 0;
			}
		}

		float rotation = -_selectedShip * _wheelStepSize;
		if (_isDragging)
		{
			_deltaRotation = Input.mousePosition.x * _dragSpeed - _lastClickAngle;
			rotation = _startRotation + _deltaRotation;
			if (!Input.GetMouseButton(0))
				OnRelease();
		}
		transform.localRotation = Quaternion.Euler(0, Mathf.LerpAngle(transform.localEulerAngles.y, rotation, Time.deltaTime * 10), 0);
	}
	
	/// <summary>
	/// Focuses the ship nearest the front. A swipe that stays short of it still moves one ship:
	/// dragging left brings the next one.
	/// </summary>
	private void OnRelease()
	{
		_isDragging = false;
		int num = Mathf.RoundToInt(-(_startRotation + _deltaRotation) / _wheelStepSize);
		num = (num % ships.Length + ships.Length) % ships.Length;
		if (num == _selectedShip && Mathf.Abs(_deltaRotation) >= _clickDistance * _dragSpeed)
			num = (num + (_deltaRotation < 0 ? 1 : ships.Length - 1)) % ships.Length;
		SelectShip(num);
	}
	
	public void SelectShip(int num)
	{
		_selectedShip = num;
		if (WillChangeTo != null)
			WillChangeTo(ships[num]);
	}
	
	private void Click()
	{
		for (int i = 0; i < ships.Length; i++)
			if (ships[i].shipClicker == hit.transform)
				SelectShip(i);
	}

	/// <summary>
	/// Focuses the ship with that entry id; an unknown id keeps the focus where it is.
	/// </summary>
	public void SetFocus(string entryId)
	{
		int num = System.Array.FindIndex(ships, ship => ship.entryID == entryId);
		SelectShip(num < 0 ? _selectedShip : num);
	}

	public ShipEntry GetSelectedShip()
	{
		return FocusedShip;
	}

	public int GetTotalShipsUnlocked()
	{
		int total = 0;
		foreach (ShipEntry ship in ships)
			if (StatsManager.Instance.GetUnlocked(ship))
				total++;
		return total;
	}

	/// <summary>
	/// A ship whose unlock slot (num) has been enabled becomes owned.
	/// </summary>
	public void CheckShips()
	{
		foreach (ShipEntry ship in ships)
			if (Stark.Foundation.Unlocker.CanUnlock(ship.num))
				ship.own = true;
	}

	public void AddApp(System.Type eventType, System.Action<bool> handler)
	{
		System.Action<bool> handlers;
		_appHandlers.TryGetValue(eventType, out handlers);
		_appHandlers[eventType] = handlers + handler;
	}

	public void RemoveApp(System.Type eventType, System.Action<bool> handler)
	{
		System.Action<bool> handlers;
		if (_appHandlers.TryGetValue(eventType, out handlers))
			_appHandlers[eventType] = handlers - handler;
	}

	private void OnApplicationFocus(bool focus)
	{
		RaiseApp(typeof(OnApplicationFocusEvent), focus);
	}

	private void OnApplicationPause(bool pause)
	{
		RaiseApp(typeof(OnApplicationPauseEvent), pause);
	}

	private void RaiseApp(System.Type eventType, bool value)
	{
		System.Action<bool> handlers;
		if (_appHandlers.TryGetValue(eventType, out handlers) && handlers != null)
			handlers(value);
	}
}
