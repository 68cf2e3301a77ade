// Stands in for Unity's Time: simulated time that advances only as EngineLoop steps frames.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Frames stepped since start or EngineLoop.Reset.</summary>
        public static int frameCount
        {
            get { return EngineLoop.Frame; }
        }

        /// <summary>Simulated seconds at the start of this frame.</summary>
        public static float time
        {
            get { return (float)(EngineLoop.Frame * (double)EngineLoop.FrameTime); }
        }

        public static float realtimeSinceStartup
        {
            get { return time; }
        }

        public static float deltaTime
        {
            get { return EngineLoop.FrameTime; }
        }
    }
}
