using UnityEngine;
using System.Collections;

public class DeliveryFeedback : MonoBehaviour
{
	public Transform leftLines;
	public Transform rightLines;
	public Transform triangles;
	public Transform message;
	
	public AudioClip[] highscoreSounds;
	
	/// <summary>
	/// One pending feedback entry; _queue holds these so displays follow one another.
	/// </summary>
	public class QueueItem
	{
		public bool isRecord;
		public int triangles;
		public int score;
	}
	
	private ArrayList _queue;
	
	private bool _isShowing;
	
	private void Awake()
	{
	}
	
	private void HideAll()
	{
	}

	private void Next()
	{
	}

	public void Show(int numTriangles, int numScore)
	{
	}
	
	public void ShowTriangles(int numTriangles, int numScore)
	{
	}
	
	public void Record()
	{
	}
	
	public void ShowRecord()
	{
	}
	
	private void SetLinePos (float pos) {
	}
}
