/*
 * Grants a one-time hint bonus after a version change and signals when that work is done. A player
 * with no cleared stages only records the version; a version already in the history completes at
 * once. Otherwise the version is recorded, five hints are added and saved, and completion waits
 * for the update dialog to be destroyed. Completion goes through a static Subject that does not
 * replay, so subscribe before calling Execute; late subscribers receive only the completion.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

public class UpdateInfoCommand
{
    private static readonly Subject<Unit> OnCommandComplete = new Subject<Unit>();
    private static readonly int UpdateBonusHintCount = 5;

    public static void Execute()
    {
        var info = ApplicationInfoObject.Instance;
        // No stage cleared yet counts as a fresh install, so the version is recorded without any
        // bonus.
        if (fill.PreferenceManager.StageCompleteCountOfAll == 0)
        {
            info.AddUpdateHistory(fill.Version.BundleVersion);
            info.Save();

            OnCompleted();
            return;
        }

        if (info.HasUpdateHistory(fill.Version.BundleVersion))
        {
            OnCompleted();
            return;
        }
        // The version is recorded before the bonus, so a later Execute for this version takes the
        // early return above.
        info.AddUpdateHistory(fill.Version.BundleVersion);
        info.Save();

        var itemInfo = ItemInfoObject.Instance;
        itemInfo.AddHintItem(UpdateBonusHintCount);
        itemInfo.Save();

        var dialog = DialogManager.Instance.ShowUpdateInfoDialog();
        dialog.OnDestroyAsObservable()
            .Subscribe(_ =>
            { 
                OnCompleted();
            });
    }

    /// <summary>
    /// OnNext followed by OnCompleted ends the Subject, so it can deliver only one signal per app
    /// run.
    /// </summary>
    private static void OnCompleted()
    {
        OnCommandComplete.OnNext(Unit.Default);
        OnCommandComplete.OnCompleted();
    }

    public static IObservable<Unit> OnCommandCompleteAsObservable()
    {
        return OnCommandComplete;
    }

}
