/*
 * When the live player enters the trigger, schedules two timed batches that set scripts, objects
 * and sprite renderers to a configured enabled state. Each batch runs after its own delay and is
 * skipped if the player has died by then. The trigger object can also destroy itself once both
 * batches have had time to run.
 */
using UnityEngine;

public class EnableOnTrigger : MonoBehaviour
{
    //in seconds
    public float firstCallTime;
    public MonoBehaviour[] scripts1;
    public GameObject[] gameobjects1;
    public SpriteRenderer[] sprites1;
    public bool firstSetEnabled = true;
    public float seccondCallTime;
    public MonoBehaviour[] scripts2;
    public GameObject[] gameobjects2;
    public SpriteRenderer[] sprites2;
    public bool secondSetEnabled = true;

    public bool destroyThisAfter = true;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            // Entering again before the object is destroyed schedules both batches again.
            if (GameInfo.playerHealth > 0)
            {
                Invoke("Call1", firstCallTime);
                Invoke("Call2", seccondCallTime);
                if (destroyThisAfter)
                {
                    // The object is destroyed 0.1 s after the later call, so times of 2 and 5 give
                    // 5.1 s. Equal times match neither branch and keep the 10 s default.
                    float time = 10;
                    
                    if (firstCallTime > seccondCallTime)
                    {
                        time = firstCallTime + .1f;
                    }
                    else if (seccondCallTime > firstCallTime)
                    {
                        time = seccondCallTime + .1f;
                    }

                    Destroy(gameObject, time);
                }
            }
        }
    }

    private void Call1()
    {
        // Null entries are skipped, so empty array slots or already destroyed objects cause no
        // error.
        if (GameInfo.playerHealth > 0){
            foreach (var script in scripts1)
            {
                if (script != null)
                {
                    script.enabled = firstSetEnabled;
                }
            }
            
            // The loop variable hides the component's gameObject property, so SetActive here acts
            // on the listed object, not on this one.
            foreach (var gameObject in gameobjects1)
            {
                if (gameObject != null)
                {
                    gameObject.SetActive(firstSetEnabled);
                }
            }

            foreach (var sprite in sprites1)
            {
                if (sprite != null)
                {
                    sprite.enabled = firstSetEnabled;
                }
            }
        }
    }
    
    private void Call2()
    {
        if (GameInfo.playerHealth > 0)
        {
            foreach (var script in scripts2)
            {
                if (script != null)
                {
                    script.enabled = secondSetEnabled;
                }
            }
            
            foreach (var gameObject in gameobjects2) 
            {
                if (gameObject != null)
                {
                    gameObject.SetActive(secondSetEnabled);
                }
            }

            foreach (var sprite in sprites2)
            {
                if (sprite != null)
                {
                    sprite.enabled = secondSetEnabled;
                }
            }
        }
    }
    
}
