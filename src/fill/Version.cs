/*
 * Holds the app's bundle identifier, version string and Android version code as fixed values;
 * UpdateInfoCommand keys its update history on BundleVersion.
 */
using UnityEngine;

namespace fill
{
    public static class Version
    {
        public static readonly string BundleIdentifier = "com.taldanor.fill";
        public static readonly string BundleVersion = "2.2.1";
        public static readonly int AndroidVersionCode = 40;
    }
}
