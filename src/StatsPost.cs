/*
 * Holds a marker and a record transform, plus flags and a blink timer for one stat entry. It has
 * setters for the entry's name, value and record state.
 */
using UnityEngine;

public class StatsPost : MonoBehaviour
{
	public Transform marker;
	public Transform record;
	
	private bool _isRecord;
	
	private float _recordBlinkTimer;
	
	private bool _blink;
	
	private bool _canShowRecords;
	
	private void Awake()
	{
	}
	
	public void NoRecords()
	{
	}
	
	private void OnEnable()
	{
	}
	
	public void SetName(string name)
	{
	}
	
	public void SetValue(string val)
	{
	}
	
	public void SetRecord()
	{
	}
	
	private void Update()
	{
	}
}
