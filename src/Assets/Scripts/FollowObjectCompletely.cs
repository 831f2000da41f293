/*
 * Copies one object's position onto another every frame while following is on, and sets the
 * follower's Rigidbody2D kinematic while following and dynamic otherwise.
 */
using UnityEngine;

public class FollowObjectCompletely : MonoBehaviour
{
    public bool allowed;
    public GameObject followThis;
    public GameObject followsThat;

    private Rigidbody2D rigidbody2d;
    
    private void Awake()
    {
        // Without an assigned follower, this object itself follows.
        if (followsThat == null)
        {
            followsThat = gameObject;
        }
        
        if (followsThat.GetComponent<Rigidbody2D>() != null)
        {
            rigidbody2d = followsThat.GetComponent<Rigidbody2D>();
        }
    }

    private void Update()
    {
        if (allowed)
        {
            // Only position is copied; rotation and scale stay as they are.
            followsThat.transform.position = followThis.transform.position;
        }
    }

    /// <summary>
    /// Only 0 and 1 change the flag; any other value leaves it, yet the kinematic state is still
    /// reapplied from it.
    /// </summary>
    public void FollowAllowed(int allowed)
    {
        if (allowed == 0)
        {
            this.allowed = false;
        }
        
        else if (allowed == 1)
        {
            this.allowed = true;
        }

        if (rigidbody2d != null)
        {
            rigidbody2d.isKinematic = this.allowed;
        }
    }
}
