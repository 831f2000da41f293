/*
 * Drives a gate that opens when red, blue and green gems are placed in entranceStorage in that
 * order. Update compares each gem's presence with last frame's prev flags. A placement in order
 * lights its symbol and returns early; one out of order lights it and calls Fail, which turns all
 * symbols off after three seconds and blocks progress until every gem is taken out. Each unlock
 * also sets waiting for two seconds, and the gate animates open only when all three gems are in
 * and it is neither waiting nor failed. A skeleton key in the same storage separately opens the
 * jelly gate, and the static open flag restores the solved state on load.
 */
using UnityEngine;

public class SunkenGate : MonoBehaviour
{
    [SerializeField] private InteractableStorage entranceStorage;
    public GameObject redSymbolOn;
    public GameObject redSymbolOff;
    public GameObject blueSymbolOn;
    public GameObject blueSymbolOff;
    public GameObject greenSymbolOn;
    public GameObject greenSymbolOff;

    [Space(10)]
    public AudioClip activateClip;
    public AudioClip deactivateClip;
    public AudioClip openClip;

    bool waiting;
    bool failed;
    [Space(15)]
    public GameObject jellyGateLights;
    public Animator jellyGateAnim;
    public SpriteRenderer jellyGateRenderer;
    public Sprite jellyGateOff;
    public Sprite jellyGateOn;
    private bool StorageContainsRed => entranceStorage.Contains(VelsaVel.EasyInventory.ItemNameID.RedGem);
    private bool StorageContainsBlue => entranceStorage.Contains(VelsaVel.EasyInventory.ItemNameID.BlueGem);
    private bool StorageContainsGreen => entranceStorage.Contains(VelsaVel.EasyInventory.ItemNameID.GreenGem);
    private bool StorageContainsSkeletonKey => entranceStorage.Contains(VelsaVel.EasyInventory.ItemNameID.SkeletonKey);

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();

        // Starts with all symbols off and plays the deactivate sound.
        Lock();
        // Delayed so the static open flag is read after startup; if it is set, all symbols light
        // and any pending Lock or StopWait invoke is cancelled.
        Invoke("LoadCheck", .25f);
    }

    bool prevContainsRed = false;
    bool prevContainsBlue = false;
    bool prevContainsGreen = false;
    /// <summary>
    /// Static, so it is shared by every gate and survives scene loads; it is set through Open.
    /// </summary>
    public static bool open;
    void LoadCheck()
    {
        if (open)
        {
            UnlockRed();
            UnlockBlue();
            UnlockGreen();
            prevContainsRed = true;
            prevContainsBlue = true;
            prevContainsGreen = true;
            waiting = false;
            failed = false;
            CancelInvoke();
        }
    }

    void Update()
    {
        if (!failed) // if not failed
        {
            // First placement: red counts only when no other gem was present last frame.
            if (prevContainsRed == false && StorageContainsRed == true && prevContainsGreen == false && prevContainsBlue == false) // check if red has gem
            {
                prevContainsRed = true;
                UnlockRed();
                // Returning skips the prev update at the end of Update, so the prev flag is set
                // here by hand.
                return;
            }
            else if (prevContainsRed == false && StorageContainsRed == true) // check if red has gem
            {
                UnlockRed();
                Fail();
            }
            // Example: red is placed in one frame, then blue in a later frame while red is still
            // present; blue then counts.
            if (prevContainsRed == true && prevContainsBlue == false && StorageContainsBlue == true && prevContainsGreen == false) // check if blue has gem (and have red done)
            {
                prevContainsBlue = true;
                UnlockBlue();
                return;
            }
            else if (prevContainsBlue == false && StorageContainsBlue == true) // check if blue has gem
            {
                UnlockBlue();
                Fail();
            }
            // Green counts only after both red and blue were recorded last frame.
            if (prevContainsRed == true && prevContainsBlue == true && prevContainsGreen == false && StorageContainsGreen == true) // check if green has gem (and have red and blue done)
            {
                prevContainsGreen = true;
                UnlockGreen();
                return;
            }
            else if (prevContainsGreen == false && StorageContainsGreen == true) // check if green has gem
            {
                UnlockGreen();
                Fail();
            }
        }
        else // if failed
        {
            // Failure clears only once all three gems are out, so the player restarts from red.
            if (StorageContainsRed == false && StorageContainsBlue == false && StorageContainsGreen == false) // check if gems are out
            {
                failed = false;
            }
        }

        // Removing any gem that was present last frame also fails, even partway through the
        // sequence.
        if ((prevContainsRed == true && StorageContainsRed == false) || (prevContainsBlue == true && StorageContainsBlue == false) || (prevContainsGreen == true && StorageContainsGreen == false)) // if removed or added (this cancels since if its even pressed)
        {
            Fail();
        }

        if (StorageContainsSkeletonKey) 
        {
            jellyGateLights.SetActiveSafe(true);
            jellyGateAnim.SetBool("open", true);
            jellyGateRenderer.sprite = jellyGateOn;
        }
        else
        {
            jellyGateLights.SetActiveSafe(false);
            jellyGateAnim.SetBool("open", false);
            jellyGateRenderer.sprite = jellyGateOff;
        }

        // The two-second wait after each unlock delays opening; with red, blue and green placed,
        // the gate opens two seconds after green goes in.
        bool isOpen = !waiting && !failed && StorageContainsRed == true && StorageContainsBlue == true && StorageContainsGreen == true; // if all opens are open and not waiting or failing
        anim.SetBool("open", isOpen); // set open animation
        if (isOpen == true)
        {
            StatsAndAchievements.getInstance.enteredSunkenTemple = true;
        }

        // Stores this frame's contents so the next frame can detect additions and removals.
        prevContainsRed = StorageContainsRed;
        prevContainsBlue = StorageContainsBlue;
        prevContainsGreen = StorageContainsGreen;
    }

    void UnlockRed()
    {
        audioSource.clip = activateClip;
        audioSource.Play();
        // Any Lock still pending from Fail is dropped whenever a symbol lights.
        CancelInvoke("Lock");
        CancelInvoke("StopWait");
        waiting = true;
        Invoke("StopWait", 2);
        redSymbolOff.SetActive(false);
        redSymbolOn.SetActive(true);
    }
    void UnlockBlue()
    {
        audioSource.clip = activateClip;
        audioSource.Play();
        CancelInvoke("Lock");
        CancelInvoke("StopWait");
        waiting = true;
        Invoke("StopWait", 2);
        blueSymbolOff.SetActive(false);
        blueSymbolOn.SetActive(true);
    }
    void UnlockGreen()
    {
        audioSource.clip = activateClip;
        audioSource.Play();
        CancelInvoke("Lock");
        CancelInvoke("StopWait");
        waiting = true;
        Invoke("StopWait", 2);
        greenSymbolOff.SetActive(false);
        greenSymbolOn.SetActive(true);
    }
    void Fail()
    {
        // The symbols stay lit for three seconds before Lock turns them all off.
        Invoke("Lock", 3);
        failed = true;
    }
    void Lock()
    {
        audioSource.clip = deactivateClip;
        audioSource.Play();
        redSymbolOff.SetActive(true);
        redSymbolOn.SetActive(false);
        blueSymbolOff.SetActive(true);
        blueSymbolOn.SetActive(false);
        greenSymbolOff.SetActive(true);
        greenSymbolOn.SetActive(false);
    }
    void StopWait()
    {
        waiting = false;
    }

    AudioSource audioSource;
    Animator anim;

    void Open(int isOpen)
    {
        // Converts the int argument with ToBool; LoadCheck reads the resulting flag.
        open = isOpen.ToBool();
    }

    void OpenGateAudio()
    {
        audioSource.clip = openClip;
        audioSource.Play();
    }
}
