using UnityEngine;

/// <summary>
/// A part of the gymnast's body that reports each hit with the force of the impact.
/// </summary>
public class GymnastBodyPartCollider : MonoBehaviour
{
    public static System.Action<float> OnHit;

    private void OnCollisionEnter(Collision collision)
    {
        OnHit?.Invoke(collision.impulse.magnitude);
    }
}
