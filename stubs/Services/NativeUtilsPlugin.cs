// Stands in for the native utilities plug-in: Alert opens the device's native alert, here logged and kept.
using System.Collections.Generic;
using UnityEngine;

public static class NativeUtilsPlugin
{
    /// <summary>
    /// Every alert opened so far (for tests).
    /// </summary>
    public static List<(string Title, string Message)> Alerts { get; } = new List<(string Title, string Message)>();

    public static void Alert(string title, string message)
    {
        Alerts.Add((title, message));
        Debug.Log("Alert: " + title + " / " + message);
    }
}
