using UnityEngine;

/// <summary>
/// Helpers to build objects under a transform and to reuse a component already there.
/// </summary>
public static class TransformUtils
{
    public static GameObject CreateChildGameObject(Transform parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent, false);
        return child;
    }

    /// <summary>
    /// The component of that type on the object, added when there is none.
    /// </summary>
    public static T GetOrAddComponent<T>(GameObject gameObject) where T : Component
    {
        T component = gameObject.GetComponent<T>();
        if (component == null)
            component = gameObject.AddComponent<T>();
        return component;
    }

    public static T GetOrAddComponent<T>(this Component component) where T : Component
    {
        return GetOrAddComponent<T>(component.gameObject);
    }
}
