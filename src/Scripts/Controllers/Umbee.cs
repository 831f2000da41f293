/*
 * Controls a creature that wanders within x bounds, jumps, squeaks and blinks on random timers,
 * fights others of its kind and eats plums. Awake rolls its health and starts every timer;
 * registering with UmbeeManager at 0.1 seconds comes before fetching enemies at 0.2. EnemyCheck
 * and PlumCheck keep the nearest live enemy and available plum, and Coords steers toward them.
 * AttackCheck hits an enemy or eats a plum within 1 unit, and FixedUpdate walks or heads back into
 * bounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class Umbee : Creature
{
    public Vector2 randomWalkSpeed = new Vector2(1f, 3f);
    public Vector2 randomJumpForce = new Vector2(3f, 6f);
    [SerializeField] private float walkSpeed = 2f;
    [SerializeField] private float jumpForce = 4.5f;
    [SerializeField] private bool walk;
    [SerializeField] private int direction;
    /// <summary>
    /// x must lie strictly between bounds.x and bounds.y.
    /// </summary>
    bool inBounds { get { return Position.x > bounds.x && Position.x < bounds.y; } }
    public Vector2 bounds;

    public List<GiveItemNew> plums = new List<GiveItemNew>();

    public Color origColour;
    bool boundsBack;

    Umbee[] enemies;
    Umbee closestEnemy;
    GiveItemNew closestPlum;
    float plumTime;

    float closestDistance
    {
        get
        {
            // 1000 means no target: it is above every range check (1, 10, 15), so missing or dead
            // enemies are never chased or hit.
            if (closestEnemy != null && closestEnemy.health > 0 && health > 0)
            {
                return CMath.DiffAll(Position, closestEnemy.transform.position);
            }
            else
            {
                return 1000;
            }
        }
    }

    float closestPlumDistance
    {
        get
        {
            if (closestPlum != null && closestPlum.allowed && health > 0 && CMath.Diff(Position.y, closestPlum.transform.position.y) < 5)
            {
                return CMath.DiffAll(Position, closestPlum.transform.position);
            }
            else
            {
                return 1000;
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();

        origColour = spriteRenderer.color;
        fadeOutColour = new Color(origColour.r, origColour.g, origColour.b, 0);
        health = CRandom.RangeS(6, 9);
        vanillaHealth = health;

        // turn off transform scale in SaveObject.
        SaveObject save = GetComponent<SaveObject>();
        if (save != null)
            save.transformScale = false;

        Invoke("LateAwake", 0.1f);
        Invoke("LaterAwake", 0.2f);
        InvokeRepeating("Coords", 0.2f, 0.2f);

        InvokeRepeating("Jump", 1, CRandom.Range(2f, 4f));
        InvokeRepeating("Squeak", 1, CRandom.Range(1.5f, 3f));
        InvokeRepeating("Randomize", 1, CRandom.Range(3f, 6f));
        InvokeRepeating("PlumCheck", 1, CRandom.Range(3f, 5f));
        InvokeRepeating("EnemyCheck", 1, CRandom.Range(4f, 6f));
        InvokeRepeating("BlinkAnim", 1, CRandom.Range(1.5f, 4f));

        InvokeRepeating("AttackCheck", CRandom.Range(0.75f, 1), CRandom.Range(0.75f, 1));
    }

    void LateAwake()
    {
        UmbeeManager.Register(this);
    }

    void LaterAwake()
    {
        enemies = UmbeeManager.Enemies(this);
        UmbeeManager.Move(this);
    }

    void PlumCheck()
    {
        if (health <= 0)
            return;

        // A plum replaces the current target only if strictly closer; with no valid target,
        // starting at 1e15 lets any allowed plum win.
        float minNum = 0;

        if (closestPlum != null && closestPlum.allowed)
        {
            minNum = CMath.DiffAll(Position, closestPlum.transform.position);
        }
        else
        {
            minNum = 1e15f;
        }

        foreach (var plum in plums)
        {
            if (plum != null)
            {
                float closestNum = CMath.DiffAll(Position, plum.transform.position);
                if (plum.allowed && closestNum < minNum)
                {
                    closestPlum = plum;
                    minNum = closestNum;
                }
            }
        }
    }

    void EnemyCheck()
    {
        if (health <= 0)
            return;

        float minNum = 0;

        if (closestEnemy != null && closestEnemy.health > 0)
        {
            minNum = CMath.DiffAll(Position, closestEnemy.transform.position);
        }
        else
        {
            minNum = 1e15f;
        }

        foreach (var enemy in enemies)
        {
            if (enemy != null)
            {
                float closestNum = CMath.DiffAll(Position, enemy.transform.position);
                if (enemy.health > 0 && closestNum < minNum)
                {
                    closestEnemy = enemy;
                    minNum = closestNum;
                }
            }
        }
    }

    void AttackCheck()
    {
        if (health <= 0)
            return;

        // Enemies are checked first, so next to both an enemy and a plum the creature fights.
        if (closestDistance <= 1)
        {
            closestEnemy.TakeDamage(2, true);
            StatsAndAchievements.getInstance.gotUmbeesToFight = true;
        }
        else if (closestPlumDistance <= 1)
        {
            // plumTime is checked before it is raised, so the plum is collected on the third check
            // in range, when the count reaches 2.
            if (plumTime >= 2)
                closestPlum.CollectItem(false);
            plumTime += 1;
        }
    }

    void Coords()
    {
        // An enemy within 10 outranks a plum within 15; with neither, direction is left to
        // Randomize and FixedUpdate.
        if (closestDistance <= 10)
        {
            direction = CMath.DirectionX(Position, closestEnemy.transform.position);
        }
        else if (closestPlumDistance <= 15)
        {
            direction = CMath.DirectionX(Position, closestPlum.transform.position);
        }
    }

    private void FixedUpdate()
    {
        if (health <= 0 || !allowed)
            return;
        // Out of bounds with no target near, the creature heads back for 3 seconds. boundsBack
        // blocks this branch until StopBack, and meanwhile the next branch keeps it walking
        // because inBounds is false.
        if (!inBounds && !boundsBack && closestDistance > 10 && closestPlumDistance > 15)
        {
            if (Position.x < bounds.x)
            {
                direction = 1;
            }
            else
            {
                direction = -1;
            }
            boundsBack = true;
            Invoke("StopBack", 3);
        }
        else if (walk || !inBounds)
        {
            Walk(walkSpeed, direction, null, true, "Walking");
        }
        else
        {
            Walk(0, 0, null, false, "Walking");
        }
        FlipWork();
    }

    void StopBack()
    {
        boundsBack = false;
    }

    void Randomize()
    {
        walk = ExtraFunctions.RandomValue(1, 2);
        // Direction is rerolled only when nothing is in chase range, so Randomize does not
        // overwrite Coords' steering.
        if (closestEnemy == null || closestDistance > 10)
        {
            if (closestPlum == null || closestPlumDistance > 15)
            {
                direction = ExtraFunctions.RandomInt(-1, 1);
            }
        }

        walkSpeed = CRandom.Range(randomWalkSpeed);
        jumpForce = CRandom.Range(randomJumpForce);
    }

    void Jump()
    {
        if (health > 0)
        {
            rigidbody2d.AddForce(new Vector2(0, jumpForce), ForceMode2D.Impulse);
        }
    }

    void Squeak()
    {
        if (health > 0)
        {
            PlayAudio(ClipType.Regular);
        }
    }

    void BlinkAnim()
    {
        SetBoolAnim("Blink", ExtraFunctions.RandomValue(1, 3));
    }
}
