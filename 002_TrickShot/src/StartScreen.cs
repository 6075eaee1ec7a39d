/*
 * Start screen whose entry fades its canvas group in from transparent over 0.8 s. This happens
 * only on the first activation; later ones leave the alpha as is.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StartScreen : UIScreen
{
    public CanvasGroup canvasGroup;

    private bool animPlayed;

    private const string INSTRUCTION_TAP_TO_JUMP = "TAP TO JUMP";
    private const string INSTRUCTION_RELEASE_TO_JUMP = "TAP & HOLD TO GRAB";

    public override IEnumerator LaunchAnimation()
    {
        if (!animPlayed)
        {
            Debug.Log("LaunchAnimation");
            canvasGroup.alpha = 0f;
            canvasGroup.DOFade(1f, 0.8f);

            animPlayed = true;

            yield return null;
        }
    }
}
