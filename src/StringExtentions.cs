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
    /// Wraps the text in a rich-text bold tag.
    /// </summary>
    public static string AppendBoldTag(this string text)
    {
        return string.Format("<b>{0}</b>", text);
    }
}
