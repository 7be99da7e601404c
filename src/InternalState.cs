using System.Collections;
using UnityEngine;

/// <summary>
/// Base for menu screens; InternalStateManager switches between them by id.
/// </summary>
public class InternalState : MonoBehaviour
{
	public class OrgObjectValue 
	{
		public Transform obj;
	}

	public string id;

	protected InternalStateManager _manager;
	
	protected ArrayList _orgObjs;
	
	protected ArrayList _hideObjects;
	
	protected ArrayList _showObjects;
	
	private void Awake()
	{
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
	}
	
	public void SetupButton(Transform btn, string method)
	{
	}
	
	public void SetupButton(UIButton btn, string method)
	{
	}
	
	public void SetupButton(Transform btn, MonoBehaviour script, string method)
	{
	}
	
	public void SetupButton(UIButton btn, MonoBehaviour script, string method)
	{
	}
	
	public void UpdateScreenPosition(Transform btn)
	{
	}
	
	public void UpdateScreenPosition(UIButton btn)
	{
	}

	public void UpdateScreenPosition(SpriteText btn)
	{
	}
	
	public void ResetButton(UIButton button)
	{
	}
}
