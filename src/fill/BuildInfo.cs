/*
 * Holds the app's fixed build identity and version numbers as static read-only values.
 */
namespace fill
{
    public static class BuildInfo
    {
        public static readonly string BundleIdentifier = "com.taldanor.fill";
        public static readonly string BundleVersion = "2.1.2";
        public static readonly int AndroidVersionCode = 24;
    }
}
