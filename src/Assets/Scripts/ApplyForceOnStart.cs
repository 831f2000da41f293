/*
 * Pushes the attached Rigidbody2D once when the object starts.
 */
using UnityEngine;

public class ApplyForceOnStart : MonoBehaviour {

    private Rigidbody2D rigidbody2d;
    public bool directionInverted;
    public Vector2 force;

    void Start() {
        rigidbody2d = GetComponent<Rigidbody2D>();
        // Mirrors x when the scale sign and directionInverted disagree: scale -1, not inverted,
        // turns force (5,0) into (-5,0).
        if (transform.localScale.x < 0 && !this.directionInverted) {
            force.x *= -1;
        }
        else if(transform.localScale.x > 0 && this.directionInverted) {
            force.x *= -1;
        }
        rigidbody2d.AddForce(force);
    }
}
