/*
 * Toggles the GameObject at once and reports the transition complete straight away, ignoring
 * instantly.
 */
using UnityEngine;

public class ModeViewGOSetActive : ModeView
{
    protected override void Activate (bool instantly = false)
    {
        gameObject.SetActive (true);
        CompleteEnterTransition();
    }

    protected override void Unactivate (bool instantly = false)
    {
        gameObject.SetActive (false);
        CompleteQuitTransition();
    }
}
