/// <summary>
/// Holds the two string labels "A" and "B" as shared read-only constants.
/// </summary>
public static class ABTestValue {
    public static readonly string A = "A";
    public static readonly string B = "B";
}
