/*
 * Plays a creak whenever the player or the InteractScene object enters the trigger, by enabling
 * CollideSound and disabling it again 1.5 seconds later through Invoke.
 */
using UnityEngine;

public class MinecartCreak : MonoBehaviour
{
    public GameObject CollideSound;
    public GameObject InteractScene;
    private GameObject Player;

    void Awake()
    {
        CollideSound.SetActive(false);
        Player = GameObject.FindGameObjectWithTag("Player");
    }

    void OnTriggerEnter2D(UnityEngine.Collider2D other)
    {
        if (other.gameObject == InteractScene || other.gameObject == Player)
        {
            CollideSound.SetActive(true);
            Invoke("ResetAudio", 1.5f);
        }
    }

    void ResetAudio()
    {
        CollideSound.SetActive(false);
    }
}
