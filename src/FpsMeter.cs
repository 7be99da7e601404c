using UnityEngine;

/// <summary>
/// Displays FPS value at corner of the screen.
/// </summary>
public class FpsMeter : MonoBehaviour
{
    /// <summary>
    /// Interval of recalculation.
    /// </summary>
	private float updateInterval = 2f;
	
	private float	accum;
	private int		frames;
	private float	timeleft;
	
	void Start() {
		timeleft = updateInterval;
		guiText.material.color = Color.white;
	}
	
	/// <summary>
	/// Averages per-frame fps over 2 s. The frame that fires the update is not counted. For
	/// example, 120 frames at 1/60 s give 7200/120 = 60.
	/// </summary>
	void Update() {
		timeleft -= Time.deltaTime;
		if (timeleft <= 0.0) {
			guiText.text = "FPS: " + accum / frames;
			timeleft = updateInterval;
			accum = 0f;
			frames = 0;
		} else {
			accum += 1f / Time.deltaTime;
			frames ++;
		}
	}
}
