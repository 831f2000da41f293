/*
 * Every 0.1 seconds while active, checks a 0.3-unit circle at the object against the ground layers
 * and sets the animator's Grounded flag.
 */
using UnityEngine;

public class Butterfly : MonoBehaviour
{
    Animator anim;

    bool grounded;

    public LayerMask ground;

    void Start()
    {
        anim = GetComponent<Animator>();
        InvokeRepeating("PhysicsCheck", 0f, 0.1f);
    }

    void PhysicsCheck()
    {
        if (!gameObject.activeInHierarchy) return;
        
        grounded = Physics2D.OverlapCircle(transform.position, 0.3f, ground);

        anim.SetBool("Grounded", grounded);
    }
}
