/*
 * Helpers for a Transform's children and localPosition. DestroyChildren queues every child for
 * destruction. Each SetLocal method rewrites one or two components of localPosition, leaves z
 * untouched, and returns the transform for chaining.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static void DestroyChildren(this Transform transform)
    {
        var count = transform.childCount;
        for (var i = 0; i < count; i++)
        {
            // Object.Destroy takes effect at the end of the frame, so childCount and the indices
            // stay stable during the loop, and the children still exist until then.
            Object.Destroy(transform.GetChild(i).gameObject);
        }
    }
    
    public static Transform SetLocalX(this Transform transform, float x)
    {
        var pos = transform.localPosition;
        pos.x = x;
        transform.localPosition = pos;
        return transform;
    }

    public static Transform SetLocalY(this Transform transform, float y)
    {
        var pos = transform.localPosition;
        pos.y = y;
        transform.localPosition = pos;
        return transform;
    }

    public static Transform SetLocalXY(this Transform transform, float x, float y)
    {
        var pos = transform.localPosition;
        pos.x = x;
        pos.y = y;
        transform.localPosition = pos;
        return transform;
    }

}
