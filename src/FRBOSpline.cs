/// <summary>
/// Curve settings for EaseManager.
/// </summary>
public class FRBOSpline
{
    // Length of one whole cycle of a named wave, in the caller's time units.
    public const float total = 1f;
}
