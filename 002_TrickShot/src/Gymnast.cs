using System;
using UnityEngine;

/// <summary>
/// The player's gymnast: it grabs the bars it reaches and lets go to jump, as the control mode
/// says, and reports the finish line and falls to the GameManager.
/// </summary>
public class Gymnast : MonoBehaviour
{
    /// <summary>
    /// ReleaseToJump: press and hold to grab, release to jump. TapToJump: a bar reached is grabbed
    /// while the screen is not pressed, and a press jumps.
    /// </summary>
    public enum ControlMode
    {
        ReleaseToJump,
        TapToJump
    }

    private const string DEATH_ZONE_TAG = "DeathZone";

    /// <summary>
    /// Static, so the mode chosen in the settings holds for every level of the session.
    /// </summary>
    public static ControlMode controlMode;

    // EVENTS

    public Action<Bar> OnAttach;
    public Action<Bar> OnDetach;

    /// <summary>
    /// Impulse given to the body along its up axis when it jumps; a skin may override it.
    /// </summary>
    public float _bodyForce;
    /// <summary>
    /// Torque given to the legs when it jumps, the kick that turns the body; a skin may override
    /// it.
    /// </summary>
    public float _legForce;

    [SerializeField]
    private Rigidbody2D _body;
    [SerializeField]
    private Rigidbody2D _legs;
    /// <summary>
    /// The hands' hold: enabled on the bar while it is held.
    /// </summary>
    [SerializeField]
    private HingeJoint2D _grip;

    private Bar barInReach;
    private Bar attachedBar;

    void Update()
    {
        if (controlMode == ControlMode.ReleaseToJump)
        {
            if (attachedBar == null && barInReach != null && Input.GetMouseButton(0))
                Attach(barInReach);
            else if (attachedBar != null && Input.GetMouseButtonUp(0))
                Jump();
        }
        else
        {
            if (attachedBar != null && Input.GetMouseButtonDown(0))
                Jump();
            else if (attachedBar == null && barInReach != null && !Input.GetMouseButton(0))
                Attach(barInReach);
        }
    }

    public void Attach(Bar bar)
    {
        attachedBar = bar;
        _grip.connectedBody = bar.GetComponent<Collider2D>().attachedRigidbody;
        _grip.enabled = true;

        if (OnAttach != null)
            OnAttach(bar);
    }

    /// <summary>
    /// Lets go of the bar held and jumps; the bar is no longer in reach, so it is not grabbed
    /// again before it is reached anew.
    /// </summary>
    private void Jump()
    {
        Bar bar = attachedBar;
        attachedBar = null;
        barInReach = null;
        _grip.enabled = false;

        _body.AddForce(_body.transform.up * _bodyForce, ForceMode2D.Impulse);
        _legs.AddTorque(_legForce, ForceMode2D.Impulse);

        if (OnDetach != null)
            OnDetach(bar);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Bar bar = other.GetComponent<Bar>();
        if (bar != null)
            barInReach = bar;
        else if (other.GetComponent<LevelNodeFinishLine>() != null)
            GameManager.instance.CompleteLevel();
        else if (other.CompareTag(DEATH_ZONE_TAG))
            GameManager.instance.Die();
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (barInReach != null && other.GetComponent<Bar>() == barInReach)
            barInReach = null;
    }
}
