using UnityEngine;

// Sits on the menu's object while the tutorial flight runs.
public class TutorialFlightState : MonoBehaviour
{
}
