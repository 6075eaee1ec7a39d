/*
 * Base for screens run by ModeView. Activation shows the object, starts the subclass's
 * LaunchAnimation and reports the enter transition complete at once, without waiting for the
 * animation. Deactivation fires the Animator's Quit trigger unless there is no Animator or the
 * change is instant. In those cases it hides the object and reports the quit complete right away.
 */
using System.Collections;
using UnityEngine;

public abstract class UIScreen : ModeView
{
    private const string QUIT_TRIGGER = "Quit";

    public abstract IEnumerator LaunchAnimation();

    protected override void Activate(bool instantly = false)
    {
        gameObject.SetActive(true);
        StartCoroutine(LaunchAnimation());
        OnEnterComplete();
    }

    private void OnEnterComplete()
    {
        CompleteEnterTransition();
    }

    protected override void Unactivate(bool instantly = false)
    {
        Animator animator = GetComponent<Animator>();
        if (animator != null && !instantly)
            animator.SetTrigger(QUIT_TRIGGER);
        else
            OnQuitComplete();
    }

    private void OnQuitComplete()
    {
        // disable the object again to avoid rendering or collisions
        gameObject.SetActive(false);
        CompleteQuitTransition();
    }
}
