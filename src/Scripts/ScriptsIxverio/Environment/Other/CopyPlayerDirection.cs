/*
 * Mirrors this object horizontally so it faces the same way as the player, or the opposite way
 * when invert is set. OnEnable and every Update compare the stored direction with the target and
 * call Flip on a mismatch, which toggles the stored direction and negates the x scale. With no
 * player instance, the target is the stored direction itself, so nothing flips.
 */
using UnityEngine;

public class CopyPlayerDirection : MonoBehaviour
{
    private Direction2D playerDirection
    {
        get
        {
            if (Player.instance != null)
            {
                if (Player.instance.facingRight)
                {
                    return Direction2D.Right;
                }
                else
                {
                    return Direction2D.Left;
                }
            }
            else
            {
                return direction;
            }
        }
    }

    private Direction2D playerDirectionInverted
    {
        get
        {
            if (Player.instance != null)
            {
                if (!Player.instance.facingRight)
                {
                    return Direction2D.Right;
                }
                else
                {
                    return Direction2D.Left;
                }
            }
            else
            {
                return direction;
            }
        }
    }

    private Direction2D targetDirection
    {
        get
        {
            if (invert)
            {
                return playerDirectionInverted;
            }
            else
            {
                return playerDirection;
            }
        }
    }

    public bool invert = false;
    /// <summary>
    /// This must describe the facing of the object's starting scale, since each flip assumes it
    /// does; a wrong value leaves the object mirrored the other way.
    /// </summary>
    public Direction2D direction = Direction2D.Right;

    private Vector3 scale
    {
        get
        {
            return transform.localScale;
        }
        set
        {
            transform.localScale = value;
        }
    }

    private float scaleX
    {
        get
        {
            return scale.x;
        }
        set
        {
            // Each setter builds a new vector and writes it back, because localScale returns a
            // struct copy whose components cannot be assigned in place.
            scale = new Vector3(value, scale.y, scale.z);
        }
    }

    private float scaleY
    {
        get
        {
            return scale.y;
        }
        set
        {
            scale = new Vector3(scale.x, value, scale.z);
        }
    }

    private float scaleZ
    {
        get
        {
            return scale.z;
        }
        set
        {
            scale = new Vector3(scale.x, scale.y, value);
        }
    }

    private void OnEnable()
    {
        FlipCheck();
    }

    private void Update()
    {
        FlipCheck();
    }

    private void FlipCheck()
    {
        if (direction != targetDirection) Flip();
    }

    private void Flip()
    {
        // Toggles between the underlying values 0 and 1, so 0 becomes 1 and 1 becomes 0; any other
        // value becomes 0.
        direction = (Direction2D)(((int)direction == 0) ? 1 : 0);
        scaleX *= -1;
    }
}
