// Stands in for Unity's platform side (Application, SystemLanguage, NetworkReachability, Screen,
// RemoteSettings): a phone-sized device whose language and network the host and tests set; there is
// no remote-settings server, so every remote value is its default.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        Chinese,
        ChineseSimplified,
        ChineseTraditional,
        English,
        French,
        German,
        Italian,
        Japanese,
        Korean,
        Portuguese,
        Russian,
        Spanish,
        Unknown
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>The device's language; settable by the host and tests.</summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        /// <summary>The device's network; settable by the host and tests.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int targetFrameRate { get; set; } = -1;

        public static string bundleIdentifier
        {
            get { return "com.taldanor.fill"; }
        }

        /// <summary>No browser or store app here: the page the player would see is logged.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Open URL: " + url);
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        public static int GetInt(string key, int defaultValue = 0)
        {
            return defaultValue;
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            return defaultValue;
        }

        /// <summary>No server answers, so the settings stay as they are and Updated is raised at once.</summary>
        public static void CallOnUpdate()
        {
            if (Updated != null)
            {
                Updated();
            }
        }
    }
}
