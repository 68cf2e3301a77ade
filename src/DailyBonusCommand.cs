/*
 * Grants a daily bonus on the first run of each new boot record, until DailyBonusDaysCount records
 * exist. It shows the bonus dialog, stores the record, adds one hint and plays a sound.
 */
using System;
using fill;
using Belravio;
using UnityEngine;

public static class DailyBonusCommand
{
    public static int DailyBonusDaysCount = 7;

    public static void Execute()
    {
        var applicationInfoObj = ApplicationInfoObject.Instance;
        var bootRecordCount = applicationInfoObj.BootRecordCount();
        
        //all bonuses have been completed
        if (bootRecordCount >= DailyBonusDaysCount) { return; }

        // Built from the current time and compared with stored records. For example, with 3
        // records and no match, the dialog gets 3 and the count becomes 4. After 7 records the
        // earlier check stops every later call.
        var bootRecord = new BootRecord(DateTime.Now);
        if (applicationInfoObj.ExistBootRecord(bootRecord)) { return; }

        DialogManager.Instance.ShowDailyBonusDialog(bootRecordCount);

        applicationInfoObj.AddBootRecord(bootRecord);
        applicationInfoObj.Save();

        var itemInfoObj = ItemInfoObject.Instance;
        itemInfoObj.AddHintItem(1);
        itemInfoObj.Save();
        SoundManager.Instance.PlaySE("se_get_hint");
    }
}
