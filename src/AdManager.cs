/// <summary>
/// Ad state shared between scenes.
/// </summary>
public static class AdManager
{
    /// <summary>
    /// Set once the boot-time interstitial has been dealt with, so a resume may show the top
    /// interstitial again.
    /// </summary>
    public static bool EnableInterstitialTopByResume;
}
