using UnityEngine;

namespace fill
{
    /// <summary>
    /// Frames the stage: the main camera looks at the grid's centre and zooms so the whole grid,
    /// plus a margin, fits the screen.
    /// </summary>
    public class GameCamera : MonoBehaviour
    {
        /// <summary>
        /// Cells of room left beside the grid, and above and below it for the header and the ad.
        /// </summary>
        [SerializeField] private float marginX = 1f;
        [SerializeField] private float marginY = 3f;

        /// <summary>
        /// matrix is the grid's width and height in cells; cell (x, y) is at world (x, y), so the
        /// centre is half a cell short of half the size.
        /// </summary>
        public void SetCameraView(Vector2 matrix)
        {
            var camera = Camera.main;
            var z = camera.transform.position.z;
            camera.transform.position = new Vector3((matrix.x - 1f) / 2f, (matrix.y - 1f) / 2f, z);

            // orthographicSize is half the visible height; the visible width is that times the
            // aspect, so the size is whichever of the two needs more room.
            float aspect = (float) Screen.width / Screen.height;
            float halfHeight = (matrix.y + marginY) / 2f;
            float halfWidth = (matrix.x + marginX) / 2f;
            camera.orthographicSize = Mathf.Max(halfHeight, halfWidth / aspect);
        }
    }
}
