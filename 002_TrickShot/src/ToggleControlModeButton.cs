/*
 * Toggle for the static gymnast control mode: on means ReleaseToJump, and each toggle switches
 * between TapToJump and ReleaseToJump.
 */
using TORDATRA.BrariDex;

public class ToggleControlModeButton : ToggleButton
{
    protected override bool GetValue ()
    {
        return Gymnast.controlMode == Gymnast.ControlMode.ReleaseToJump;
    }

    protected override void OnToggle ()
    {
        if(Gymnast.controlMode == Gymnast.ControlMode.TapToJump)
            Gymnast.controlMode = Gymnast.ControlMode.ReleaseToJump;
        else
            Gymnast.controlMode = Gymnast.ControlMode.TapToJump;
    }
}
