using System.Collections;
using UnityEngine;

using fill;

public class TrackingInitializer : MonoBehaviour
{
    private static readonly string AppsFlayerDevKey = "YOUR_APPSFLYER_DEV_KEY";
    private static readonly string AppleAppID = "YOUR_APPLE_APP_ID";
    private static readonly string AndroidPackageName = "YOUR_ANDROID_PACKAGE_NAME";
    private static readonly string AndoridGCMSenderId = "YOUR_GCM_SENDER_ID";
    bool tokenSent = false;

    void Awake()
	{
        DontDestroyOnLoad(this);
    }

    IEnumerator Start()
    {
        // groupを決める、abtestを以前から取得した人はグループが決まっている
        ABTest.Restore();

        GAWrapper.LogLunchEvent();

        AppsFlyer.setIsDebug(Debug.isDebugBuild);

        AppsFlyer.init(AppsFlayerDevKey);

        #if UNITY_ANDROID
        AppsFlyer.setAppID(AndroidPackageName);
        #elif UNITY_IPHONE
        AppsFlyer.setAppID(AppleAppID);
        #endif

        AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks");

        AppsFlyer.setAppID(IDHelperAndroid.AndroidId());
        AppsFlyer.trackAppLaunch();

        AppsFlyer.setGCMProjectNumber(AndoridGCMSenderId);

        yield return null;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == false)
        {
            GAWrapper.LogResumeEvent();

        }
    }
}
