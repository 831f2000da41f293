/*
 * Looks up the WormController of the assigned Worm in Awake and compares each object entering or
 * leaving this trigger against that worm.
 */
using UnityEngine;

public class AtWormA : MonoBehaviour
{
    public GameObject Worm;

    private WormController wormController;

    private void Awake()
    {
        wormController = Worm.GetComponent<WormController>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == Worm)
        {
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == Worm)
        {
        }
    }
}
