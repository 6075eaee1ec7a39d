/*
 * When a collider under a GymnastAnatomy enters this trigger, the parent Coin's Catch is called.
 */
using UnityEngine;

public class Coin3DChildCollider : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponentInParent<GymnastAnatomy>() != null)
        {
            GetComponentInParent<Coin>().Catch();
        }
    }
}
