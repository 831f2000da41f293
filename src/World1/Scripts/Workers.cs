/*
 * Worker1 runs two self-rescheduling Invoke loops started in Awake. One sets the Building animator
 * bool now and then, every 1 to 3 s, and the other may flip the object every 5 to 7 s. HammerBool
 * sets that bool from an int, and PlayAudio plays a random hammer clip.
 */
using System;
using UnityEngine;

public class Worker1 : MonoBehaviour {
    
    Animator anim;
    AudioSource audioSource;

    public AudioClip[] hammerClips;

    private void Awake() {
        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();

        UseHammer();
        Flip();
    }
    void UseHammer() {
        // Returning before the re-Invoke ends the loop for good once the object is inactive at a
        // tick.
        if (!gameObject.activeSelf) return;

        if (ExtraFunctions.RandomValue(1, 2) && anim.isActiveAndEnabled) {
            anim.SetBool("Building", true);
        }

        Invoke("UseHammer", CRandom.Range(1f, 3f));

    }
    void Flip() {
        if (!gameObject.activeSelf) return;

        if (ExtraFunctions.RandomValue(2, 5)) {
            gameObject.Flip();
        }

        Invoke("Flip", CRandom.Range(5f, 7f));
    }
    void HammerBool(int active) {
        if (!gameObject.activeInHierarchy) return;
        if (active <= 0) {
            anim.SetBool("Building", false);
        }
        else {
            anim.SetBool("Building", true);
        }
    }

    void PlayAudio() {
        audioSource.clip = hammerClips.GetRandomItem();
        audioSource.Play();
    }
}
