using UnityEngine;

/// <summary>
/// Button that inherits from <see cref="UIButton"/>
/// in order to use <c>Unity3D</c>'s function.
/// </summary>
public class UIDunderButton : UIButton
{
    /// <summary>
    /// Called at start.
    /// </summary>
	private void Start()
	{
		// EZ GUI setup runs first, then the collider follows whether this component is enabled.
		base.Start();
		this.collider.enabled = this.enabled;
	}

    /// <summary>
    /// Override method for setting button state.
    /// </summary>
    /// <param name="s">new state</param>
	public override void SetControlState(UIButton.CONTROL_STATE s)
	{
        // The requested state is applied before the grouped, selected-by-default ACTIVE case is
        // checked.
        base.SetControlState(s);
		if (this.isEnabled && this.group != null && s == UIButton.CONTROL_STATE.ACTIVE && IsSelectedByDefault)
			base.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
		else
			base.SetControlState(s);
	}
}
