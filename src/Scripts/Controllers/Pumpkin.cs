/*
 * Runs a pumpkin character whose mood follows how many of its items are gone, and which flees into
 * a hut when upset enough. Update maps the itemsStolen count to a state: 0 is normal, 1 to 3
 * worried, and 4 or more crying. Each change swaps the child sprite and plays a sound once. Crying
 * starts FleeAndHide, which walks the pumpkin to the hut door and on to the stump hut, slides the
 * hiding pumpkin into place and deactivates this object. PhysicsUpdate runs every 0.1 seconds and
 * greets the player on entering the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pumpkin : Creature
{
    public static Pumpkin instance;
    public SpriteRenderer scene;
    private bool playerPrevInScene;
    public AudioSource jumpAudio;
    private int direction;

    [Space(10)] public Sprite normalState;
    public Sprite woriedState;
    public Sprite cryBabyState;
    SpriteRenderer childRenderer;

    [Space(10)] public GameObject moneyBag;
    public List<GiveItemNew> minorItems = new List<GiveItemNew>();

    int itemsStolen
    {
        get
        {
            // A missing money bag counts as 5, enough on its own for the crying state.
            if (moneyBag == null)
                return 5;

            int counter = 0;
            foreach (var item in minorItems)
            {
                // Null entries, which include destroyed Unity objects, count as taken.
                if (item == null)
                    counter++;
            }
            return counter;
        }
    }

    [Space(10)] public float walkSpeed = 6.5f;
    bool grounded
    {
        get { return feet.IsTouchingLayers(LayerMask.GetMask("Locations")); }
    }
    CircleCollider2D feet;

    PState sadState;
    public bool fleeing;
    public SwitchScene hutDoor;
    public GameObject stumpHut, hidingPumkin;

    protected override void Awake()
    {
        base.Awake();
        instance = this;
        feet = GetComponent<CircleCollider2D>();
        childRenderer = transform.GetChild(0).GetComponent<SpriteRenderer>();
        // If fleeing is true one second after Awake, the flee sequence restarts from its first
        // step.
        Invoke("LoadedDataCheck", 1f);
        InvokeRepeating("PhysicsUpdate", 0.1f, 0.1f);
    }

    void LoadedDataCheck()
    {
        if (fleeing)
            StartCoroutine(FleeAndHide());
    }

    IEnumerator FleeAndHide()
    {
        fleeing = true;
        StatsAndAchievements.getInstance.offendedPumpkin = true;
        yield return new WaitForSeconds(1f);

        rigidbody2d.isKinematic = false;
        rigidbody2d.simulated = true;

        // direction is the only link to movement: FixedUpdate walks toward it while crying, and
        // the loop ends once x is within 0.4 units of the door.
        while (CMath.Diff(Position.x, hutDoor.transform.position.x) > 0.4f)
        {
            direction = CMath.DirectionX(Position, hutDoor.transform.position);
            yield return null;
        }
        direction = 0;
        hutDoor.OpenDoor(gameObject);
        yield return new WaitForSeconds(1);

        CryBabyAudio();
        while (CMath.Diff(Position.x, stumpHut.transform.position.x) > 0.4f)
        {
            direction = CMath.DirectionX(Position, stumpHut.transform.position);
            yield return null;
        }

        direction = 0;
        yield return new WaitForSeconds(2);

        hidingPumkin.SetActive(true);

        float moveProgress = 0;
        Vector2 origPos = hidingPumkin.transform.localPosition;
        // At 0.2 per second the slide takes about 5 seconds to reach its target height.
        while (moveProgress < 1)
        {
            hidingPumkin.transform.localPosition = Vector2.Lerp(origPos, new Vector2(origPos.x, -2.936001f), moveProgress);
            moveProgress += 0.2f * Time.deltaTime;
            yield return null;
        }
        fleeing = false;
        gameObject.SetActive(false);
    }

    protected override void PhysicsUpdate()
    {
        base.PhysicsUpdate();

        if (!playerPrevInScene && scene.Contains(playerPos))
            Invoke("HiAudio", 1f);
        playerPrevInScene = scene.Contains(playerPos);
    }

    private void FixedUpdate()
    {
        if (direction != 0 && sadState == PState.CryBaby && health > 0)
        {
            Walk(walkSpeed, direction, null, true, "Hopping");
            FlipWork();
        }
        else
        {
            Walk(walkSpeed, direction, null, false, "Hopping");
        }
    }

    protected override void Update()
    {
        base.Update();

        // The sprite checks make each branch fire once per change, and each return limits a frame
        // to one state change.
        if (itemsStolen <= 0 && childRenderer.sprite != normalState)
        {
            sadState = PState.Normal;
            childRenderer.sprite = normalState;
            return;
        }

        if (itemsStolen >= 4 && childRenderer.sprite != cryBabyState)
        {
            sadState = PState.CryBaby;
            childRenderer.sprite = cryBabyState;
            StartCoroutine(FleeAndHide());
            CryBabyAudio();
            return;
        }

        if (itemsStolen >= 1 && itemsStolen < 4 && childRenderer.sprite != woriedState)
        {
            sadState = PState.Worried;
            childRenderer.sprite = woriedState;
            WorriedAudio();
            return;
        }
    }

    #region Audio
    public void HiAudio()
    {
        PlayAudio(ClipType.Regular);
    }

    public void WorriedAudio()
    {
        PlayAudio(ClipType.Damaged);
    }

    public void CryBabyAudio()
    {
        PlayAudio(ClipType.Death);
    }

   public void JumpAudio()
    {
        jumpAudio.Play();
    }

    #endregion
}
