/*
 * Turns a Cinemachine virtual camera on this object on or off, fetched through
 * TransformUtils.GetOrAddComponent, and makes it follow this transform.
 */
using Cinemachine;
using DG.Tweening;
using UnityEngine;

public class LevelNode : MonoBehaviour
{
    public void ActivateVirtualCam()
    {
        CinemachineVirtualCamera vcam = TransformUtils.GetOrAddComponent<CinemachineVirtualCamera>(gameObject);
        vcam.Follow = transform;
        vcam.enabled = true;
    }

    public void UnactivateVirtualCam()
    {
        TransformUtils.GetOrAddComponent<CinemachineVirtualCamera>(gameObject).enabled = false;
    }
}
