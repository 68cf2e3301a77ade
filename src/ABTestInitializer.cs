/*
 * Sets up one A/B test for movie hints and keeps its state in step with a remote integer setting.
 * It does this only once AppsFlyerStatus is Organic. Start restores saved test data and registers
 * the test with values A and B if it is absent. It then either activates at once or waits for the
 * status property to change. Activation hooks RemoteSettings.Updated. Each update first shows a
 * one-off error dialog with a hint refund, then copies the remote value into the test state.
 */
using System;
using System.Collections.Generic;
using fill;
using UniRx;
using UnityEngine;

public class ABTestInitializer : MonoBehaviour
{
    public static readonly string ABTestMovieHint = "ABTestMovieHint";
    public static readonly string RemoteKeyABTestMovieHint = "RemoteKeyABTestMovieHint";
    /// <summary>
    /// Gates all of Start: when false the component does nothing and the object is not kept across
    /// scene loads.
    /// </summary>
    private static readonly bool EnableABTest = false;
    /// <summary>
    /// Number of hints granted together with the error dialog.
    /// </summary>
    private static int HintCount = 5;
    public static Action OnABTestStateUpdate;

    private void Start()
    {
        if (!EnableABTest) { return; }

        // Kept across scene loads so the RemoteSettings handler and the status subscription
        // outlive the current scene.
        DontDestroyOnLoad(this);
        ABTest.Restore();

        // Registering only when absent keeps a restored test, and the state already assigned to
        // it, from being replaced.
        if (!ABTest.HasTest(ABTestMovieHint))
        {
            ABTest.RegisterTest(ABTestMovieHint, new List<string>
                {
                    ABTestValue.A,
                    ABTestValue.B
                }
            );
        }

        ResolveAppsFlyerStatus();
    }

    private void ResolveAppsFlyerStatus()
    {
        var instance = MetricsInfoObject.Instance;

        if (instance.AppsFlyerStatus == AppsFlyerStatusConst.Organic)
        {
            ActivateABTest();
        }
        else if (String.IsNullOrEmpty(instance.AppsFlyerStatus))
        {
            // An empty status may be filled in later, so this waits for it and activates only if
            // the new value is Organic. Any other non-empty status leaves the test inactive.
            instance.OnPropertyChangeAsObservable().Where(propName => propName == "AppsFlyerStatus").Subscribe(propName =>
                {
                    if (instance.AppsFlyerStatus == AppsFlyerStatusConst.Organic)
                    {
                        ActivateABTest();
                    }
                }
            );
        }
    }

    private void ActivateABTest()
    {
        // The handler is attached before CallOnUpdate so the Updated event that request produces
        // is not missed.
        RemoteSettings.Updated += OnUpdateABTestMovieHint;

        RemoteSettings.CallOnUpdate();
    }

    private void OnUpdateABTestMovieHint()
    {
        // The error dialog is checked before the state is overwritten by the new remote value.
        ShowABTestErrorDialogIfExist();
        UpdateABTestState();
    }

    private void ShowABTestErrorDialogIfExist()
    {
        var testNamesToNotify = ABTest.GetErrorTestToNotify();

        if (testNamesToNotify == null) { return; }

        for (var i = 0; i < testNamesToNotify.Count; i ++)
        {
            // The return below leaves the whole method, so a user on the default value is not
            // marked notified and later names in the list are skipped.
            if (testNamesToNotify[i] == ABTestMovieHint)
            {
                //if the user has the default value then skip dialog
                if (ABTest.GetUserStringProperty(ABTestMovieHint) == ABTest.GetDefaultStringProperty(ABTestMovieHint)) { return; }

                ABTest.SetNotified(ABTestMovieHint);
                ABTest.Save();

                var textMaster = TextManager.Instance;

                DialogManager.Instance.ShowInfoDialog(
                    textMaster[TextData.sorry_title],
                    textMaster[TextData.ab_test_hint_button_error],
                    true
                );

                var itemInfoObject = ItemInfoObject.Instance;
                itemInfoObject.AddHintItem(HintCount);
                itemInfoObject.Save();
            }
        }
    }

    private void UpdateABTestState()
    {
        // Unity's RemoteSettings.GetInt yields 0 when the key is not present, and that 0 is then
        // converted to a state like any other value.
        var ab = RemoteSettings.GetInt(RemoteKeyABTestMovieHint);

        var nextState = EnumHelper.FromInt<ABTest.ABTestState>(ab);
        var curState = ABTest.GetTestState(ABTestMovieHint);

        // Only a changed state is written and saved.
        if (curState != nextState)
        {
            ABTest.SetTestState(ABTestMovieHint, nextState);
            ABTest.Save();
        }
    }
}
