/// <summary>
/// Named waves of time.
/// </summary>
public static class EaseManager
{
    // "triangle", the only wave asked for, climbs from 0 to amplitude over half a period and falls
    // back over the other half. The wave reads only the time, so spline and duration are not used.
    public static float Evaluate(string wave, FRBOSpline spline, float time, float duration, float amplitude, float period)
    {
        float phase = time / period % 1f;
        return amplitude * (1f - System.Math.Abs(phase * 2f - 1f));
    }
}
