// Stands in for Unity's Debug: log lines are kept in Debug.Logs (the host prints them).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Stand-in: every Log line since start or EngineLoop.Reset, in order.</summary>
        public static List<string> Logs { get; } = new List<string>();

        /// <summary>The stand-in runs as a release build.</summary>
        public static bool isDebugBuild
        {
            get { return false; }
        }

        public static void Log(object message)
        {
            Logs.Add(message == null ? "Null" : message.ToString());
        }
    }
}
