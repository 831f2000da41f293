/*
 * Each frame moves both this object and the particle object onto the slimeball's x and y, keeping
 * this object's own z. Particles emit at 8 per second only while the slimeball is active in the
 * hierarchy, and at 0 otherwise.
 */
using UnityEngine;

public class ParticalSystemFollowSlimeBall : MonoBehaviour
{
    public GameObject Slimeball;
    public GameObject Slime;
    public GameObject SlimeParticals;
    public ParticleSystem SlimePS;
    public GameObject CurrentScene;


    public Collider2D SlimeParticalsDeactivate;

    void Update()
    {
        var pos = transform.position;
        pos.x = Slimeball.transform.position.x;
        pos.y = Slimeball.transform.position.y;
        SlimeParticals.transform.position = pos;
        transform.position = pos;
        
        if (Slimeball.activeInHierarchy)
        {SlimePS.emissionRate = 8;}

        else if (!Slimeball.activeInHierarchy)
        {SlimePS.emissionRate = 0;}
    }
   
    
}
