// Stands in for Unity's Camera and RectTransformUtility: an orthographic camera looking down the
// z axis at the world, mapping it onto the stand-in Screen (the view's height is
// 2 * orthographicSize world units, centred on the camera's position).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Half the view's height in world units.</summary>
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        // World units per screen pixel.
        private float UnitsPerPixel
        {
            get
            {
                return 2f * orthographicSize / Screen.height;
            }
        }

        /// <summary>Screen pixels to world; z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var eye = transform.position;
            var scale = UnitsPerPixel;
            return new Vector3(
                eye.x + (position.x - Screen.width / 2f) * scale,
                eye.y + (position.y - Screen.height / 2f) * scale,
                eye.z + position.z);
        }

        /// <summary>World to screen pixels; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var eye = transform.position;
            var scale = UnitsPerPixel;
            return new Vector3(
                Screen.width / 2f + (position.x - eye.x) / scale,
                Screen.height / 2f + (position.y - eye.y) / scale,
                position.z - eye.z);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>With no camera (an overlay canvas) world positions are already screen pixels.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null)
            {
                return new Vector2(worldPoint.x, worldPoint.y);
            }
            var screen = cam.WorldToScreenPoint(worldPoint);
            return new Vector2(screen.x, screen.y);
        }
    }
}
