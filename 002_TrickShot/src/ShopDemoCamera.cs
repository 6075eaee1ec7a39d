/*
 * Enables this camera only while FCStartPageManager's focused page has the id InventoryPage. It
 * checks once at Start and again on every onPageFocused event, and unhooks on destroy if the
 * manager still exists.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ShopDemoCamera : MonoSingleton<ShopDemoCamera>
{
    private Camera _camera;

    void Start()
    {
        _camera = GetComponent<Camera>();

        UpdateCameraState(FCStartPageManager.instance.focusedPage);
        FCStartPageManager.instance.onPageFocused += UpdateCameraState;
    }

    void OnDestroy()
    {
        if (FCStartPageManager.instance != null)
            FCStartPageManager.instance.onPageFocused -= UpdateCameraState;
    }

    private void UpdateCameraState(TORDATRA.BrariDex.Page page)
    {
        // A null page also disables the camera.
        if (page != null && page.id == "InventoryPage")
            _camera.enabled = true;
        else
            _camera.enabled = false;
    }
}
