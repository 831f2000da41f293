/*
 * Copies the followed object's position, and optionally its world scale, onto this object every
 * 0.2 seconds, in a loop that Awake starts and CustomUpdate reschedules.
 */
using UnityEngine;

public class FollowObject : MonoBehaviour
{
    public bool followScale = true;

    public GameObject ObjectToFollow;

    void Awake()
    {
         CustomUpdate();
    }

    void CustomUpdate()
    {
        if (ObjectToFollow != null)
        {
            if (followScale)
            {
                transform.localScale = ObjectToFollow.transform.lossyScale;
            }

            transform.position = ObjectToFollow.transform.position;
        }

        Invoke(nameof(CustomUpdate), 0.2f);
    }
}
