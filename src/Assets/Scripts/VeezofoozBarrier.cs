/*
 * While the Veezofooz instance stays inside this trigger with destroyWall set, asks
 * VeezofoozHelper to destroy the barrier on every physics step.
 */
using UnityEngine;

public class VeezofoozBarrier : MonoBehaviour
{
    private void OnTriggerStay2D(Collider2D other)
    {
        if (Veezofooz.instance != null && other.gameObject == Veezofooz.instance.gameObject && Veezofooz.instance.destroyWall)
        {
            VeezofoozHelper.instance.DestroyBarrier();
        }
    }
}
