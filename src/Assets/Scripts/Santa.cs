/*
 * Runs a one-off night visit by a character who walks into the house, eats the cookies and milk
 * tracked by SantaHelper, and leaves a gift if it ate both. Awake registers the instance and polls
 * ActiveCheck every 0.1 s. Once it is night and both foods are present, EnterHouse starts
 * EnterHouseWork, which sets direction while FixedUpdate turns direction into velocity, walk
 * sound, animation and facing. LeaveHouseWork walks back out, then destroys the character if it
 * was satisfied or just deactivates it. The static active and used flags carry this state, and
 * ClearStatics resets them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Santa : MonoBehaviour
{
    public static Santa instance;
    public static bool active;
    public static bool used;
    [Space(6)]
    public GameObject giftPrefab;

    [Space(8)]
    public SwitchScene outsideDoor;
    public SwitchScene insideDoor;

    [Space(8)]
    public AudioClip[] cookieClips;
    public AudioClip[] milkClips;

    GameObject walkAudio;
    AudioSource audioSource;
    Rigidbody2D rigidbody2d;
    Animator anim;

    [Space(8)]
    public int direction;
    public bool facingRight = true;
    public float walkSpeed = 4f;

    public bool ateCookies;
    public bool ateMilk;

    Vector2 localPos
    {
        get { return transform.localPosition; } 
        set { transform.localPosition = value; }
    }
    Vector2 realPos
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

    /// <summary>
    /// Linear search over SantaHelper.foodItems by DiffAll from this transform. The large start
    /// value lets any item beat it, and an empty list returns null.
    /// </summary>
    GiveItemNew closestFoodItem
    {
        get
        {
            GiveItemNew returnThing = null;
            float dist = 10000000000;
            foreach (var item in SantaHelper.foodItems)
            {
                float diff = CMath.DiffAll(transform.position, item.transform.position);
                if (diff < dist)
                {
                    returnThing = item;
                    dist = diff;
                }
            }
            return returnThing;
        }
    }

    public static void ClearStatics()
    {
        active = false;
        used = false;
    }

    void Awake()
    {
        instance = this;

        walkAudio = transform.GetChild(0).gameObject;
        audioSource = GetComponent<AudioSource>();
        rigidbody2d = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();

        ExtraFunctions.RegisterColliderFully(gameObject);

        InvokeRepeating("ActiveCheck", 0.1f, 0.1f);
        Invoke("SaveCheck", 0.1f);
    }

    void ActiveCheck()
    {
        if (!used && !active && Sun.IsNightTime && SantaHelper.cookiesLeft && SantaHelper.milkLeft)
        {
            EnterHouse();
        }
    }
    /// <summary>
    /// Runs once, 0.1 s after Awake, so the static flags decide what happens on load: used removes
    /// the character, and active restarts the visit from the start point.
    /// </summary>
    void SaveCheck()
    {
        if (used)
        {
            Destroy(gameObject);
        }

        if (active)
        {
            EnterHouse();
        }
    }

    void FixedUpdate()
    {
        if (direction != 0)
        {
            // Only x velocity is set, keeping the existing y; walkSpeed 4 with direction -1 gives
            // x of -4.
            rigidbody2d.velocity = new Vector2(walkSpeed * direction, rigidbody2d.velocity.y);

            walkAudio.SetActiveSafe(true);
            anim.SetBool("Walking", true);

            FlipWork();
        }
        else
        {
            anim.SetBool("Walking", false);
            walkAudio.SetActiveSafe(false);
        }
    }

    void FlipWork()
    {
        // Flips only when the facing disagrees with a nonzero direction, so standing still keeps
        // the current facing.
        if ((!facingRight && direction > 0) || (facingRight && direction < 0))
        {
            Flip();
        }
    }

    void Flip()
    {
        facingRight = !facingRight;

        transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
    }

    /// <summary>
    /// Skips the walk: spawns the gift at a fixed spot, destroys all tracked cookies and milk, and
    /// marks the visit used. With no SantaHelper it returns right after spawning the gift, leaving
    /// the flags and the character as they were.
    /// </summary>
    public static void JustLeaveGift()
    {
        if (instance == null) { return; }
        Extras.InstantiateObject(instance.giftPrefab, new Vector3(129.0646f, 43.12713f, 0), Quaternion.identity, true);

        if (SantaHelper.instance == null) { return; }
        for (int i = 0; i < SantaHelper.instance.cookies.Count; i++)
        {
            if (SantaHelper.instance.cookies[i] != null)
            {
                Destroy(SantaHelper.instance.cookies[i].gameObject);
            }
        }
        for (int i = 0; i < SantaHelper.instance.milk.Count; i++)
        {
            if (SantaHelper.instance.milk[i] != null)
            {
                Destroy(SantaHelper.instance.milk[i].gameObject);
            }
        }

        active = false;
        used = true;
        Destroy(instance.gameObject);
    }

    public static void EnterHouse()
    {
        if (instance == null) { return; }
        instance.gameObject.SetActiveSafe(true);
        EventManager.SignalSceneChanged();
        instance.StartCoroutine(instance.EnterHouseWork());
    }
    IEnumerator EnterHouseWork()
    {
        active = true;
        // Places the character at its fixed start point in local space; LeaveHouseWork walks back
        // to this same point.
        localPos = new Vector2(-26.66f, -51.98f);
        EventManager.SignalSceneChanged();

        while (!realPos.Overlap(outsideDoor.transform.position, 1f))
        {
            direction = realPos.DirectionX(outsideDoor.transform.position);
            yield return null;
        }
        direction = 0;
        outsideDoor.OpenDoor(gameObject);
        yield return new WaitForSeconds(1f);

        while (!(closestFoodItem == null))
        {
            var item = closestFoodItem;
            // The walk audio child's position serves as the reach point. The loop also ends if the
            // item is destroyed elsewhere during the walk.
            while (!(item == null) &&
                !((Vector2)walkAudio.transform.position).Overlap(item.transform.position, 0.75f))
            {
                direction = ((Vector2)transform.position).DirectionX(item.transform.position);

                yield return null;
            }
            direction = 0;

            if (item != null)
            {
                audioSource.Stop();

                if (item.itemId == ItemID.Cookie)
                {
                    audioSource.clip = cookieClips.RandomItem();
                    ateCookies = true;
                }
                if (item.itemId == ItemID.Milk)
                {
                    audioSource.clip = milkClips.RandomItem();
                    ateMilk = true;
                }
                audioSource.Play();

                Destroy(item.gameObject);

                // Waits for the eating clip to finish before choosing the next item.
                yield return new WaitForSeconds(audioSource.clip.length);
            }

            // If one kind of food is gone without having been eaten, the visit cannot end with a
            // gift, so the character turns around three times and leaves.
            if ((!SantaHelper.cookiesLeft && !ateCookies) || (!SantaHelper.milkLeft && !ateMilk))
            {
                yield return new WaitForSeconds(1f);
                Flip();
                yield return new WaitForSeconds(0.9f);
                Flip();
                yield return new WaitForSeconds(0.8f);
                Flip();
                yield return new WaitForSeconds(2f);
                StartCoroutine(LeaveHouseWork());
                yield break;
            }

            if ((item == null) && 
                (SantaHelper.cookiesLeft || ateCookies) && 
                (SantaHelper.milkLeft || ateMilk))
            {
                item = closestFoodItem;
            }

            yield return null;
        }
        direction = 0;
        yield return new WaitForSeconds(1f);

        //leave present
        if (ateCookies && ateMilk)
        {
            Extras.InstantiateObject(instance.giftPrefab, transform.position, Quaternion.identity, true);
        }
        
        yield return new WaitForSeconds(1f);
        StartCoroutine(LeaveHouseWork());
    }

    IEnumerator LeaveHouseWork()
    {
        while (!realPos.Overlap(insideDoor.transform.position, 1f))
        {
            direction = realPos.DirectionX(insideDoor.transform.position);
            yield return null;
        }
        direction = 0;
        insideDoor.OpenDoor(gameObject);
        yield return new WaitForSeconds(1f);

        while (!localPos.Overlap(new Vector2(-26.66f, -51.98f), 0.5f))
        {
            direction = localPos.DirectionX(new Vector2(-26.66f, -51.98f));
            yield return null;
        }

        active = false;

        // Only a visit that ate both foods ends for good; otherwise the object is deactivated with
        // used still false.
        if (ateCookies && ateMilk)
        {
            used = true;
            Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
