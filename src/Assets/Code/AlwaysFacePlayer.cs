/*
 * Keeps this object turned toward the player by negating its local x scale in each physics step
 * when the player is on the other side. facingRight must match the starting scale, or each flip
 * points the wrong way.
 */
using UnityEngine;

public class AlwaysFacePlayer : MonoBehaviour
{
    public bool facingRight;

    private Vector2 position => transform.position;

    private Vector2 playerPosition
    {
        get
        {
            // Without a player the target equals this object's own position, so neither test in
            // FlipCheck passes and nothing flips.
            if (Player.getInstance == null)
            {
                return position;
            }
            return Player.getInstance.transform.position;
        }
    }

    private Vector2 scale
    {
        get
        {
            return transform.localScale;
        }
        set
        {
            transform.localScale = new Vector3(value.x, value.y, transform.localScale.z);
        }
    }

    private void FixedUpdate()
    {
        FlipCheck();
    }

    private void FlipCheck()
    {
        if ((playerPosition.x < position.x && facingRight) || (playerPosition.x > position.x && !facingRight))
        {
            Flip();
        }
    }

    private void Flip()
    {
        facingRight = !facingRight;
        scale = new Vector2(0f - scale.x, scale.y);
    }
}
