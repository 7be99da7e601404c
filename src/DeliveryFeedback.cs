/*
 * Shows queued feedback panels one at a time. Start and Record add items, and Next hides
 * everything, takes the oldest item and shows it. LeanTween delayed calls bring Next back after
 * 0.6 s for a chain (0.2 s of lines plus 0.4 s of triangles) or after 1 s for a record. A new item
 * calls Next itself only when nothing is showing.
 */
using UnityEngine;
using System.Collections;

public class DeliveryFeedback : MonoBehaviour
{
	public Transform leftLines;
	public Transform rightLines;
	public Transform triangles;
	public Transform message;
	
	public AudioClip[] highscoreSounds;
	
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
		// The queue must exist before any Start or Record call, since both add to it.
		_queue = new ArrayList();
		HideAll();
	}
	
	public void Start(Vector3 direction)
	{
		Start(direction, 1);
	}
	
	// Queues a feedback of chain triangles; it shows when the ones before it are done.
	public void Start(Vector3 direction, int chain)
	{
		QueueItem item = new QueueItem();
		item.triangles = chain;
		Add(item);
	}
	
	private void Add(QueueItem item)
	{
		_queue.Add(item);
		if (!_isShowing) Next();
	}
	
	private void HideAll()
	{
		leftLines.gameObject.SetActive(false);
		rightLines.gameObject.SetActive(false);
		triangles.gameObject.SetActive(false);
		message.gameObject.SetActive(false);
	}

	private void Next()
	{
		HideAll();
		// An empty queue clears the flag, so the next Add starts the cycle again.
		_isShowing = _queue.Count > 0;
		if (!_isShowing) return;
		QueueItem item = (QueueItem) _queue[0];
		_queue.RemoveAt(0);
		if (item.isRecord) ShowRecord();
		else Show(item.triangles, item.score);
	}

	// The lines slide in over 0.2 s, then the triangles show.
	public void Show(int numTriangles, int numScore)
	{
		leftLines.gameObject.SetActive(true);
		rightLines.gameObject.SetActive(true);
		LeanTween.value(gameObject, 0, 1, 0.2f).setOnUpdate(SetLinePos);
		LeanTween.delayedCall(gameObject, 0.2f, () => ShowTriangles(numTriangles, numScore));
	}
	
	// One triangle a chain step, shown for 0.4 s.
	public void ShowTriangles(int numTriangles, int numScore)
	{
		triangles.gameObject.SetActive(true);
		int i = 0;
		foreach (Transform triangle in triangles)
			triangle.gameObject.SetActive(i++ < numTriangles);
		LeanTween.delayedCall(gameObject, 0.4f, Next);
	}
	
	public void Record()
	{
		QueueItem item = new QueueItem();
		item.isRecord = true;
		Add(item);
	}
	
	public void ShowRecord()
	{
		message.gameObject.SetActive(true);
		// Random.Range with ints leaves out the top value, so any clip can be picked, but the
		// array needs at least one.
		HelpfulFunctions.PLAY_SOUND(highscoreSounds[Random.Range(0, highscoreSounds.Length)], 1, 1);
		LeanTween.delayedCall(gameObject, 1, Next);
	}
	
	// The lines come in from the sides as pos goes from 0 to 1.
	private void SetLinePos (float pos) {
		// For example, pos 0.5 puts the lines at -5 and 5; at 1 both meet at 0.
		leftLines.localPosition = new Vector3(-(1 - pos) * 10, 0, 0);
		rightLines.localPosition = new Vector3((1 - pos) * 10, 0, 0);
	}
}
