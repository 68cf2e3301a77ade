/// <summary>
/// Six banner placements, combining top or bottom with left, center or right.
/// </summary>
public enum BannerAdAlign
{
	TopLeft,
	TopCenter,
	TopRight,
	BottomLeft,
	BottomCenter,
	BottomRight
}
