/*
 * While the object tagged "Player" is inside this trigger, adds a vertical force of forceInZone
 * every physics step. A negative value pushes the player down.
 */
using UnityEngine;

public class AddForceInTrigger : MonoBehaviour
{
    private GameObject Player;
    private Rigidbody2D playerRigidbody;
    public int forceInZone;
    private bool inZone;

    private void Start()
    {
        // Requires a tagged player at Start, because the rigidbody is read from it straight away.
        this.Player = GameObject.FindGameObjectWithTag("Player");
        this.playerRigidbody = this.Player.GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        if (!this.inZone)
            return;
        this.playerRigidbody.AddForce(new Vector2(0.0f, (float) this.forceInZone));
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if ((Object) other.gameObject != (Object) this.Player)
            return;
        this.inZone = true;
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if ((Object) other.gameObject != (Object) this.Player)
            return;
        this.inZone = false;
    }
}
