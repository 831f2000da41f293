/*
 * Keeps a lock pinned in place until the player uses it while holding the unlock item. It then
 * plays a sound, takes one of that item, and once the clip ends it falls under gravity and lets
 * the linked door open. Without the item, each use toggles a locked message on and off.
 */
using UnityEngine;

public class Locked : Dialogue
{
    private Rigidbody2D rigidbody2d;
    private AudioSource audioSource;

    [Header("General")]
    public string locked = "Locked...";
    public int itemIdToUnlock;
    public SwitchScene door;
    bool open, noWork;

    protected override void Awake()
    {
        base.Awake();

        audioSource = GetComponent<AudioSource>();
        rigidbody2d = GetComponent<Rigidbody2D>();

        // Huge drag and zero gravity hold the lock still; DropLock later restores normal values so
        // it can fall.
        rigidbody2d.angularDrag = 2500f;
        rigidbody2d.drag = 2500f;
        rigidbody2d.gravityScale = 0f;
        rigidbody2d.velocity = new Vector2(0, 0);

        // LoadCheck runs half a second later, so it reads gravity and layer as they stand then,
        // not as set just above.
        Invoke(nameof(LoadCheck), 0.5f);
    }

    private void LoadCheck()
    {
        if (door != null)
        {
            // Gravity 1 and layer 28 are the values DropLock sets, so either one means the lock
            // has already fallen; it is dropped again and further use is blocked.
            if (rigidbody2d.gravityScale == 1f || gameObject.layer == 28)
            {
                DropLock();
                noWork = true;
                atPlayer = false;
            }
        }
    }

    private void Update()
    {
        if (atPlayer || talking)
        {
            // The interact key only counts while the message is open, so it can close the message
            // too.
            if (InputManager.Player.LegacyOnUseDoorDown || (open == true && InputManager.Player.LegacyOnInteractDown))
            {
                if (noWork == false && GameInfo.playerHealth > 0)
                {
                    if (InventoryContains(itemIdToUnlock) <= 0)
                    {
                        open = !open;
                        if (open == true)
                            ChangeDialogue(locked, Speaker.Tree);
                        else
                            EnableBar(false);
                    }
                    else if (InventoryContains(itemIdToUnlock) >= 1)
                    {
                        audioSource.Play();
                        ChangeItems(itemIdToUnlock, 1, Actions.Take);
                        // Falling waits for the sound clip to finish; noWork below stops repeat
                        // uses in the meantime.
                        Invoke(nameof(DropLock), audioSource.clip.length);
                        atPlayer = false;
                        noWork = true;
                    }
                }
            }
        }
    }
  
    private void DropLock() 
    {
        gameObject.layer = 28;
        if (door != null)
            door.allowed = true;
        rigidbody2d.angularDrag = 0.05f;
        rigidbody2d.drag = 0f;
        rigidbody2d.gravityScale = 1f;
    }
}
