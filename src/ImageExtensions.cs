using UnityEngine.UI;

public static class ImageExtensions
{
    /// <summary>
    /// Changes only the alpha of the image colour; red, green and blue stay as they are.
    /// </summary>
    public static void SetAlpha(this Image image, float alpha)
    {
        var color = image.color;
        color.a = alpha;
        image.color = color;
    }
}
