// Stands in for Unity's 2D physics and sprites (Physics2D.OverlapPoint, Collider2D, BoxCollider2D,
// SpriteRenderer): axis-aligned boxes around their objects' positions, unrotated and unscaled.
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        internal abstract bool Contains(Vector2 point);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
        public Vector2 offset { get; set; }

        internal override bool Contains(Vector2 point)
        {
            var centre = transform.position;
            return Mathf.Abs(point.x - centre.x - offset.x) <= size.x / 2f
                && Mathf.Abs(point.y - centre.y - offset.y) <= size.y / 2f;
        }
    }

    public static class Physics2D
    {
        /// <summary>The first enabled collider (in creation order) on an active object that holds the point, or null.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            foreach (var component in EngineLoop.Components)
            {
                if (component is Collider2D collider && collider != null && collider.enabled
                    && collider.gameObject.activeInHierarchy && collider.Contains(point))
                {
                    return collider;
                }
            }
            return null;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }
}
