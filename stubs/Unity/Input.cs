// Stands in for Unity's touch input (Input, Touch, TouchPhase): there is no touch screen, so the
// host and tests set the one touch the game sees, phase by phase.
using System;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static Touch? touch;

        public static bool multiTouchEnabled { get; set; } = true;

        public static int touchCount
        {
            get { return touch.HasValue ? 1 : 0; }
        }

        public static Touch GetTouch(int index)
        {
            if (index != 0 || !touch.HasValue)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return touch.Value;
        }

        /// <summary>Stand-in: the touch the game sees from the next frame on, until ClearTouch.</summary>
        public static void SetTouch(Vector2 screenPosition, TouchPhase phase)
        {
            touch = new Touch { position = screenPosition, phase = phase };
        }

        /// <summary>Stand-in: no finger on the screen from the next frame on.</summary>
        public static void ClearTouch()
        {
            touch = null;
        }
    }
}
