using System;
using UniRx;
using UnityEngine;

/// <summary>
/// Attribution details kept encrypted in the prefs; a change of AppsFlyerStatus is saved at once
/// and announced by property name.
/// </summary>
[Serializable]
public class MetricsInfoObject
{
    private const string SaveKey = "MetricsInfoObject";

    private static MetricsInfoObject instance;

    [SerializeField]
    private string appsFlyerStatus = string.Empty;

    [SerializeField]
    private string conversionValue = string.Empty;

    private readonly Subject<string> propertyChange = new Subject<string>();

    /// <summary>
    /// The saved details, read once; a new empty set when nothing is saved.
    /// </summary>
    public static MetricsInfoObject Instance
    {
        get
        {
            if (instance == null)
            {
                instance = PlayerPrefsSerializer.GetEncryptData<MetricsInfoObject>(SaveKey) ?? new MetricsInfoObject();
            }
            return instance;
        }
    }

    /// <summary>
    /// Empty while attribution is unresolved, otherwise one of AppsFlyerStatusConst.
    /// </summary>
    public string AppsFlyerStatus
    {
        get { return appsFlyerStatus; }
        set
        {
            if (AppsFlyerStatus == (value ?? string.Empty))
            {
                return;
            }
            appsFlyerStatus = value ?? string.Empty;
            PlayerPrefsSerializer.SetEncryptData(SaveKey, this);
            propertyChange.OnNext("AppsFlyerStatus");
        }
    }

    /// <summary>
    /// The recorded attribution text; empty while none is known.
    /// </summary>
    public string ConversionValue()
    {
        return conversionValue;
    }

    /// <summary>
    /// Emits the name of each property whose value changed.
    /// </summary>
    public IObservable<string> OnPropertyChangeAsObservable()
    {
        return propertyChange;
    }
}
