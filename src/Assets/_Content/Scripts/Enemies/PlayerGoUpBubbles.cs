/*
 * Water current that lifts the player. Each Update while the player is inside and allowed is true,
 * it sets velocity to straight up at UpSpeed, which also cancels horizontal movement.
 */
using UnityEngine;

public class PlayerGoUpBubbles : MonoBehaviour
{
    public float UpSpeed = 5f;
    public float howLongAfterLeaveBoundsToGoUp = 3f;
    public bool allowed = true;
    private GameObject Player;
    private Rigidbody2D rigidbody2d;
    private bool InWater;
    public bool goUpOutOfBounds;

    private void Awake()
    {
        this.Player = GameObject.FindGameObjectWithTag("Player");
        this.rigidbody2d = this.Player.GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        if (!this.InWater || !this.allowed)
            return;
        this.rigidbody2d.velocity = new Vector2(0.0f, this.UpSpeed);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if ((Object) other.gameObject != (Object) this.Player)
            return;
        this.InWater = true;
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if ((Object) other.gameObject != (Object) this.Player)
            return;
        // Without goUpOutOfBounds the lift ends on exit. With it, the lift continues for 6 more
        // seconds before StopUp ends it.
        if (!this.goUpOutOfBounds)
            this.InWater = false;
        else if (this.goUpOutOfBounds)
            this.Invoke("StopUp", 6f);
    }

    private void StopUp()
    {
        this.InWater = false;
    }
}
