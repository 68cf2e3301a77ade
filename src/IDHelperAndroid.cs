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
        // Each bridge object is disposed on return, which releases its Java reference.
        using AndroidJavaClass clsUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject objActivity = clsUnity.GetStatic<AndroidJavaObject>("currentActivity");
        using AndroidJavaObject objResolver = objActivity.Call<AndroidJavaObject>("getContentResolver");
        using AndroidJavaClass clsSecure = new AndroidJavaClass("android.provider.Settings$Secure"); 
        // Reads the android_id entry of Settings.Secure through the current activity's content
        // resolver.
        return clsSecure.CallStatic<string>("getString", objResolver, "android_id");
    }	
    
    
    /// <summary>
    /// IMEIを返します
    /// </summary>	
    public static string IMEI()
    {    
        // The TelephonyManager has no public constructor; it is the current activity's "phone"
        // system service.
        using AndroidJavaClass clsUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject objActivity = clsUnity.GetStatic<AndroidJavaObject>("currentActivity");
        using AndroidJavaObject objTelephonyManager = objActivity.Call<AndroidJavaObject>("getSystemService", "phone");
        return objTelephonyManager.Call<string>("getDeviceId");
    }	
}
