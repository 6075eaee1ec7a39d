/*
 * A physics box that starts at rest. When the gymnast hits it, it sends the impulse magnitude
 * through the static OnBoxHit event.
 */
using UnityEngine;
using TORDATRA.BrariDex;

public class GroundBox : MonoBehaviour
{
    public static System.Action<float> OnBoxHit;
    void OnEnable()
    {
        // Putting the body to sleep keeps the box still until something collides with it.
        GetComponent<Rigidbody>().Sleep();
    }

    protected virtual void OnCollisionEnter(Collision collision)
    {
        // Using the parent lookup means a hit on any child collider of the gymnast still counts.
        GymnastAnatomy gymnastAnatomy = collision.transform.GetComponentInParent<GymnastAnatomy>();

        if (gymnastAnatomy != null)
        {
            OnBoxHit?.Invoke(collision.impulse.magnitude);

            // Haptic feedback plays only in the Game mode.
            if (MainProcess.instance.currentMode().id == (int)UIManager.Screen.Game)
                Vibration.Haptic(Haptic.FeedbackMode.Impact_Heavy);
        }
    }
}
