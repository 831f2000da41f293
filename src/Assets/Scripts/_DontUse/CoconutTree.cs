/*
 * A damageable tree whose child coconuts hang frozen until hits knock them loose, and which later
 * puts them back. Start records each child Rigidbody2D with its local position and rotation, then
 * freezes it. Each accepted hit, at most one per 0.6 s, releases a coconut picked at random, or
 * sets every body falling when only one still hangs. The first hit of a cycle schedules Respawn
 * after a random time between minTime and maxTime. Respawn restores inactive coconuts and
 * postpones itself while any coconut is still active.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoconutTree : BaseHealth
{
    public float minTime = 50f, maxTime = 70f;
    private AudioSource audioSource;
    public List<Rigidbody2D> rigidbodies = new List<Rigidbody2D>();
    public List<Vector2> respawnPosition = new List<Vector2>();
    public List<Quaternion> respawnRotation = new List<Quaternion>();
    public Transform[] coconuts;
    bool Fell;
    private bool Cooled = true;
    protected override void Start()
    {
        base.Start();
        // GetComponentsInChildren also returns this object's own Transform, which is why the loop
        // below skips transform.
        coconuts = GetComponentsInChildren<Transform>();
        audioSource = GetComponent<AudioSource>();
        foreach(Transform t in coconuts) 
        {
            if (t.GetComponent<Rigidbody2D>() != null)
            {
                if(t != transform) 
                {
                    rigidbodies.Add(t.GetComponent<Rigidbody2D>());
                    respawnPosition.Add(t.transform.localPosition);
                    respawnRotation.Add(t.rotation);
                }
            }
        }
        foreach (Rigidbody2D r in rigidbodies)
        {
            if(r != null) 
            {
                // Zero gravity plus very high drag keeps each coconut hanging in place until a hit
                // releases it.
                r.gravityScale = 0f;
                r.velocity = new Vector3(0, 0, 0);
                r.drag = 1000f;
                r.angularDrag = 1000f;
            }
        }
        Invoke("Enable", 1f);
    }
    private void Enable() 
    {
        foreach (Rigidbody2D r in rigidbodies)
        {
            if (r != null)
            {
                r.gameObject.SetActive(true);
            }
        }
    }
    private void Cool() 
    {
        Cooled = true;
    }
    public override void TakeDamage(int amount)
    {
        if (Cooled)
        {

            // number is 1 plus the count of coconuts still hanging. Example: three coconuts with
            // two hanging give number 3, and only rigidbodies[active] is released, for an index
            // drawn by CRandom.Range(0, 3). With one coconut hanging, number is 2 and every body
            // is set falling.
            int number = 1;
            foreach (Rigidbody2D r in rigidbodies)
            {
                if (r.gravityScale == 0)
                {
                    number += 1;
                }
            }
            int active = CRandom.Range(0, number);
            if (number > 1)
            {
                for (int i = 0; i < rigidbodies.Count; i++)
                {
                    if (i == active || number == 2)
                    {
                        rigidbodies[i].gravityScale = 1f;
                        rigidbodies[i].drag = 0f;
                        rigidbodies[i].angularDrag = 0.05f;
                    }
                }
            }
            // Only the first hit of a cycle schedules Respawn; Respawn clears Fell again.
            if (!Fell) 
            {
                Fell = true;
                Invoke("Respawn", (CRandom.Range(minTime, maxTime)));
            }
            audioSource.Play();
            Cooled = false;
            Invoke("Cool", 0.6f);
        }
    }
    public override int getHealth()
    {
        return 0;
    }
    private void Respawn() 
    {
        for (int i = 0; i < rigidbodies.Count; i++) 
        {
            // Only coconuts that have been deactivated are reset to their frozen starting pose and
            // shown again.
            if (!rigidbodies[i].gameObject.activeSelf) 
            {
                rigidbodies[i].gravityScale = 0f;
                rigidbodies[i].velocity = new Vector3(0, 0, 0);
                rigidbodies[i].drag = 1000f;
                rigidbodies[i].angularDrag = 1000f;
                rigidbodies[i].transform.localPosition = respawnPosition[i];
                rigidbodies[i].transform.rotation = respawnRotation[i];
                rigidbodies[i].gameObject.SetActive(true);
            }
            else 
            {
                // Any coconut still active, including one that never fell, replaces the pending
                // Respawn with one 10 s later.
                CancelInvoke("Respawn");
                Invoke("Respawn", 10f);
            }
        }
        Fell = false;
    }
}
