/*
 * Drives an enemy airship scene: Animator parameters move the ship into and out of the sky, while
 * Update eases the audio volume and slows the scene animator. Update also watches the pirate
 * dialogue's D value. At one value it shows the plank. At another, once the player is outside the
 * ship's collider, the ship leaves the sky and both dialogues move to new states. Several methods
 * only set flags or timers, and Update applies them over the following frames.
 */
using UnityEngine;

public class EnemyAirshipHandler : MonoBehaviour
{
    private bool fadeIn;
    private bool fadeOut;
    public BoxCollider2D shipCollider;
    public AirshipPirate pirateDialogue;
    private bool stopSceneAnim;
    public Animator sceneFly;
    private Animator animator;
    private AudioSource audioSource;

    private void Start()
    {
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
    }

    private void Update()
    {
        if (fadeIn)
        {
            // Lerp with a small factor moves toward the target each frame without reaching it. At
            // 60 fps the fade-in closes about 0.33% of the remaining gap per frame.
            audioSource.volume = Mathf.Lerp(audioSource.volume, 1, Time.deltaTime * 0.2f);
        }
        
        if (fadeOut)
        {
            audioSource.volume = Mathf.Lerp(audioSource.volume, 0, Time.deltaTime * 0.4f);
        }

        if (stopSceneAnim)
        {
            sceneFly.speed = Mathf.Lerp(sceneFly.speed, 0, Time.deltaTime * 1.2f);
        }

        if (pirateDialogue.D == 37)
        {
            pirateDialogue.plank.SetActiveSafe(true);
        }

        if (pirateDialogue.D == 52)
        {
            // The ship leaves only once the player is outside the collider bounds. Setting D away
            // from the checked value stops this branch from running again.
            if (!shipCollider.bounds.Contains(GameInfo.playerPos))
            {
                LeaveSky1();
                pirateDialogue.D = 55;
                Mclean.instance.d = 100;
            }
        }
    }

    public void OnPlayerAirshipLeaveSky()
    {
        animator.SetTrigger("ReEnter");
        animator.SetBool("EnterSky1", false);
    }

    public void EnterSky1()
    {
        CancelInvoke("EnterSky1");
        animator.enabled = true;
        audioSource.volume = 0;
        fadeIn = true;
        fadeOut = false;
        animator.SetBool("EnterSky1", true);
    }

    void AirshipGoPast()
    {
        Airship.instance.FlyToHills();
        Invoke("KillPirate", 1f);
    }
    
    void KillPirate()
    {
        Destroy(pirateDialogue.gameObject);
        Destroy(gameObject);
    }
    
    void Disable()
    {
        animator.enabled = false;
        transform.position = new Vector2(transform.position.x + 15, transform.position.y);
    }

    void StopSky()
    {
        if (sceneFly.speed > 0)
        {
            stopSceneAnim = true;
            Invoke("ResetAnimSpeed", 8f);
        }
    }

    void ResetAnimSpeed()
    {
        stopSceneAnim = false;
    }
    
    void LeaveSky1()
    {
        audioSource.volume = 1f;
        fadeIn = false;
        fadeOut = true;
        animator.SetBool("LeaveSky1", true);
        animator.SetBool("EnterSky1", false);
    }

    void EnablePirateDialogue()
    {
        if (sceneFly.speed > 0)
        {
            pirateDialogue.enabled = true;
        }
    }
}
