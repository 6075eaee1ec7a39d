/*
 * While enabled, each physics step applies torque that turns the Rigidbody2D's world rotation
 * toward an angle derived from its velocity. StartTargettingAngle stores the gains and enables the
 * component; Start disables it until called.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class TargetAngleWorld : MonoBehaviour
{
    Rigidbody2D _rigidbody;
    Rigidbody2D rigidbody {
        get {
            if (_rigidbody == null) {
                _rigidbody = GetComponent<Rigidbody2D>();
            }
            return _rigidbody;
        }
    }

    float targetAngle;
    float speedFactor;
    float force;
    float difStopMotor;

    const float ANGLE_THRESHOLD = 50;

    public void StartTargettingAngle(float targetAngle, float speedFactor, float force, float difStopMotor)
    {
        this.targetAngle = targetAngle;
        this.speedFactor = speedFactor;
        this.force = force;
        this.difStopMotor = difStopMotor;
        enabled = true;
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
        // Vector2.Angle is unsigned, 0 to 180, so the target is 0 to -180. For example, velocity
        // (1,0) gives -90.
        float targetWorldAngle = -Vector2.Angle(Vector2.up, rigidbody.velocity);
        float curWorldAngle = transform.eulerAngles.z;
        // eulerAngles.z runs from 0 to 360, and DeltaAngle wraps to -180 to 180. Example: target
        // -90 and current 300 (which is -60) give 30, so the desired angular velocity is -30 times
        // speedFactor.
        float angleDif = Mathf.DeltaAngle(targetWorldAngle, curWorldAngle);
        float targetAngularVelocity = -angleDif * speedFactor;

        Debug.LogFormat("velocity {3} currentAngle {0}, targetAngle {1}, angleDif {2}, currentAngularVelocity {4}, targetAngularVelocity {5}", curWorldAngle, targetWorldAngle, angleDif, rigidbody.velocity, rigidbody.angularVelocity, targetAngularVelocity);

        // Torque scales with the gap between desired and current angular velocity. No torque is
        // applied when the error is 50 degrees or more either way.
        if (angleDif > -ANGLE_THRESHOLD && angleDif < ANGLE_THRESHOLD) {
            rigidbody.AddTorque((targetAngularVelocity - rigidbody.angularVelocity) * force, ForceMode2D.Force);
        }
    }
}
