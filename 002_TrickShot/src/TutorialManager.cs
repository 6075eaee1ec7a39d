using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TORDATRA.BrariDex.Tutorial
{
    /// <summary>
    /// Shows one tutorial step: time stops on the step's picture and instruction until the screen
    /// is pressed, or released, as the step asks.
    /// </summary>
    public class TutorialManager : MonoSingleton<TutorialManager>
    {
        public Text instructionLbl;
        public List<GameObject> steps;

        public void LaunchTutorial(bool waitForPress, int stepIndex, string instruction)
        {
            StartCoroutine(Tutorial_CR(waitForPress, stepIndex, instruction));
        }

        private IEnumerator Tutorial_CR(bool waitForPress, int stepIndex, string instruction)
        {
            steps[stepIndex].SetActive(true);
            instructionLbl.text = instruction;
            instructionLbl.gameObject.SetActive(true);
            TimeManager.instance.SetTimeScaleInstantly(0f);

            yield return new WaitUntil(() => Input.GetMouseButton(0) == waitForPress);

            TimeManager.instance.SetTimeScaleInstantlyToNormal();
            instructionLbl.gameObject.SetActive(false);
            steps[stepIndex].SetActive(false);
        }
    }
}
