public static class EnumHelper
{
    public enum CaseStyle { Human }

    // Human: "TOTAL_FLIGHTS" reads "Total flights".
    public static string Convert<T>(T value, CaseStyle style)
    {
        // style is not read; every value gets the Human form.
        string name = value.ToString().Replace('_', ' ').ToLowerInvariant();
        return name.Length == 0 ? name : char.ToUpperInvariant(name[0]) + name.Substring(1);
    }
}
