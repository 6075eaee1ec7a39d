/*
 * At start, moves pendulumEnd to targetAngle degrees from straight down around this object,
 * keeping its distance. A value of 45 places it lower right.
 */
using UnityEngine;

public class PerpetualPendulum : MonoBehaviour
{
    public float targetAngle = 45f;
    public Transform pendulumEnd;

    private void Start()
    {
        var dist = (pendulumEnd.position - transform.position).magnitude;
        var angle = Mathf.Deg2Rad * (270f + targetAngle);
        var relativePos = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * dist;
        pendulumEnd.position = transform.position + (Vector3)relativePos;
    }
}
