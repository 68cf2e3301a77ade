/*
 * Shows an interstitial ad, then loads the scene named Main.
 */
using UnityEngine.SceneManagement;


public static class SceneHelper
{
	public static void LoadMainScene()
	{
        AdSwitcher.ShowInterstitialBackTop();

		SceneManager.LoadScene("Main");
	}
}
