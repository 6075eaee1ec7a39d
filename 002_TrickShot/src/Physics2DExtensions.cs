using UnityEngine;

/// <summary>
/// Extensions for 2D physics.
/// </summary>
public static class Physics2DExtensions
{
    /// <summary>
    /// Rotate a Rigidbody2D around a given point.
    /// </summary>
    /// <param name="rb">The Rigidbody2D to add torque to.</param>
    /// <param name="torque">The amount of torque to apply.</param>
    /// <param name="rotationPoint">The point to rotate around.</param>
    /// <param name="forceMode">The ForceMode2D to apply the force with.</param>
    public static void AddTorqueAtPosition(this Rigidbody2D rb, float torque, Vector2 rotationPoint, ForceMode2D forceMode = ForceMode2D.Force)
    {
        // Each force is half the torque, at a lever arm of one world unit. Example: torque 3 gives
        // forces of 1.5, a moment of 3, and no net force.
        var leftVector = Vector2.up * torque * 0.5f;
        var rightVector = -Vector2.up * torque * 0.5f;

        // Add the opposite forces on either side of the given point, with the given force mode.
        rb.AddForceAtPosition(leftVector, rotationPoint + Vector2.right, forceMode);
        // With positive torque, both forces turn the body counterclockwise, as AddTorque does.
        rb.AddForceAtPosition(rightVector, rotationPoint - Vector2.right, forceMode);
    }
}
