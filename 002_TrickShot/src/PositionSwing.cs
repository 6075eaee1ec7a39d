/*
 * Swings the object forever between from and to with a DOTween yoyo loop, in local or world space,
 * jumping to startingTime seconds into the tween and playing on from there.
 */
using UnityEngine;
using DG.Tweening;

public class PositionSwing : MonoBehaviour
{
    public Vector3 from;
    public Vector3 to;
    public float time = 1f;
    public bool local;
    public Ease ease;
    public float startingTime;

    void Start()
    {
        if (local) {
            transform.localPosition = from;
            transform.DOLocalMove(to, time).SetEase(ease).SetLoops(-1, LoopType.Yoyo).Goto(startingTime, true);
        } else {
            transform.position = from;
            transform.DOMove(to, time).SetEase(ease).SetLoops(-1, LoopType.Yoyo).Goto(startingTime, true);
        }
    }
}
