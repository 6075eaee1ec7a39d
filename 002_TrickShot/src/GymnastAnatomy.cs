using UnityEngine;

/// <summary>
/// Marks the root of the gymnast's body: a collider under it belongs to the gymnast.
/// </summary>
public class GymnastAnatomy : MonoBehaviour
{
}
