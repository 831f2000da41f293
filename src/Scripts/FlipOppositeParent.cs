/*
 * Every frame, flips this object's x scale when its sign matches the parent's, keeping the two
 * mirrored; parent must be assigned, and a zero scale never triggers a flip.
 */
using UnityEngine;

public class FlipOppositeParent : MonoBehaviour
{
    public GameObject parent;
    
    void Update()
    {
        if (parent.transform.localScale.x > 0 && this.transform.localScale.x > 0)
        {
            Flip();
        }

        else if (parent.transform.localScale.x < 0 && this.transform.localScale.x < 0)
        {
            Flip();
        }
    }

    void Flip()
    {
        Vector3 flipScale = this.transform.localScale;
        flipScale.x *= -1; //flips the object
        this.transform.localScale = flipScale;
    }
}
