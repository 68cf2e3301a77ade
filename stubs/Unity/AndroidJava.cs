// Stands in for Unity's Android Java bridge (AndroidJavaObject, AndroidJavaClass): no Java VM, so a
// small device side answers the classes and methods the game names; anything else throws, as the
// real bridge does for a class or method it cannot find.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private const string UnityPlayer = "com.unity3d.player.UnityPlayer";
        private const string Activity = "android.app.Activity";
        private const string ContentResolver = "android.content.ContentResolver";
        private const string SecureSettings = "android.provider.Settings$Secure";
        private const string TelephonyManager = "android.telephony.TelephonyManager";
        private const string GamePlugin = "com.taldanor.fill.lib.NativePlugin";

        // The device's ANDROID_ID: 16 hex digits, chosen once per run.
        private static string androidId;

        private readonly string className;

        // Used by AndroidJavaClass and for objects the device side hands out.
        private protected AndroidJavaObject(string className)
        {
            this.className = className;
        }

        // The classes this device has.
        private protected static bool Known(string className)
        {
            return new[] { UnityPlayer, Activity, ContentResolver, SecureSettings, TelephonyManager, GamePlugin }.Contains(className);
        }

        public void Dispose()
        {
        }

        public void Call(string methodName, params object[] args)
        {
            Answer(false, methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return (T)Answer(false, methodName, args);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Answer(true, methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)Answer(true, methodName, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == UnityPlayer && fieldName == "currentActivity")
            {
                return (T)(object)new AndroidJavaObject(Activity);
            }
            throw Missing("field", fieldName);
        }

        private object Answer(bool isStatic, string method, object[] args)
        {
            switch ((isStatic ? "static " : "") + className + "." + method)
            {
                case Activity + ".getContentResolver":
                    return new AndroidJavaObject(ContentResolver);
                case Activity + ".getSystemService":
                    return (string)args[0] == "phone" ? new AndroidJavaObject(TelephonyManager) : null;
                case "static " + SecureSettings + ".getString":
                    var resolver = args.ElementAtOrDefault(0) as AndroidJavaObject;
                    if (resolver == null || resolver.className != ContentResolver)
                    {
                        throw new ArgumentException("Settings.Secure.getString needs a ContentResolver");
                    }
                    return (string)args[1] == "android_id" ? AndroidId() : null;
                case TelephonyManager + ".getDeviceId":
                    // This device has no telephony, so it has no device id.
                    return null;
                case "static " + GamePlugin + ".getDisplayResolutionScale":
                    // Screen is the display itself here: the game renders at its full resolution.
                    return 1f;
                case "static " + GamePlugin + ".postShare":
                    Debug.Log("Share sheet: " + args[0] + " " + args[1]);
                    return null;
            }
            throw Missing("method", method);
        }

        private Exception Missing(string kind, string name)
        {
            return new InvalidOperationException("java.lang.NoSuchMethodError: no " + kind + " " + name + " in " + className);
        }

        private static string AndroidId()
        {
            if (androidId == null)
            {
                var random = new System.Random();
                androidId = string.Concat(Enumerable.Range(0, 16).Select(_ => "0123456789abcdef"[random.Next(16)]));
            }
            return androidId;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
            if (!Known(className))
            {
                throw new InvalidOperationException("java.lang.ClassNotFoundException: " + className);
            }
        }
    }
}
