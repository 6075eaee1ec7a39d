using UnityEngine;

/// <summary>
/// Helpers for components and their GameObjects.
/// </summary>
public static class TransformUtils
{
    /// <summary>
    /// The component of type T on the component's GameObject, added first when there is none.
    /// </summary>
    public static T GetOrAddComponent<T>(this Component component) where T : Component
    {
        T existing = component.GetComponent<T>();
        return existing != null ? existing : component.gameObject.AddComponent<T>();
    }
}
