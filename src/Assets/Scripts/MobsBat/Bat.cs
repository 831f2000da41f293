/*
 * Flies a bat toward the player while they are within followRadius and otherwise back to its home
 * point, where it parks and rests until the player comes near again. PhysicsUpdate, every 0.1
 * seconds, picks the target direction; Update eases the current direction toward it; FixedUpdate
 * flies, snaps to home when there and keeps the bat pinned while resting. Speed and follow radius
 * are rerolled every few seconds, and the flight sound child is off while resting or dead.
 */
using UnityEngine;

public class Bat : Creature
{
    public Vector2 randomFlySpeed = new Vector2(3, 5);
    public Vector2 randomFollowRadius = new Vector2(9, 11);
    public float flySpeed = 4;
    public float followRadius = 10;

    public Vector2 home;
    public bool atHome;
    public bool followPlayer;
    public bool resting;
    public Vector2 direction;
    public Vector2 newDirection;
    public AudioSource flyAudio;

    protected override void Awake()
    {
        base.Awake();
        flyAudio = transform.GetChild(0).GetComponent<AudioSource>();
        RandomStuff();
        InvokeRepeating("ActiveCheck", 0.05f, 0.05f);
        InvokeRepeating("PhysicsUpdate", 0, 0.1f);
    }

    protected override void PhysicsUpdate()
    {
        base.PhysicsUpdate();
        followPlayer = ExtraFunctions.Overlap(
            gameObject, GameInfo.player, followRadius);
        if (followPlayer && playerHealth > 0)
            newDirection = ExtraFunctions.FindDirectionVector(
                Position, PlayerPos);
        else
        {
            // atHome only updates while not following, within 0.8 units of home.
            atHome = ExtraFunctions.Overlap(
                transform.position, home, 0.8f);
            newDirection = ExtraFunctions.FindDirectionVector(
                Position, home);
        }
    }

    void ActiveCheck()
    {
        // Wakes at one unit inside the follow radius, for example within 9 units when followRadius
        // is 10, and uses the death clip as its waking cry.
        if (ExtraFunctions.Overlap(Position, PlayerPos, followRadius - 1f) && resting && health > 0 && playerHealth > 0)
        {
            PlayAudio(ClipType.Death);
            SetBoolAnim("resting", false);
            resting = false;
        }
    }

    protected override void Update()
    {
        base.Update();
        direction = ExtraFunctions.LerpVector(
            direction, newDirection, Time.deltaTime * 4.5f,
            Time.deltaTime * 2.5f);
    }

    void FixedUpdate()
    {
        if (allowed && health > 0)
        {
            if (!resting)
            {
                Fly(flySpeed, direction);
                FlipWork();
            }

            // Only reached when flying, so the bat settles once on arrival and stays resting until
            // ActiveCheck wakes it.
            if (atHome && !followPlayer && gameObject.activeSelf && !resting)
            {
                transform.position = home;
                SetBoolAnim("resting", true);
                resting = true;
            }
        }

        // Runs even when not allowed or dead, so a resting bat stays fixed at home with no
        // velocity.
        if (resting)
        {
            flyAudio.gameObject.SetActiveSafe(false);
            transform.position = home;
            SetRigidbodyVelocity(0, 0);
        }
        else
            flyAudio.gameObject.SetActiveSafe(true);
    }

    protected override void Die()
    {
        base.Die();
        flyAudio.gameObject.SetActive(false);
        flyAudio.enabled = false;
        PlayAudio(ClipType.Death);
        // Gravity lets the dead bat fall; Respawn sets it back to zero for flight.
        rigidbody2d.gravityScale = 1f;
        for (int i = 0; i < CRandom.Range(1, 3); i++)
        {
            DropItem(1, 1, 289);
        }
    }

    public override void Respawn()
    {
        base.Respawn();
        flyAudio.gameObject.SetActive(true);
        flyAudio.enabled = true;
        rigidbody2d.gravityScale = 0f;
    }

    void RandomStuff()
    {
        if (gameObject.activeInHierarchy)
        {
            // The upper bound is raised by 1, so the default ranges pass 9 to 12 for the radius
            // and 3 to 6 for the speed.
            followRadius = CRandom.Range(randomFollowRadius.x, randomFollowRadius.y + 1f);
            flySpeed = CRandom.Range(randomFlySpeed.x, randomFlySpeed.y + 1f);
            Invoke("RandomStuff", (float)CRandom.Range(2.5f, 3.5f));
        }
        else
        {
            // While inactive, the reroll is retried every 3 seconds instead of being dropped.
            Invoke("RandomStuff", 3f);
        }
    }
}
