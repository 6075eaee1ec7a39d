/*
 * Empty marker for the chain nodes that SpriteShapeNodesFitter turns into spline points.
 */
using UnityEngine;

public class SpriteShapeNode : MonoBehaviour
{
}
