/*
 * Spins this UI element around its z axis each frame at rotateSpeed degrees per second, scaled by
 * frame time.
 */
using UnityEngine;

public class LoadingCircle : MonoBehaviour
{
    [SerializeField] private float rotateSpeed = 200f;
    private RectTransform rectComponent;

    private void Start()
    {
        rectComponent = GetComponent<RectTransform>();
    }

    private void Update()
    {
        rectComponent.Rotate(0f, 0f, rotateSpeed * Time.deltaTime);
    }
}
