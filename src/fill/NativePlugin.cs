using UnityEngine;
using System.Runtime.InteropServices;

namespace fill
{
    public static class NativePlugin
    {
        /// <summary>
        /// The Java class must exist in the Android plugin under exactly this name or the calls
        /// fail at runtime.
        /// </summary>
        private const string JavaClassName = "com.taldanor.fill.lib.NativePlugin";

        /// <summary>
        /// These native entry points serve the public methods below on iOS, where there is no
        /// Android class.
        /// </summary>
        [DllImport("__Internal")]
        private static extern float _getDisplayResolutionScale();

        [DllImport("__Internal")]
        private static extern void _postShare(string message, string imageURL);

        public static float GetDisplayResolutionScale()
        {
#if UNITY_IOS
            return _getDisplayResolutionScale();
#else
            // The using block releases the Java class reference after each call.
            using (var clazz = new AndroidJavaClass(JavaClassName))
            {
               return clazz.CallStatic<float>("getDisplayResolutionScale");
            }
#endif
        }
        
        public static void PostShare(string message, string imageURL)
        {
#if UNITY_IOS
            _postShare(message, imageURL);
#else
            using (var clazz = new AndroidJavaClass(JavaClassName))
            {
                clazz.CallStatic("postShare", message, imageURL);
            }
#endif
        }
    }
}
