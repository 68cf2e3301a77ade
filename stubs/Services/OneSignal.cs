// Stands in for the OneSignal push SDK: no push server, so init is only kept and no
// notification ever arrives.
using System;

public static class OneSignal
{
    public enum LOG_LEVEL
    {
        NONE,
        DEBUG
    }

    private static LOG_LEVEL logLevel;
    private static LOG_LEVEL visualLevel;
    private static Action<OSNotificationOpenedResult> notificationOpened;

    /// <summary>
    /// The app id and project number of the last finished init (for tests).
    /// </summary>
    public static string AppId { get; private set; }
    public static string GoogleProjectNumber { get; private set; }

    public static UnityBuilder StartInit(string appId, string googleProjectNumber)
    {
        return new UnityBuilder(appId, googleProjectNumber);
    }

    public static void SetLogLevel(LOG_LEVEL logLevel, LOG_LEVEL visualLevel)
    {
        OneSignal.logLevel = logLevel;
        OneSignal.visualLevel = visualLevel;
    }

    public class UnityBuilder
    {
        private readonly string appId;
        private readonly string googleProjectNumber;
        private Action<OSNotificationOpenedResult> opened;

        internal UnityBuilder(string appId, string googleProjectNumber)
        {
            this.appId = appId;
            this.googleProjectNumber = googleProjectNumber;
        }

        public UnityBuilder HandleNotificationOpened(Action<OSNotificationOpenedResult> handler)
        {
            opened = handler;
            return this;
        }

        public void EndInit()
        {
            AppId = appId;
            GoogleProjectNumber = googleProjectNumber;
            notificationOpened = opened;
        }
    }
}

/// <summary>
/// A notification the player opened; none arrives here.
/// </summary>
public class OSNotificationOpenedResult
{
}
