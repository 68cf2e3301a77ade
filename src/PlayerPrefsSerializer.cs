/*
 * Stores objects as JSON strings under a key, either in plain PlayerPrefs or through
 * CryptPlayerPrefs. The setters catch any exception from serializing or storing and return false
 * instead of throwing. The getters catch nothing.
 */
using UnityEngine;

public static class PlayerPrefsSerializer
{
    public static T GetData<T>(string key)
    {
        // A key that was never set reads as an empty string.
        var data = PlayerPrefs.GetString(key);
        return JsonUtility.FromJson<T>(data);
    }

    public static bool SetData<T>(string key, T data)
    {
        System.Exception error = null;
        try
        {
            var dataStr = JsonUtility.ToJson(data);
            // The value is written through PlayerPrefs.SetString only; nothing here calls
            // PlayerPrefs.Save.
            PlayerPrefs.SetString(key, dataStr);
        }
        catch (System.Exception e)
        {
            error = e;
        }
        return error == null;
    }

    public static T GetEncryptData<T>(string key)
    {
        var data = Belravio.CryptPlayerPrefs.GetString(key, string.Empty);
        return JsonUtility.FromJson<T>(data);
    }

    public static bool SetEncryptData<T>(string key, T data)
    {
        System.Exception error = null;
        try
        {
            var dataStr = JsonUtility.ToJson(data);
            Belravio.CryptPlayerPrefs.SetString(key, dataStr);
        }
        catch (System.Exception e)
        {
            error = e;
        }
        return error == null;
    }
}
