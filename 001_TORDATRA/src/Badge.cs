/*
 * Shows or hides an icon according to ShouldDisplay, checked on enable and whenever a subclass
 * calls Refresh.
 */
using UnityEngine;

public abstract class Badge : MonoBehaviour
{
    [SerializeField]
    private GameObject _icon;

    protected abstract bool ShouldDisplay();

    private void OnEnable()
    {
        Refresh();
    }

    protected void Refresh()
    {
        _icon.SetActive(ShouldDisplay());
    }
}
