/// <summary>
/// A goal of the run that is on while isActive.
/// </summary>
public class TimedGoal
{
    public bool isActive;
}
