using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// Daily bonus dialog showing which bonus day this is; OK destroys it.
/// </summary>
public class DailyBonusDialog : MonoBehaviour
{
    [SerializeField]
    private Text dayText;
    [SerializeField]
    private Button okButton;

    public void Start()
    {
        okButton.OnClickAsObservable()
            .Subscribe(_ =>
            {
                fill.SoundManager.Instance.PlaySE(fill.SoundConst.SE_Select);
                fill.GAWrapper.LogDailyBonusEvent();
                Destroy(this.gameObject);
            });
    }

    public IObservable<Unit> OnOkClickAsObservable()
    {
        return okButton.OnClickAsObservable();
    }

    /// <summary>
    /// dayOfSeven counts from 0; day 0 shows as "1 / 7".
    /// </summary>
    public void SetDay(int dayOfSeven)
    {
        dayText.text = string.Format("{0} / {1}", dayOfSeven + 1, DailyBonusCommand.DailyBonusDaysCount);
    }
}
