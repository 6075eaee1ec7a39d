/*
 * Binds a UI Toggle to the static Gymnast control mode, where on means release-to-jump and off
 * means tap-to-jump.
 */
using UnityEngine;
using UnityEngine.UI;


public class ControlModeToggle : MonoBehaviour
{
    void Start()
    {
        GetComponent<Toggle>().isOn = Gymnast.controlMode == Gymnast.ControlMode.ReleaseToJump;
    }

    public void SetControlMode(bool jumpOnRelease)
    {
        Gymnast.controlMode = jumpOnRelease ? Gymnast.ControlMode.ReleaseToJump : Gymnast.ControlMode.TapToJump;
    }
}
