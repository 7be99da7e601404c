/*
 * Moves a container by dragging. Update starts a drag only when a press's raycast hits this
 * object's own collider. It then shifts dragContainer by each frame's pointer movement in world
 * units along the unlocked axes, and on release clamps it into the range given to SetBounds.
 * JumpToPosition places the container directly and clamps it the same way.
 */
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
	
	// The container's range along the unlocked axis, and whether it may be dragged now.
	private float _min;
	private float _max;
	public bool IsInBounds;
	
	private Vector3 _lastPointer;
	
	/// <summary>
	/// Until this is called both bounds are 0, so a release pins each free axis at 0; one range
	/// serves both axes.
	/// </summary>
	public void SetBounds(float min, float max)
	{
		_min = min;
		_max = max;
	}
	
	private void Awake()
	{
	}
	
	public void JumpToPosition(Vector2 jumpPosition, bool doEase)
	{
		dragContainer.localPosition = new Vector3(jumpPosition.x, jumpPosition.y, 0);
		
		Snap();
	}
	
	/// <summary>
	/// A press that hits this object starts a drag; the container follows the pointer at
	/// Globals.HackPixelsPerUnit pixels a unit, and snaps back within the bounds on release.
	/// </summary>
	private void Update()
	{
		// Returns before reading input, so while disabled a drag is neither moved nor released.
		if (!isEnabled || !IsInBounds)
			return;
		
		Vector3 pointer = Input.mousePosition;
		if (Input.GetMouseButtonDown(0))
		{
			ray = rayCam.ScreenPointToRay(pointer);
			// A hit on any other collider, or no hit, leaves _isDragging false.
			_isDragging = Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask) && hit.transform == transform;
		}
		else if (_isDragging && Input.GetMouseButton(0))
			UpdateDragVector((pointer - _lastPointer) / Globals.HackPixelsPerUnit);
		else if (_isDragging)
			OnRelease();
		// Stored every active frame, so the next delta covers only one frame's movement.
		_lastPointer = pointer;
	}
	
	private void UpdateDragVector(Vector3 updateVector)
	{
		dragContainer.localPosition += new Vector3(lockX ? 0 : updateVector.x, lockY ? 0 : updateVector.y, 0);
	}
	
	private void OnRelease()
	{
		_isDragging = false;
		Snap();
	}
	
	/// <summary>
	/// Clamps only the free axes: with bounds -10 and 0, x at 3 becomes 0 and x at -12 becomes -10.
	/// </summary>
	private void Snap()
	{
		Vector3 position = dragContainer.localPosition;
		if (!lockX)
			position.x = Mathf.Clamp(position.x, _min, _max);
		if (!lockY)
			position.y = Mathf.Clamp(position.y, _min, _max);
		dragContainer.localPosition = position;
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
