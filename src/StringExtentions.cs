public static class StringExtentions
{
    /// <summary>
    /// Wraps the text in a rich-text color tag; colorHex goes in unchanged, e.g. "#ff0000".
    /// </summary>
    public static string AppendColorTag(this string text, string colorHex)
    {
        return string.Format("<color={0}>{1}</color>", colorHex, text);
    }

    /// <summary>
    /// Wraps the text in a bold tag built from the format string as written.
    /// </summary>
    public static string AppendBoldTag(this string text)
    {
        return string.Format("<bold>{0}</bold>", text);
    }
}
