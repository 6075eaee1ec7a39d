/*
 * A 2D trigger that launches a tutorial step once objects carrying TutorialTriggerer have entered
 * it a set number of times. Both the instruction text and whether the tutorial waits for a press
 * depend on the gymnast's control mode: in ReleaseToJump mode grabbing is the press action,
 * otherwise jumping is.
 */
using UnityEngine;
using UnityEngine.Events;
using TORDATRA.BrariDex.Tutorial;

public class TutorialStepTrigger : MonoBehaviour
{
    public TutorialType tutorialType;
    public int stepIndex;
    public int nbEntersToTrigger = 1;

    private int nbEnters = 0;
    private bool triggered;

    public enum TutorialType 
    {
        Grab,
        Jump
    }

    private bool waitForPressState
    {
        get {
            if (Gymnast.controlMode == Gymnast.ControlMode.ReleaseToJump)
            {
                return tutorialType == TutorialType.Grab;
            }
            else
            {
                return tutorialType == TutorialType.Jump;
            }
        }
    }

    private string instruction
    {
        get {
            if (Gymnast.controlMode == Gymnast.ControlMode.ReleaseToJump)
            {
                return tutorialType == TutorialType.Grab ? "PRESS & HOLD TO GRAB" : "RELEASE TO JUMP";
            }
            else
            {
                return tutorialType == TutorialType.Jump ? "PRESS TO JUMP" : "RELEASE TO GRAB";
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // After launching, later entries are ignored for the rest of this component's lifetime.
        if (triggered) {
            return;
        }

        // Colliders without the marker are not counted toward nbEntersToTrigger.
        if (other.GetComponent<TutorialTriggerer>() != null) {
            nbEnters++;

            if (nbEnters >= nbEntersToTrigger)
            {
                triggered = true;
                TutorialManager.instance.LaunchTutorial(waitForPressState, stepIndex, instruction);
            }
        }
    }
}
