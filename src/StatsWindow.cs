/*
 * Holds a dragger, stat line and post templates, a spacing value and an IOSDragger reference.
 */
using UnityEngine;

public class StatsWindow : MonoBehaviour
{
	public Transform dragger;
	
	public Transform statLineInstance;
	
	public Transform statPostInstance;
	
	private float _spacing;
	
	public IOSDragger iOSDragger;
	
	public void Populate()
	{
	}
	
	private void RemoveAllPosts()
	{
	}
}
