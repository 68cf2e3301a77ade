// Stands in for the AppsFlyer attribution SDK: no attribution server, so calls are only kept
// and no conversion data ever comes back.
using System.Collections.Generic;

public static class AppsFlyer
{
    /// <summary>
    /// Every call made so far as "method argument" (for tests).
    /// </summary>
    public static List<string> Calls { get; } = new List<string>();

    public static void setIsDebug(bool shouldEnable)
    {
        Calls.Add("setIsDebug " + shouldEnable);
    }

    public static void init(string devKey)
    {
        Calls.Add("init " + devKey);
    }

    public static void setAppID(string appId)
    {
        Calls.Add("setAppID " + appId);
    }

    public static void loadConversionData(string callbackObject)
    {
        Calls.Add("loadConversionData " + callbackObject);
    }

    public static void trackAppLaunch()
    {
        Calls.Add("trackAppLaunch");
    }

    public static void setGCMProjectNumber(string projectNumber)
    {
        Calls.Add("setGCMProjectNumber " + projectNumber);
    }
}
