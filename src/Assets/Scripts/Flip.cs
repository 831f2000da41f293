/*
 * Keeps this object's x-scale sign opposite to, or the same as, the reference object's, using the
 * parent as the reference when none is assigned.
 */
using UnityEngine;

public class Flip : MonoBehaviour
{
    public bool oposite = true;
    public GameObject referenceScale;

    void OnEnable()
    {
        if (referenceScale == null)
        {
            Get();
        }
    }

    void Get()
    {
        if (transform.parent != null)
        {
            referenceScale = transform.parent.gameObject;
            return;
        }

        // Retries every 0.1 seconds until the object has a parent.
        Invoke("Get", 0.1f);
    }


    void FixedUpdate()
    {
        if (referenceScale != null)
        {
            float thisScale = transform.localScale.x;
            float parentScale = referenceScale.transform.localScale.x;

            if (oposite)
            {
                // A zero x scale on either side matches neither test, so no flip happens.
                if ((thisScale > 0 && parentScale > 0) || (thisScale < 0 && parentScale < 0))
                {
                    FlipDirection();
                }
            }
            else if (!oposite)
            {
                if ((thisScale > 0 && parentScale < 0) || (thisScale < 0 && parentScale > 0))
                {
                    FlipDirection();
                }
            }
        }
    }

    void FlipDirection()
    {
        Vector3 flipScale = transform.localScale;
        flipScale.x *= -1;
        transform.localScale = flipScale;
    }
}
