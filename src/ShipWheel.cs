using UnityEngine;
using System.Collections;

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
	
	private void Awake()
	{
	}
	
	public void ShowShip(int num)
	{
	}
	
	public Transform wheelDragger;
	
	private float _startRotation;
	
	float _deltaRotation;
	
	private float _rotationTimer;
	
	private bool _setupDelta;

	private int _prevShipNum;
	
	private void Update()
	{
	}
	
	private void OnRelease()
	{
	}
	
	public void SelectShip(int num)
	{
	}
	
	private void Click()
	{
	}
}
