/*
 * Toggle bound to the static TimeManager slow-motion flag, inverting it on each toggle.
 */
using TORDATRA.BrariDex;

public class ToggleSlowMotionButton : ToggleButton
{
    protected override bool GetValue ()
    {
        return TimeManager.slowMotionEnabled;
    }

    protected override void OnToggle ()
    {
        TimeManager.slowMotionEnabled = !TimeManager.slowMotionEnabled;
    }
}
