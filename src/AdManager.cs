using UnityEngine;

/// <summary>
/// Ad state shared between scenes; kept in the first scene, it shows the top interstitial when the
/// app comes back from the background.
/// </summary>
public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Set once the boot-time interstitial has been dealt with, so a resume may show the top
    /// interstitial again.
    /// </summary>
    public static bool EnableInterstitialTopByResume;

    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus && EnableInterstitialTopByResume)
        {
            AdSwitcher.ShowInterstitialTop();
        }
    }
}
