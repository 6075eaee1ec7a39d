/*
 * Each frame, even in edit mode, inverts the parent's scale: a parent scale of 2 gives a local
 * scale of 0.5.
 */
using UnityEngine;
using TORDATRA.BrariDex;

[ExecuteInEditMode]
public class CancelParentScaling : MonoBehaviour
{
    private void Update()
    {
        transform.localScale = new Vector3(1 / transform.parent.localScale.x, 1 / transform.parent.localScale.y, 1 / transform.parent.localScale.z);
    }
}
