/*
 * Switches between its InternalState children by id. Start hands every state this manager,
 * deactivates them all and brings in the first one, and the game-over bus message brings in
 * "Gameover". A switch runs within one call: the old state's out hook runs and it is deactivated,
 * then the new one is activated, initialised and given its in hooks. The tweening flags rise and
 * fall inside that same call.
 */
using System.Collections;
using Stark.Foundation.MVC;
using UnityEngine;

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
	
	// Every state starts out; the first one comes in.
	private void Start()
	{
		foreach (InternalState state in states)
		{
			state.SetManager(this);
			state.gameObject.SetActive(false);
		}
		// states must hold at least one entry, or this indexing throws.
		GotoInternalState(states[0].id, true);
	}

	private void OnEnable()
	{
		// Subscribed only while enabled, so a game over that arrives while disabled is missed.
		StarkBus.Subscribe("gameCore:gameover", OnGameover);
	}

	private void OnDisable()
	{
		StarkBus.Unsubscribe("gameCore:gameover", OnGameover);
	}

	private void OnGameover()
	{
		GotoInternalState("Gameover");
	}
	
	public void GotoInternalState(string stateID)
	{
		GotoInternalState(stateID, false);
	}
	
	// States switch at once, so direct and tweened switches are alike.
	public void GotoInternalState(string stateID, bool direct)
	{
		// Each state with a matching id is switched to in turn, so with duplicate ids the last one
		// stays current; an unknown id changes nothing.
		foreach (InternalState state in states)
			if (state.id == stateID)
			{
				// Switching to the current state takes it out and back in, which runs Init again.
				if (_currentState != null) TweenOutState(_currentState);
				_currentState = state;
				TweenInState(state);
			}
	}
	
	public void TweenInComplete (InternalState state) {
		_isTweeningIn = false;
		// _isTweening stays true only while the other direction is still running.
		_isTweening = _isTweeningOut;
		state.CompleteTweenedIn();
	}
	
	public void TweenOutComplete (InternalState state) {
		_isTweeningOut = false;
		_isTweening = _isTweeningIn;
		state.CompleteTweenedOut();
	}
	
	private void TweenOutState(InternalState state)
	{
		_isTweening = _isTweeningOut = true;
		state.OnTweenedOut();
		state.gameObject.SetActive(false);
		TweenOutComplete(state);
	}
	
	private void TweenInState(InternalState state)
	{
		_isTweening = _isTweeningIn = true;
		state.gameObject.SetActive(true);
		// Init runs after activation, so the state's objects are already active when it sets them
		// up.
		state.Init();
		state.OnTweenedIn();
		TweenInComplete(state);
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
