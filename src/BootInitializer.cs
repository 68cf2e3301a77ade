using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Sits in the first scene and sets the game going once per launch: ads, the main scene, then the
/// update bonus followed by the daily bonus.
/// </summary>
public class BootInitializer : MonoBehaviour
{
    private void Start()
    {
        // The flag lives only in memory, so a remove-ads item bought in an earlier run is read back
        // from the saved items here.
        AdSwitcher.HasRemoveAdsItem = ItemInfoObject.Instance.HasRemoveAdsItem;
        AdSwitcher.Initialize();

        SceneManager.LoadScene("Main");

        // Subscribed before Execute so a command that finishes at once still starts the daily
        // bonus; the daily bonus waits for the update dialog when one is shown.
        UpdateInfoCommand.OnCommandCompleteAsObservable()
            .Subscribe(_ => { }, () => DailyBonusCommand.Execute());
        UpdateInfoCommand.Execute();
    }
}
