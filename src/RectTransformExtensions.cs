/*
 * Provides fluent helpers that read or change one part of a RectTransform's anchoredPosition or
 * sizeDelta. Each setter copies the Vector2, changes x or y and writes it back, because Vector2 is
 * a struct returned by value and can't be edited through the property. Most setters return the
 * transform for chaining; SetPosition returns nothing.
 */
using UnityEngine;

public static class RectTransformExtensions
{
    /// <summary>
    /// Works on anchoredPosition, which is measured from the anchors rather than from the parent's
    /// pivot like localPosition.
    /// </summary>
    public static RectTransform SetX(this RectTransform rectTransform, float x)
    {
        var pos = rectTransform.anchoredPosition;
        pos.x = x;
        rectTransform.anchoredPosition = pos;
        return rectTransform;
    }

    public static float GetX(this RectTransform rectTransform)
    {
        return rectTransform.anchoredPosition.x;
    }

    public static RectTransform SetY(this RectTransform rectTransform, float y)
    {
        var pos = rectTransform.anchoredPosition;
        pos.y = y;
        rectTransform.anchoredPosition = pos;
        return rectTransform;
    }

    public static float GetY(this RectTransform rectTransform)
    {
        return rectTransform.anchoredPosition.y;
    }

    /// <summary>
    /// Returns nothing, so it can't sit in the middle of a chain.
    /// </summary>
    public static void SetPosition(this RectTransform rectTransform, float x, float y)
    {
        var pos = rectTransform.anchoredPosition;
        pos.x = x;
        pos.y = y;
        rectTransform.anchoredPosition = pos;
    }

    public static Vector2 GetPosition(this RectTransform rectTransform)
    {
        return rectTransform.anchoredPosition;
    }

    /// <summary>
    /// Relative move: an x of 10 plus 5 becomes 15.
    /// </summary>
    public static RectTransform AddX(this RectTransform rectTransform, float x)
    {
        var pos = rectTransform.anchoredPosition;
        pos.x += x;
        rectTransform.anchoredPosition = pos;
        return rectTransform;
    }

    public static RectTransform AddY(this RectTransform rectTransform, float y)
    {
        var pos = rectTransform.anchoredPosition;
        pos.y += y;
        rectTransform.anchoredPosition = pos;
        return rectTransform;
    }

    /// <summary>
    /// Reads the width from sizeDelta and changes nothing.
    /// </summary>
    public static float GetWidth(this RectTransform rectTransform)
    {
        return rectTransform.sizeDelta.x;
    }

    /// <summary>
    /// Writes x into sizeDelta.x and returns the transform for chaining.
    /// </summary>
    public static RectTransform SetWidth(this RectTransform rectTransform, float x)
    {
        var size = rectTransform.sizeDelta;
        size.x = x;
        rectTransform.sizeDelta = size;
        return rectTransform;
    }

    /// <summary>
    /// sizeDelta equals the on-screen height only when both vertical anchors coincide; with
    /// stretched anchors it is the difference from the anchor rectangle.
    /// </summary>
    public static float GetHeight(this RectTransform rectTransform)
    {
        return rectTransform.sizeDelta.y;
    }

    public static RectTransform SetHeight(this RectTransform rectTransform, float y)
    {
        var size = rectTransform.sizeDelta;
        size.y = y;
        rectTransform.sizeDelta = size;
        return rectTransform;
    }

    public static Vector2 GetSize(this RectTransform rectTransform)
    {
        return rectTransform.sizeDelta;
    }

}
