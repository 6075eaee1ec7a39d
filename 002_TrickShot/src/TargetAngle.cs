/*
 * Turns a HingeJoint2D toward a target joint angle with its motor. StartTargettingAngle stores the
 * gains, enables the component and widens the joint limits to include the target. Disabling turns
 * the motor off and restores the limits saved on enable. Start disables the component, so it idles
 * until called.
 */
using UnityEngine;

[RequireComponent(typeof(HingeJoint2D))]
public class TargetAngle : MonoBehaviour
{
    HingeJoint2D _joint;
    HingeJoint2D joint {
        get {
            if (_joint == null) {
                _joint = GetComponent<HingeJoint2D>();
            }
            return _joint;
        }
    }

    float targetAngle;
    float speedFactor;
    float force;
    float difStopMotor;

    JointAngleLimits2D savedLimits;

    public void StartTargettingAngle(float targetAngle, float speedFactor, float force, float difStopMotor)
    {
        this.targetAngle = targetAngle;
        this.speedFactor = speedFactor;
        this.force = force;
        this.difStopMotor = difStopMotor;
        // Enabled first: its OnEnable saves the limits before they widen.
        enabled = true;
        var limits = joint.limits;
        // Example: limits -30 to 30 with target 45 become -30 to 45. If the component was already
        // enabled, the limits saved at the first enable are kept.
        limits.max = Mathf.Max(limits.max, targetAngle);
        limits.min = Mathf.Min(limits.min, targetAngle);
        joint.limits = limits;
    }

    public void StopTargetAngle()
    {
        enabled = false;
    }

    void Start()
    {
        enabled = false;
    }

    void FixedUpdate()
    {
        float curAngle = joint.jointAngle;
        float angleDif = targetAngle - curAngle;

        var motor = joint.motor;
        // The speed is proportional to the error: target 45, current 30 and speedFactor 2 give 30
        // degrees per second.
        motor.motorSpeed = angleDif * speedFactor;
        motor.maxMotorTorque = force;
        joint.motor = motor;

        // The motor switches off once within difStopMotor of the target, for example within 5
        // degrees, and comes back on if the joint drifts out.
        joint.useMotor = Mathf.Abs(angleDif) > difStopMotor;
    }

    void OnEnable()
    {
        savedLimits = joint.limits;
    }

    void OnDisable()
    {
        joint.useMotor = false;
        joint.limits = savedLimits;
    }
}
