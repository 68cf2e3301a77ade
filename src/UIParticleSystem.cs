using UnityEngine;

/// <summary>
/// Effect shown on the UI at a screen point, for example the burst over a cleared stage's star.
/// The burst itself is art; here the object is only placed and shown.
/// </summary>
public class UIParticleSystem : MonoBehaviour
{
    /// <summary>
    /// The layer the effect is put under when played.
    /// </summary>
    public RectTransform Parent { get; set; }

    /// <summary>
    /// Where the effect starts, in screen pixels.
    /// </summary>
    public Vector2 ScreenSpaceStartPoint { get; set; }

    public void Play()
    {
        transform.SetParent(Parent, false);
        // On an overlay canvas world space is screen space.
        transform.position = ScreenSpaceStartPoint;
        gameObject.SetActive(true);
    }
}
