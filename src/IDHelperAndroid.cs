using UnityEngine;

/// <summary>
/// IDHelper
/// </summary>
public static class IDHelperAndroid
{    
    /// <summary>
    /// AndroidIDを返します。※getDeviceIDはSoftBankが取得出来ないのでこれを使う
    /// </summary>	
    public static string AndroidId()
    {    
        // Every value comes through the Android Java bridge, so this works only on Android
        // devices.
        AndroidJavaClass clsUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject objActivity = clsUnity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject objResolver = objActivity.Call<AndroidJavaObject>("getContentResolver");
        AndroidJavaClass clsSecure = new AndroidJavaClass("android.provider.Settings$Secure"); 
        // Reads the android_id entry of Settings.Secure through the current activity's content
        // resolver.
        string ret = clsSecure.CallStatic<string>("getString", objResolver, "android_id");
        return ret;
    }	
    
    
    /// <summary>
    /// IMEIを返します
    /// </summary>	
    public static string IMEI()
    {    
        // Makes a fresh TelephonyManager object and calls getDeviceId on it, not the system
        // service obtained from the context.
        AndroidJavaObject objTelephonyManager = new AndroidJavaObject("android.telephony.TelephonyManager");
        string ret = objTelephonyManager.Call<string>("getDeviceId");
        return ret;
    }	
}
