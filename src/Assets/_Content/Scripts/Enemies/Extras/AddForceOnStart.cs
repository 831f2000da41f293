/*
 * Gives this rigidbody a single random push when it starts. The components come from CRandom.Range
 * over randomX and randomY, and the push is applied as an impulse or as a force depending on
 * impulseMode.
 */
using UnityEngine;

public class AddForceOnStart : MonoBehaviour
{
    public bool impulseMode = true;
    public Vector2 randomX;
    public Vector2 randomY;

    private void Start()
    {
        if (this.impulseMode)
            this.GetComponent<Rigidbody2D>().AddForce(new Vector2(CRandom.Range(this.randomX), CRandom.Range(this.randomY)), ForceMode2D.Impulse);
        else
            this.GetComponent<Rigidbody2D>().AddForce(new Vector2(CRandom.Range(this.randomX), CRandom.Range(this.randomY)));
    }
}
