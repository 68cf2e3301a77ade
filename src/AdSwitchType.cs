/// <summary>
/// Selects one of two ad switching modes: Ratio or Rotate.
/// </summary>
public enum AdSwitchType
{
    Ratio,
    Rotate
}
