/*
 * Moves the menu camera between states listed in the inspector and hands tween progress to the
 * state scripts. For a non-direct move GotoState starts camera tweens and two value tweens: one
 * raises the new state from 0.01 to 1, and one starting 0.4 seconds later lowers the old state
 * from 1 to 0.01; both report through OnTweenUpdate and OnTweenComplete. _isTweening blocks
 * further moves until the first completion enables the new state and disables the old one. A
 * direct move skips the value tweens and switches at once.
 */
using UnityEngine;
using System.Collections;

public class Menu3D : MonoBehaviour {
    [System.Serializable]
    public class State {
        /// <summary>
        /// The key that GotoState and GotoExternalState compare exactly against requested ids.
        /// </summary>
        public string id;
        public Menu3DState state;
        public Transform camPoint;
        public string path;
        public float traveltime;
        /// <summary>
        /// Id that LeaveState moves to; an empty string means stay.
        /// </summary>
        public string leaveState;
    }

    public GameObject cameraPoint;
    public GameObject cameraContainer;

    public State[] states;
    State _currentState;
    State _oldState;

    bool _isTweening;
    float _travelTime;

    bool _isReturning;

    string easeType;
    string easeTypeLine;

    bool _hasStarted;

    int _loadTimer;

    void Start() {
        // set all states to disabled
        foreach (State state in states) {
            // Each state is bound to this manager and starts disabled before any move.
            Menu3DState s = (Menu3DState) state.state.GetComponent("Menu3DState");
            s.SetManager(this);
            s.Disabled();
        }
        
        // When coming from the splash with a load flag set, the first state receives OnPlay by
        // message.
        if (Globals.LoadFlag != 0 && PersistentDataManager.Instance.Game.State == PersistentDataManager.StateEnum.SPLASH)
            states[0].state.SendMessage("OnPlay");

        PersistentDataManager.Instance.Game.State = PersistentDataManager.StateEnum.MAIN_MENU;

        // The first move, direct to "0", waits one second.
        Invoke("Startup", 1);
    }

    void Startup() {
        easeType = "easeOutExpo";
        easeTypeLine = "easeOutCirc";

        _hasStarted = true;
        GotoState("0", true);
    }

    void Update() {
        if (_isTweening) {
            // The count grows by 1 per tweening frame, or by 2 for a frame over 0.2 seconds; from
            // the third ordinary frame it exceeds 2, and each later tweening frame calls RealSleep
            // with 1000 / 60, which integer division makes 16.
            _loadTimer += Time.deltaTime > 0.2f ? 2 : 1;
            if (_loadTimer > 2f)
                Globals.RealSleep(1000 / (60 * 1));
        }
    }

    public void GotoState(string id, bool direct) {
        if (_isTweening) // can't interrupt a tweening
            return;

        _isTweening = true;
        iTween.Stop(gameObject); // the last move's delayed tween ends before this one starts

        foreach (State state in states) {
            if (state.id == id) {
                // move camera

                _travelTime = state.traveltime * (direct ? 0.2f : 1.0f);

                // The very first move puts the camera straight on the target point.
                if (_currentState == null) {
                    cameraContainer.transform.localPosition = state.camPoint.localPosition;
                    cameraPoint.transform.localPosition = state.camPoint.localPosition + state.camPoint.position;
                    cameraContainer.transform.localRotation = state.camPoint.localRotation;
                    _travelTime = 0.01f;
                }
                else {
                    // A non-direct move to "3" starts from a fixed camera pose. A _travelTime of 0.01
                    // makes both the move and the progress tween almost instant.
                    if (!direct && state.id == "3") {
                        cameraContainer.transform.localPosition = new Vector3(0, -2.5611f, 0.350099f);
                        cameraPoint.transform.localPosition = new Vector3(0, -2.32f, 0.2f);
                        cameraContainer.transform.localRotation = Quaternion.Euler(-90, -180, -180);
                        _travelTime = 0.01f;
                    }
                    iTween.MoveTo(cameraContainer, state.camPoint.localPosition, _travelTime);
                    iTween.MoveTo(cameraPoint, state.camPoint.localPosition + state.camPoint.position, _travelTime);
                    iTween.RotateTo(cameraContainer, state.camPoint.localRotation.eulerAngles, _travelTime);
                }

                // disable the old state if we're coming from one, and trigger, once finished, a flag to enable the new one
                if (_currentState != null) {
                    _oldState = _currentState;
                    Menu3DState oldState = (Menu3DState) _currentState.state.GetComponent("Menu3DState");
                    oldState.Hide();
                    
                    // A direct move shuts the old state at once; otherwise its downward tween
                    // starts 0.4 seconds later, so the new state's upward tween finishes first.
                    if (direct) {
                        oldState.SetPathPercent(0, true);
                        oldState.Disabled();
                    }
                    else {
                        _isReturning = true;
                        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0.01f, "time", _travelTime, "delay", 0.40f, "onupdate", "OnTweenUpdate", "oncomplete", "OnTweenComplete", "easetype", easeTypeLine));
                    }
                }

                _currentState = state;
                Menu3DState s = (Menu3DState) state.state.GetComponent("Menu3DState");
                s.Show();
                if (direct) {
                    s.SetPathPercent(1, false);
                    s.Enabled();
                }
                else {
                    iTween.ValueTo(gameObject, iTween.Hash("from", 0.01f, "to", 1f, "time", _travelTime, "onupdate", "OnTweenUpdate", "oncomplete", "OnTweenComplete", "easetype", easeType));
                }

                // Only a direct move frees the manager here; a tweened one stays locked until
                // OnTweenComplete.
                if (direct)
                    _isTweening = false;

                break;
            }
        }
    }

    public void LeaveState(bool direct) {
        foreach (State state in states) {
            // With no current state, the first entry's leaveState is used.
            if (_currentState == null || state.state == _currentState.state) {
                string id = state.leaveState;
                if (id != "")
                    GotoState(id, direct);
                break;
            }
        }
    }

    void OnTweenComplete() {
        // Both value tweens end here; the first completion enables the new state, disables the old
        // one and clears it, so the later completion only calls Enabled on the current state
        // again.
        _isTweening = false;

        if (_currentState != null) {
            Menu3DState s = (Menu3DState)_currentState.state.GetComponent("Menu3DState");
            _isReturning = false;
            s.Enabled();
        }

        if (_oldState != null) {
            Menu3DState s = (Menu3DState) _oldState.state.GetComponent("Menu3DState");
            s.Disabled();
            _oldState = null;
        }
    }

    /// <summary>
    /// Every running value tween calls this, and each call pushes that tween's value to both the
    /// current and the old state, until the move arrives.
    /// </summary>
    void OnTweenUpdate(float value) {
        if (!_isTweening) // the old state's tween outlasts the move; its values would disable the arrived state
            return;

        if (_currentState != null) {
            Menu3DState s = (Menu3DState)_currentState.state.GetComponent("Menu3DState");
            s.SetPathPercent(value, _isReturning);
        }

        if (_oldState != null) {
            Menu3DState s = (Menu3DState) _oldState.state.GetComponent("Menu3DState");
            s.SetPathPercent(value, _isReturning);
        }
    }

    public void GotoExternalState(string stateID) {
        // Before the first move, any request just runs Startup, which goes to "0" instead.
        if (!_hasStarted) {
            Startup();
            return;
        }

        ArrayList list = new ArrayList();
        // Gathers every entry whose id equals stateID exactly.
        foreach (State state in states)
            if (state.id == stateID) // add to the end to remember to return
                list.Add(state);
        if (list.Count == 0)
            return;

        StartCoroutine(InternalGotoExternalState(list));
    }

    public void GotoExternalState(ArrayList stateList) {
        if (!_hasStarted) {
            Startup();
            return;
        }

        StartCoroutine(InternalGotoExternalState(stateList));
    }

    IEnumerator InternalGotoExternalState(ArrayList stateList) {
        State returnState = _currentState;

        while (_isTweening) { // a running tween can't be interrupted: the call is dropped
            Debug.LogWarning("menu3d not ready");
            yield break;
        }

        _isTweening = false;

        if (returnState != null) {
            Menu3DState s = (Menu3DState)returnState.state.GetComponent("Menu3DState");
            s.Hide();
        }

        // The first state is reached by a tweened move; the coroutine then waits for that move to
        // end and jumps through the rest directly, each jump replacing the last.
        GotoState(((State) stateList[0]).id, false);

        while (_isTweening) // waits until the first state's move is done
            yield return null;

        _isTweening = false;

        for (int i = 1; i < stateList.Count; ++i)
            GotoState(((State)stateList[i]).id, true);

        // return to original state
        if (returnState != null) {
            Menu3DState s = (Menu3DState)returnState.state.GetComponent("Menu3DState");
            // Shows again the state that was current at the start, without moving back to it.
            s.Show();
        }
    }
}
