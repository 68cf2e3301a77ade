/*
 * Lets a component toggle its GameObject without a prior null check.
 */
using UnityEngine;

public static class MonoBehaviourExtensions
{
    public static void SetActive(this MonoBehaviour monoBehaviour, bool active)
    {
        // Unity's overloaded equality also treats a destroyed component as null, so such calls do
        // nothing.
        if (monoBehaviour == null)
        {
            return;
        }
        monoBehaviour.gameObject.SetActive(active);
    }
}
