/*
 * Every 0.1 seconds, checks whether a circle at groundCheck overlaps whatIsGround and copies the
 * result into the Animator's OnGround bool.
 */
using UnityEngine;

public class RedBird : MonoBehaviour
{
    private Animator anim;

    private bool IsGround;
    public Transform groundCheck;
    public float groundRadius = .4f;
    public LayerMask whatIsGround;

    private void Start()
    {
        anim = GetComponent<Animator>();
        // InvokeRepeating finds FoolishUpdate by its string name, so renaming the method silently
        // stops the polling.
        InvokeRepeating("FoolishUpdate", 0f, .1f);
    }

    private void FoolishUpdate()
    {
        if (!gameObject.activeInHierarchy) return;

        IsGround = Physics2D.OverlapCircle(groundCheck.position, groundRadius, whatIsGround);

        anim.SetBool("OnGround", IsGround);
    }
}
