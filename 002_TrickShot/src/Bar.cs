using UnityEngine;

/// <summary>
/// A bar the gymnast can grab; the gymnast reaches it through its Collider2D, a trigger.
/// </summary>
public class Bar : MonoBehaviour
{
}
