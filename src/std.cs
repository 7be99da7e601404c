public static class std
{
    /// <summary>
    /// A string constant, so it can join other constants in const string expressions.
    /// </summary>
    public const string tab = "\t";
}
