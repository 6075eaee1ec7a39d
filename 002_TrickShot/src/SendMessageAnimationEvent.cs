/*
 * Forwards an animation event's string to target as a SendMessage call.
 */
using UnityEngine;

public class SendMessageAnimationEvent : MonoBehaviour
{
    public GameObject target;

    public void CallSendMessage(string message)
    {
        target.SendMessage(message);
    }
}
