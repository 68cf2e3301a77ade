/*
 * Reports a fixed platform: IsAndroid is always true and IsIOS always false.
 */
using UnityEngine;

public class RuntimeHelper
{
    public static bool IsIOS { get { return false; } }
    public static bool IsAndroid { get { return true; } }
}
