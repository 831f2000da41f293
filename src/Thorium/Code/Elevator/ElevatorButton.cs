/*
 * Lets the player press an elevator button with the Interact input while standing in its trigger.
 * Each press shows the pressed sprite, plays a success or error clip and blocks further presses
 * until that clip ends. The elevator starts after startDelay only if the button works and the
 * Miner quest is completed.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class ElevatorButton : MonoBehaviour
{
    public Elevator elevator;
    public AudioClip button;
    public AudioClip error;
    SpriteRenderer spriteRenderer;
    public Sprite pressed;
    Sprite normal;

    AudioSource audioSource;
    public float startDelay = 1;
    bool atPlayer;
    bool cooled = true;

    public bool buttonWorks = true;

    protected void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        normal = spriteRenderer.sprite;

        // The handler runs on every Interact press anywhere, so IsInteractable limits it to
        // presses made near this button; OnDestroy removes it again.
        InputManager.Player.Actions.Interact.performed += OnInteractInputDown;
    }

    protected void OnDestroy()
    {
        InputManager.Player.Actions.Interact.performed -= OnInteractInputDown;
    }

    protected void OnInteractInputDown(InputAction.CallbackContext obj)
    {
        if (IsInteractable)
        {
            PushButton();
        }
    }

    private void PushButton()
    {
        spriteRenderer.sprite = pressed;
        if (buttonWorks)
        {
            if (Miner.instance != null && Miner.instance.IsQuestCompleted)
            {
                audioSource.clip = button;
                Invoke("StartElevator", startDelay);
            }
            else
            {
                audioSource.clip = error;
            }
        }
        else
        {
            audioSource.clip = error;
        }

        audioSource.Play();
        // The cooldown lasts exactly as long as the chosen clip, so a 0.5 s error clip blocks
        // presses for 0.5 s. Both clips must be assigned, since the length is read here.
        cooled = false;
        Invoke("Cool", audioSource.clip.length);
    }

    void StartElevator()
    {
        elevator.StartElevator();
    }

    private void Cool()
    {
        spriteRenderer.sprite = normal;
        cooled = true;
        CancelInvoke("Cool");
    }

    /// <summary>
    /// True only while the player is alive, inside the trigger, and the previous press has cooled
    /// down.
    /// </summary>
    private bool IsInteractable => GameInfo.playerAlive && atPlayer && cooled;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            atPlayer = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            atPlayer = false;
        }
    }
}
