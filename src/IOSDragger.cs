using System.Collections;
using UnityEngine;

public class IOSDragger : MonoBehaviour
{
	public bool isEnabled;
	
	public float autoScroll;
	private float _autoScrollTimer;
	private bool _autoScrollSetup;
	private float _autoScrollPos;
	private int _autoScrollDir;

	public AudioClip clickSound;

	private float _clickDistance;
	
	public bool lockX;
	public bool lockY;
	
	public Camera rayCam;
	public Ray ray;
	public RaycastHit hit;
	
	public LayerMask layerMask;

	public class OrgObjectValue 
	{
		public Transform obj;
	}
	
	protected ArrayList _orgObjs;
	
	public Transform dragContainer;
	
	private bool _isDragging;
	
	private float _activeDragSpeed;
	private float _passiveDragSpeed;

	private float _dragSpeed;
	
	private void Awake()
	{
	}
	
	/// <summary>
	/// The move keeps the container at z 0, and Snap then runs from the new position.
	/// </summary>
	public void JumpToPosition(Vector2 jumpPosition, bool doEase)
	{
		dragContainer.localPosition = new Vector3(jumpPosition.x, jumpPosition.y, 0);
		
		Snap();
	}
	
	private void Update()
	{
	}
	
	private void UpdateDragVector(Vector3 updateVector)
	{
	}
	
	private void OnRelease()
	{
	}
	
	private void Snap()
	{
	}
	
	public void OnDotButton(int index)
	{
	}
	
	public void TweenIn()
	{
	}
	
	public void TweenOut()
	{
	}
	
	private void Click()
	{
	}
	
	private void ResetAutoScroll()
	{
	}
	
	private void UpdateAutoScroll ()
	{
		
	}
	
}
