/*
 * Fires the Animator's "Tapped" trigger each time the Button on this object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonTapTrigger : MonoBehaviour
{
    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(TriggerTap);
    }

    private void TriggerTap()
    {
        GetComponent<Animator>().SetTrigger("Tapped");
    }
}
