using UnityEngine;

/// <summary>
/// Marker component of a level's finish line; the gymnast completes the level when it reaches
/// its trigger.
/// </summary>
public class LevelNodeFinishLine : MonoBehaviour
{
}
