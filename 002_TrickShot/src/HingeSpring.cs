using UnityEngine;

/// <summary>
/// A spring on a hinge: once the joint has bent as far as the activating angle, it turns the body
/// back with a torque growing with the bend past the minimum angle, damped by the body's spin.
/// </summary>
[RequireComponent(typeof(HingeJoint2D))]
public class HingeSpring : MonoBehaviour
{
    public float force;
    public float minAngle;
    public float damper;
    public float activatingAngle;

    private bool activated;

    HingeJoint2D _joint;
    HingeJoint2D joint {
        get {
            if (_joint == null) {
                _joint = GetComponent<HingeJoint2D>();
            }
            return _joint;
        }
    }

    void FixedUpdate()
    {
        // Signed, in -180..180.
        float angle = Mathf.DeltaAngle(0f, joint.jointAngle);

        if (!activated && Mathf.Abs(angle) >= activatingAngle) {
            activated = true;
        }

        if (activated && Mathf.Abs(angle) > minAngle) {
            Rigidbody2D body = joint.attachedRigidbody;
            float bend = Mathf.Abs(angle) - minAngle;
            body.AddTorque(-Mathf.Sign(angle) * bend * force - body.angularVelocity * damper);
        }
    }

    /// <summary>
    /// The spring rests until the joint bends as far as the activating angle again.
    /// </summary>
    public void ResetActivation()
    {
        activated = false;
    }
}
