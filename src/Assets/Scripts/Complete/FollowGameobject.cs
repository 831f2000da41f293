/*
 * Each frame, moves this object and the follower to the target's x and y, keeping this object's
 * own z.
 */
using UnityEngine;

public class FollowGameobject : MonoBehaviour
{
    public GameObject Target;
    public GameObject Follower;

    void Update()
    {
         Vector3 temp = transform.position;
         temp.x = Target.transform.position.x;
         temp.y = Target.transform.position.y;
         Follower.transform.position = temp;
        transform.position = temp;
    }
}
