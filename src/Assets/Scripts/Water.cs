/*
 * Water volume that reacts to several objects entering and leaving its trigger. The player's body
 * gets slower animation, reduced jump, walk and sprint values in slot 4 of the player's modifier
 * arrays, and lower gravity after a short delay. The player's ears object swaps the music tracks,
 * disables listed objects and lowers the pitch of listed audio sources, and the burn-out zone
 * notifies the inventory. Other creatures allowed in water float under low gravity, have
 * extinguishable items put out, and stop catching fire. The exit handler reverses each change, and
 * splashes go through SplashPool.
 */
using UnityEngine;
using VelsaVel.EasyInventory;
using UnityEngine.Serialization;

public class Water : MonoBehaviour
{
    GameObject player;
    GameObject playerEars;
    GameObject playerBurnOut;
    Animator playerAnimator;
    Rigidbody2D playerRigidbody;
    /// <summary>
    /// Both arrays are read at indices 0 to 4, so each needs at least five clips.
    /// </summary>
    public AudioClip[] enterWaterTracks; // enter to the exit tracks
    public AudioClip[] exitWaterTracks; // exit tracks
    public GameObject[] disableInWater;
    public AudioSource[] changePitch;
    /// <summary>
    /// Written to slot 4 of extraJumpForce while the player is inside; that slot is reset to 0 on
    /// exit.
    /// </summary>
    public float jumpHeightModifier = -600;

    bool inWater;
    bool cooldown = true;
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        playerEars = GameObject.FindGameObjectWithTag("PlayerUnderWater");
        playerBurnOut = GameObject.FindGameObjectWithTag("BurnOutZone");
        playerAnimator = player.GetComponent<Animator>();
        playerRigidbody = player.GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (inWater)
        {
            // Zeroed every frame rather than once on entry, so it stays zero for as long as the
            // player remains inside.
            GameInfo.playerScript.fallAmount = 0;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == player) // player check
        {
            inWater = true;
            GameInfo.playerScript.semiInWater = true;
            playerAnimator.speed = .85f;
            GameInfo.playerScript.extraJumpForce[4] = jumpHeightModifier;
            GameInfo.playerScript.extraWalkSpeed[4] = -2;
            GameInfo.playerScript.extraSprintSpeed[4] = -3;

            // Gravity is lowered after 0.11 seconds rather than at once; the exit handler cancels
            // this invoke.
            Invoke("Gravity025", .11f);
            SplashAudio(other.gameObject);
        }
        if (other.gameObject == playerEars) // player check
        {
            AudioHandler.instance.ChangeAudio(enterWaterTracks[0], enterWaterTracks[1], enterWaterTracks[2], enterWaterTracks[3], enterWaterTracks[4]);
            foreach (var item in disableInWater)
            {
                if (item != null)
                    item.SetActive(false);
            }
            foreach (var item in changePitch)
            {
                if (item != null)
                    item.pitch = 0.8f;
            }
            GameInfo.playerScript.fullyInWater = true;
        }
        if (other.gameObject == playerBurnOut) // player check
        {
            PlayerInventory.OnPlayerEnterWater();
        }

        // Crabs are excluded by name, and a creature's splash plays only while the player is not
        // in the water.
        if (other.gameObject.AllowedToUseWater() && !other.gameObject.name.Contains("Crab")) // creature check
        {
            if (!inWater)
                SplashAudio(other.gameObject);
            if (other.gameObject.GetComponent<Rigidbody2D>() != null)
            {
                other.gameObject.GetComponent<Rigidbody2D>().gravityScale = 0.25f;
                // Velocity is zeroed so the object drifts from rest under the reduced gravity.
                other.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            }
            ExtinguishCheck(other.gameObject);
        }

        // Runs for any entering object, not only water users; Creature is checked first, and
        // MobCheck only when there is no Creature.
        if (other.gameObject.GetComponent<Creature>() != null)
        {
            other.gameObject.GetComponent<Creature>().canCatchOnFire = false;
        }
        else if (other.gameObject.GetComponent<MobCheck>() != null)
        {
            other.gameObject.GetComponent<MobCheck>().canCatchOnFire = false;
        }
    }
    /// <summary>
    /// Looks up the item referenced by a GiveItemNew component. If that item is extinguishable,
    /// plays the extinguish sound keyed by this water's instance ID and spawns the prefabs of each
    /// linked item that supports the Extinguishable dependant type.
    /// </summary>
    protected void ExtinguishCheck(GameObject gameObject)
    {
        var giveItem = gameObject.GetComponent<GiveItemNew>();
        if (giveItem != null)
        {
            var item = ItemDatabase.GetItem(giveItem.itemId);

            if (item.IsValid() && item.IsType(ItemType.Extinguishable))
            {
                ItemSettingsManager.TryPlayExtinguishItemAudio(item, transform.GetInstanceID().ToString(), transform.position);

                foreach (var linked in item.Linked)
                {
                    if (linked.IsValid() && linked.IsDependantTypeSupported(ItemType.Extinguishable))
                    {
                        ItemDatabase.InstantiateItemPrefabs(linked.ID, linked.Value);
                    }
                }
            }
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == player) // player check
        {
            inWater = false;
            GameInfo.playerScript.semiInWater = false;
            playerAnimator.speed = 1f;
            GameInfo.playerScript.extraJumpForce[4] = 0;
            GameInfo.playerScript.extraWalkSpeed[4] = 0;
            GameInfo.playerScript.extraSprintSpeed[4] = 0;
            // An upward push of 250 on exit gives a small hop out of the surface.
            playerRigidbody.AddForce(new Vector2(0, 250));
            // Cancels a pending gravity drop, so leaving within 0.11 seconds of entering still
            // ends with normal gravity.
            CancelInvoke("Gravity025");
            Gravity1();
            SplashAudio(other.gameObject);
        }
        if (other.gameObject == playerEars) // player check
        {
            // Switches to the exit tracks and undoes the disabling and pitch change made when the
            // ears entered.
            AudioHandler.instance.ChangeAudio(exitWaterTracks[0], exitWaterTracks[1], exitWaterTracks[2], exitWaterTracks[3], exitWaterTracks[4]);
                foreach (var item in disableInWater)
                {
                if(item != null)
                    item.SetActive(true);
            }
                foreach (var item in changePitch)
                {
                if (item != null)
                    item.pitch = 1;
            }
            GameInfo.playerScript.fullyInWater = false;
        }
        if (other.gameObject.AllowedToUseWater() && !other.gameObject.name.Contains("Crab")) // creature check
        {
            if (!inWater)
                SplashAudio(other.gameObject);
            if (other.gameObject.GetComponent<Rigidbody2D>() != null)
                other.gameObject.GetComponent<Rigidbody2D>().gravityScale = 1f;
        }

        if (other.gameObject.GetComponent<Creature>() != null)
        {
            other.gameObject.GetComponent<Creature>().canCatchOnFire = true;
        }
        else if (other.gameObject.GetComponent<MobCheck>() != null)
        {
            other.gameObject.GetComponent<MobCheck>().canCatchOnFire = true;
        }
    }



    /// <summary>
    /// Together with the lower gravity, sets a small upward velocity of 0.25; Gravity1 restores
    /// normal gravity.
    /// </summary>
    void Gravity025() // used for delay
    {
        playerRigidbody.gravityScale = .25f;
        playerRigidbody.velocity = new Vector2(0, .25f);
    }
    void Gravity1() // used for delay
    {
        playerRigidbody.gravityScale = 1f;
    }

    private void SplashAudio(GameObject obj)
    {
        SplashPool.PlaySplash(obj.transform.position, SplashType.Water);
        // cooldown is cleared here and set again by Cool 0.2 seconds later.
        Invoke("Cool", 0.2f);
        cooldown = false;
    }

    void Cool()
    {
        cooldown = true;
    }
}
