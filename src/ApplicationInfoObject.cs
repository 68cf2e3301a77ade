using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// App-wide records kept encrypted in the prefs: the version first installed, the days the app
/// was launched on and the versions already greeted after an update. Changes stay in memory until
/// Save.
/// </summary>
[Serializable]
public class ApplicationInfoObject
{
    private const string SaveKey = "ApplicationInfoObject";

    private static ApplicationInfoObject instance;

    [SerializeField]
    private string installVersion;

    [SerializeField]
    private List<BootRecord> bootRecords = new List<BootRecord>();

    [SerializeField]
    private List<string> updateHistory = new List<string>();

    /// <summary>
    /// The saved records, read once. On the first launch a new set is made with the running
    /// version as the install version, and saved at once.
    /// </summary>
    public static ApplicationInfoObject Instance
    {
        get
        {
            if (instance == null)
            {
                instance = PlayerPrefsSerializer.GetEncryptData<ApplicationInfoObject>(SaveKey);
                if (instance == null)
                {
                    instance = new ApplicationInfoObject { installVersion = fill.Version.BundleVersion };
                    instance.Save();
                }
            }
            return instance;
        }
    }

    public string InstallVersion { get { return installVersion; } }

    public int BootRecordCount()
    {
        return bootRecords.Count;
    }

    public bool ExistBootRecord(BootRecord record)
    {
        return bootRecords.Contains(record);
    }

    /// <summary>
    /// A day already recorded is not added again.
    /// </summary>
    public void AddBootRecord(BootRecord record)
    {
        if (!ExistBootRecord(record))
        {
            bootRecords.Add(record);
        }
    }

    public void AddUpdateHistory(string version)
    {
        if (!HasUpdateHistory(version))
        {
            updateHistory.Add(version);
        }
    }

    public bool HasUpdateHistory(string version)
    {
        return updateHistory.Contains(version);
    }

    public void Save()
    {
        PlayerPrefsSerializer.SetEncryptData(SaveKey, this);
    }
}
