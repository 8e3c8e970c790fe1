/*
 * Lets code test for a component without holding on to it.
 */
using UnityEngine;

public static class TransformExtension
{
    public static bool HasComponent<T>(this Transform transform) where T : Component
    {
        return transform.GetComponent<T>() != null;
    }
}
