/*
 * Keeps a slime particle system silent at startup and while the given object is inside this
 * trigger, and lets it emit up to 16 particles again once that object leaves.
 */
using UnityEngine;

public class DeactivateObjectOnTriggerEnter : MonoBehaviour
{
    public GameObject SlimeParticalSystem;
    public ParticleSystem SlimeballPS;


    void Awake()
    {
        SlimeballPS.maxParticles = (0);
    }


    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == SlimeParticalSystem)
        {
            print("EnterTriggerScene");
            SlimeballPS.maxParticles = (0);
        }
    }


    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == SlimeParticalSystem)
        {
            print("EnterTriggerScene");
            SlimeballPS.maxParticles = (16);
        }
    }
}
