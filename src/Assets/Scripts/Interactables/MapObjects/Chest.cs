/*
 * Opens and closes a chest's GUI panel for the player standing in its trigger. The 2D trigger
 * callbacks set atChest for the GameInfo.player object only. The interact input toggles the panel
 * while the player is there and alive, and the exit input closes it. Update closes the panel once
 * the player is no longer allowed, such as after dying, so it does not stay open.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using VelsaVel.EasyInventory;

public class Chest : InteractInputListener
{
    public GameObject chestGUI;
    public Slot[] inventoryHolderSlots;
    public Slot[] backpackHolderSlots;
    public Slot[] storageSackkHolderSlots;
    public Slot[] travelPackHolderSlots;
    public Slot[] chestSlots;

    private AudioSource audioSource;
    private SpriteRenderer spriteRenderer;
    public Sprite chestOpen;
    public Sprite chestClosed;
    public AudioClip[] openAudio;
    public AudioClip[] closeAudio;
    private bool atChest;
    /// <summary>
    /// True only while the player is inside the trigger and GameInfo reports them alive; both the
    /// interact handler and Update check it.
    /// </summary>
    private bool IsAllowed {
        get { return atChest && GameInfo.playerAlive; }
    }
    public bool IsUIVisible {
        get { return chestGUI.activeSelf; }
    }


    protected override void Awake()
    {
        base.Awake();
        audioSource = GetComponent<AudioSource>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }
    protected override void OnExitInputDown(InputAction.CallbackContext obj)
    {
        base.OnExitInputDown(obj);
        // The exit input only ever closes the panel, whether or not the player is at the chest.
        if (IsUIVisible) {
            GUIEnabled(false);
        }
    }
    protected override void OnInteractInputDown(InputAction.CallbackContext obj)
    {
        base.OnInteractInputDown(obj);
        if (IsAllowed) {
            // Each press while allowed flips the panel, so a second press closes it.
            GUIEnabled(!IsUIVisible);
        }
    }


    private void Update()
    {
        if (IsUIVisible && !IsAllowed) {
            GUIEnabled(false);
        }
    }


    private void GUIEnabled(bool enabled)
    {
        chestGUI.SetActiveSafe(enabled);
    }


    /// <summary>
    /// Swaps the chest sprite and plays a clip picked by RandomItem from the open or close set.
    /// </summary>
    private void OpenChest(bool open)
    {
        if (open) {
            spriteRenderer.sprite = chestOpen;
            audioSource.clip = openAudio.RandomItem();
        } else {
            spriteRenderer.sprite = chestClosed;
            audioSource.clip = closeAudio.RandomItem();
        }
        audioSource.Play();
    }


    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player) {
            atChest = true;
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player) {
            // Closes an open panel before clearing the flag, so leaving the trigger shuts the GUI
            // at once instead of on the next Update.
            if (IsUIVisible) {
                GUIEnabled(false);
            }
            atChest = false;
        }
    }
}
