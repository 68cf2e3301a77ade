using System.Globalization;
using UnityEngine;

/// <summary>
/// PlayerPrefHelper
/// </summary>
public static class PlayerPrefHelper
{	
    public static void SetBool(string key, bool value)
    {
        // Stored as an int, 1 for true and 0 for false.
        PlayerPrefs.SetInt(key, (value ? 1 : 0));
    }
	
    public static bool GetBool(string key)
    {
        // Only exactly 1 reads as true; a missing key reads as false.
        return PlayerPrefs.GetInt(key, 0) == 1;
    }
	
    /**
    * Since PlayerPref is basically float or int or string,
    * I need to cast double to string to save.
    */
    public static void SetDouble(string key, double value)
    {
        PlayerPrefs.SetString(key, DoubleToString(value));
    }
	
    /**
    * Since PlayerPref is basically float or int or string,
    * I need to cast to double from string.
    */
    public static double GetDouble(string key, double defaultValue)
    {
        string str = DoubleToString(defaultValue);
        return StringToDouble(PlayerPrefs.GetString(key, str));
    }
	
    /**
    * Since PlayerPref is basically float or int or string,
    * I need to cast to double from string.
    */
    public static double GetDouble(string key)
    {
        return GetDouble(key, 0.0);
    }
	
    /**
    * Since PlayerPref is basically float or int or string,
    * I need to cast double to string to save.
    */
    private static string DoubleToString(double target)
    {
        // The round-trip format keeps every digit, so the saved value parses back to the same
        // double; the invariant culture keeps the decimal mark the same on every device.
        return target.ToString("R", CultureInfo.InvariantCulture);
    }
	
    /**
    * Since PlayerPref is basically float or int or string,
    * I need to cast to double from string.
    */
    private static double StringToDouble(string target)
    {
        if (string.IsNullOrEmpty(target))
        {
            return 0.0;
        }
        // Parses with the invariant culture it was saved with.
        return double.Parse(target, CultureInfo.InvariantCulture);
    }
}
