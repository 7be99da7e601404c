using System.Collections;
using UnityEngine;

/// <summary>
/// Switches between InternalState screens by id and tracks tweening in and out.
/// </summary>
public class InternalStateManager : MonoBehaviour
{
	public InternalState[] states;

	private InternalState _currentState;
	
	private bool _isTweening;
	
	private bool _isTweeningIn;
	
	private bool _isTweeningOut;
	
	private bool _isLeavingExternalState;
	
	private ArrayList _externalStates;
	
	private string _nextInternalState;
	
	private void Start()
	{
	}
	
	public void GotoInternalState(string stateID)
	{
	}
	
	public void GotoInternalState(string stateID, bool direct)
	{
	}
	
	public void TweenInComplete (InternalState state) {
	}
	
	public void TweenOutComplete (InternalState state) {
	}
	
	private void TweenOutState(InternalState state)
	{
	}
	
	private void TweenInState(InternalState state)
	{
	}
	
	public void GotoExternalState(string stateID)
	{
	}
	
	public void GotoExternalState (ArrayList stateList) {
	}

	public void GotoExternalState (string stateID, string nextInternalState) {
	}
	
	public void GotoExternalState (ArrayList stateList, string nextInternalState) {
	}

	private void InternalGotoExternalState (ArrayList stateList)
 	{
	}
}
