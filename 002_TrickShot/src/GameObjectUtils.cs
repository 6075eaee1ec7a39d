/*
 * Thin wrappers over Object.Instantiate. The overload that takes a position and rotation applies
 * them only in play mode. Outside play mode it creates the copy under the parent with the prefab's
 * own transform values.
 */
using UnityEngine;

public static class GameObjectUtils
{
    public static Object InstantiatePrefab(Object original)
    {
        return Object.Instantiate(original);
    }

    public static Object InstantiatePrefab(Object original, Transform parent)
    {
        return Object.Instantiate(original, parent);
    }
    public static T InstantiatePrefab<T>(T original, Transform parent) where T : Object
    {
        return Object.Instantiate(original, parent);
    }

    public static T InstantiatePrefab<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
    {
        if (Application.isPlaying)
        {
            return Object.Instantiate(original, position, rotation, parent);
        }

        return Object.Instantiate(original, parent);
    }
}
