/*
 * Shows the on object and hides the off object, or the reverse, as the argument says.
 */
using UnityEngine;

public class Switch : MonoBehaviour
{
    public GameObject on;
    public GameObject off;

    public void SetSwitch(bool on)
    {
        this.on.SetActive(on);
        off.SetActive(!on);
    }
}
