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
        /// These native entry points are declared but the public methods below call only the
        /// Android class.
        /// </summary>
        [DllImport("__Internal")]
        private static extern float _getDisplayResolutionScale();

        [DllImport("__Internal")]
        private static extern void _postShare(string message, string imageURL);

        public static float GetDisplayResolutionScale()
        {
            // The using block releases the Java class reference after each call.
            using (var clazz = new AndroidJavaClass(JavaClassName))
            {
               return clazz.CallStatic<float>("getDisplayResolutionScale");
            }
        }
        
        public static void PostShare(string message, string imageURL)
        {
            using (var clazz = new AndroidJavaClass(JavaClassName))
            {
                clazz.CallStatic("postShare", message, imageURL);
            }
        }
    }
}
