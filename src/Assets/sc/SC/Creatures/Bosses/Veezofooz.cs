/*
 * Runs a boss whose setup is deferred: Awake only registers the instance and the respawn handler,
 * hides the object at 0.45 s, and at 0.5 s allows the one-time setup in Check. That setup runs
 * when the object is next enabled, or at once if it is already active. After setup, timed loops
 * pick random attacks (charge, light flicker or spit), a random walk direction and sounds, while
 * FixedUpdate moves the boss according to the current attackType. Its first death does not end it:
 * it drops to one health and charges left in a wall-breaking mode where it neither takes nor deals
 * damage. Only a later Die or Kill finishes it and tells VeezofoozHelper.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Veezofooz : Creature
{
    public float walkSpeed = 4;
    public float chargeSpeed = 8;
    /// <summary>
    /// Read as two groups of five, indices 0 to 4 and 5 to 9, so Spit needs at least ten entries.
    /// </summary>
    public List<PathContainer> spitObjects = new List<PathContainer>();

    public AudioClip lightsClip;
    public AudioClip spitClip;
    
    /// <summary>
    /// Cooldown flags, all starting ready; CC, SC, LS and DS set them back to true.
    /// </summary>
    private bool chargeCooled = true;
    private bool spitCooled = true;
    private bool lightCooled = true;
    private bool directionCooled = true;

    /// <summary>
    /// NULL means idle; FixedUpdate, PhysicsUpdate and RandomStuff all branch on it.
    /// </summary>
    private AttackType attackType = AttackType.NULL;

    public static Veezofooz instance;
    public bool active;
    public bool destroyWall;

    private bool randomWalk;
    
    private Transform mouth;
    private GameObject walkingAudio;

    private int direction;
    public bool stuffAllowed;
    /// <summary>
    /// Makes the setup in Check run once.
    /// </summary>
    private bool done;

    protected override void Awake()
    {
        // base.Awake is not called here; Check calls it later, once.
        instance = this;
        Invoke(nameof(Off), 0.45f);
        Invoke(nameof(SetAllowed), 0.5f);

        Player.onPlayerRespawn += OnPlayerRespawn;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Player.onPlayerRespawn -= OnPlayerRespawn;
    }

    private void OnPlayerRespawn()
    {
        if (active && health > 0)
        {
            ResetFight();
        }
    }

    private void ResetFight()
    {
        health = StartingHealth;
        // The fight restarts from a hidden, disallowed boss at its start point; Check's setup is
        // not repeated, since done stays set.
        gameObject.SetActive(false);
        transform.localPosition = new Vector2(-4.85f, 4.42f);
        
        CanAttackPlayer = false;

        allowed = false;

        VeezofoozHelper.ResetFight();

        StaticDisplay.SetBossHealthBar(health, StartingHealth);
    }

    void Off()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        Check();
    }

    void SetAllowed()
    {
        GameInfo.bossFightInProgress = false;
        stuffAllowed = true;
        
        if (gameObject.activeSelf)
        {
            Check();
        }
    }

    void Check()
    {
        if (stuffAllowed)
        {
            if (!done)
            {
                base.Awake();
                // Child order matters: child 0 is the walking audio object and child 1 the mouth.
                walkingAudio = transform.GetChild(0).gameObject;
                mouth = transform.GetChild(1);

                // Starts idle and begins the walk, attack and 0.1 s physics loops.
                NullAttack();
                Invoke(nameof(RandomWalk), CRandom.Range(3f, 7f));
                Invoke(nameof(RandomStuff), CRandom.Range(6f, 12f));
                InvokeRepeating(nameof(PhysicsUpdate), 0.1f, 0.1f);

                done = true;
            }
        }
    }

    protected override void PhysicsUpdate()
    {
        base.PhysicsUpdate();

        if (!destroyWall)
        {
            // During an attack, while not random walking and not in a direction cooldown, it turns
            // toward the player.
            if (attackType != AttackType.NULL && !randomWalk)
            {
                if (directionCooled)
                {
                    direction = ExtraFunctions.FindDirection(transform.position, GameInfo.player.transform.position);
                }
            }

            // Near-zero horizontal speed is read as blocked: it turns around and holds that
            // direction for 2.5 to 4 s. Each 0.1 s tick that still finds it slow flips it and
            // schedules DS again.
            if (Mathf.Abs(primativeVelocity.x) < 0.5f)
            {
                Invoke(nameof(DS), CRandom.Range(2.5f, 4f));
                directionCooled = false;
                direction *= -1;
            }
        }
    }
    
    private void FixedUpdate()
    {
        if (allowed && health > 0)
        {
            if (GameInfo.playerHealth > 0)
            {
                // Charge uses chargeSpeed with pitch raised to 1.7; any other attack except Spit
                // walks at walkSpeed with normal pitch; Spit stands still, as it does when the
                // player is dead.
                if (attackType == AttackType.Charge)
                {
                    Walk(chargeSpeed, direction, walkingAudio, true, "Charging");

                    if (audioSource != null)
                    {
                        audioSource.pitch = 1.7f;
                    }
                }
                else if (attackType != AttackType.Spit)
                {
                    SetBoolAnim("Charging", false);
                    Walk(walkSpeed, direction, walkingAudio, true, "Walking");

                    if (audioSource != null)
                    {
                        audioSource.pitch = 1f;
                    }
                }
                else
                {
                    StopWalk();
                }
            }
            else
            {
                StopWalk();
            }
                
            FlipWork();
        }
    }

    void StopWalk()
    {
        SetBoolAnim("Charging", false);
        Walk(0, 0, walkingAudio, false, "Walking");
        audioSource.pitch = 1f;
    }

    /// <summary>
    /// No contact damage in wall-breaking mode.
    /// </summary>
    protected override void GiveDamage()
    {
        if (!destroyWall)
        {
            base.GiveDamage();
        }
    }

    protected override void ResetAttack()
    {
        base.ResetAttack();
    }

    public override void TakeDamage(int amount)
    {
        // Immune in wall-breaking mode; otherwise a hit stops it for the step, and the bar shows
        // the post-hit health.
        if (!destroyWall)
        {
            StopWalk();

            StaticDisplay.SetBossHealthBar(health - amount, maxHealth);
        
            base.TakeDamage(amount);
        }
    }

    protected override void Die()
    {
        // First death: kept alive at 1 health and switched to wall-breaking mode heading left,
        // with the attack timers cancelled and the idle reset applied before Charge is set, so
        // FixedUpdate keeps it charging.
        if (!destroyWall)
        {
            health = 1;
            destroyWall = true;
            direction = -1;
            CancelInvoke(nameof(RandomStuff));
            CancelInvoke(nameof(NullAttack));
            NullAttack();
            attackType = AttackType.Charge;
        }
        else
        {
            // Later death: drops item 259, 260 or 261 by roll, notifies the helper and runs the
            // base death. A roll outside 1 to 3 drops nothing.
            var RNG = CRandom.Range(1, 4);
            
            if (RNG == 1)
            {
                DropItem(1, 1, 259);
            }
            else if (RNG == 2)
            {
                DropItem(1, 1, 260);
            }
            else if (RNG == 3)
            {
                DropItem(1, 1, 261);
            }
            
            VeezofoozHelper.instance.BossDie();
            active = false;
            
            base.Die();
        }
    }

    /// <summary>
    /// Finishing path called from outside: flags the achievement, shows 1 health, notifies the
    /// helper and runs the base death; 0.3 s later StopMoving drives health far negative, hides the
    /// bar and silences the walking audio.
    /// </summary>
    public void Kill()
    {
        StatsAndAchievements.getInstance.killedVeeZofooz = true;
        
        health = 1;
        
        StaticDisplay.SetBossHealthBar(health, maxHealth);
        
        VeezofoozHelper.instance.BossDie();
        active = false;
        base.Die();

        Invoke(nameof(StopMoving), 0.3f);
    }

    void StopMoving()
    {
        health = -100000;
        StaticDisplay.SetBossHealthBar();
        walkingAudio.SetActive(false);
    }

    /// <summary>
    /// Charges toward the player's side and returns to idle after 2 to 4 s.
    /// </summary>
    void Charge()
    {
        direction = ExtraFunctions.FindDirection(transform.position, GameInfo.player.transform.position);
        Invoke(nameof(NullAttack), CRandom.Range(2f, 4f));
    }

    /// <summary>
    /// Flickers the light range a rolled number of times, from 3 up, to random values from 0.1 to
    /// 0.75, then leaves it at 0 until NullAttack restores 1 after 7 to 10 s.
    /// </summary>
    public IEnumerator LightsOut()
    {
        ChangeAudioSourceClip(lightsClip, true);
        var flickers = CRandom.Range(3, 7);
        
        for (int i = 0; i < flickers; i++)
        {
            LightManager.RangeModifier = CRandom.Range(0.1f, 0.75f);
            yield return new WaitForSeconds(CRandom.Range(0.05f, 0.15f));
        }

        LightManager.RangeModifier = 0;
        Invoke(nameof(NullAttack), CRandom.Range(7f, 10f));
    }

    IEnumerator Spit()
    {
        if (GameInfo.playerHealth <= 0)
        {
            StopCoroutine(Spit());
        }

        ChangeAudioSourceClip(spitClip, true);

        // A coin flip chooses the first or the second group of five; each non-null entry waits
        // 0.01 to 0.15 s and spawns its objectPath at the mouth if the objectChance roll passes.
        if (CRandom.Bool)
        {
            for (int i = 0; i < 5; i++)
            {
                if (spitObjects[i] != null)
                {
                    yield return new WaitForSeconds(CRandom.Range(0.01f, 0.15f));
                    if (ExtraFunctions.RandomValue((int) spitObjects[i].objectChance.x, (int) spitObjects[i].objectChance.y))
                    {
                        ExtraFunctions.InstaniateObject(spitObjects[i].objectPath, mouth.position,
                            Quaternion.identity);
                    }
                }
            }
        }
        else
        {
            for (int i = 5; i < 10; i++)
            {
                if (spitObjects[i] != null)
                {
                    yield return new WaitForSeconds(CRandom.Range(0.01f, 0.15f));
                    if (ExtraFunctions.RandomValue((int) spitObjects[i].objectChance.x, (int) spitObjects[i].objectChance.y))
                    {
                        ExtraFunctions.InstaniateObject(spitObjects[i].objectPath, mouth.position, Quaternion.identity);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Back to idle: regular clip, full light range, no attack and Speaking off. It is also the
    /// timed end of Charge and LightsOut.
    /// </summary>
    public void NullAttack()
    {
        PlayAudio(ClipType.Regular);
        LightManager.RangeModifier = 1;
        attackType = AttackType.NULL;
        SetBoolAnim("Speaking", false);
    }

    void RandomWalk()
    {
        // A random direction is chosen only while random walking and not in a direction cooldown;
        // the method reschedules itself every 3 to 6 s.
        if (randomWalk && directionCooled)
        {
            direction = ExtraFunctions.RandomInt(-1, 1);
        }
        
        Invoke(nameof(RandomWalk), CRandom.Range(3f, 6f));
    }

    void RandomStuff()
    {
        if (!destroyWall)
        {
            // A new attack is picked only when idle, and RandomType runs even when not allowed. If
            // the picked attack's cooldown flag is down, RandomType rolls again, which only sets
            // attackType for FixedUpdate to act on.
            if (attackType == AttackType.NULL)
            {
                RandomType();

                if (allowed)
                {
                    if (attackType == AttackType.Charge)
                    {
                        if (chargeCooled)
                        {
                            Charge();
                            Invoke(nameof(CC), CRandom.Range(4f, 6f));
                        }
                        else
                        {
                            RandomType();
                        }
                    }
                    else if (attackType == AttackType.Lights)
                    {
                        if (lightCooled)
                        {
                            StartCoroutine(LightsOut());
                            Invoke(nameof(SC), CRandom.Range(6f, 8f));
                        }
                        else
                        {
                            RandomType();
                        }
                    }
                    else if (attackType == AttackType.Spit)
                    {
                        if (spitCooled)
                        {
                            SetBoolAnim("Speaking", true);
                            Invoke(nameof(LS), CRandom.Range(2f, 5f));
                        }
                        else
                        {
                            RandomType();
                        }
                    }
                }
            }

            // Random walking is rerolled on each pass; the loop repeats every 10 to 16 s until the
            // first death cancels it.
            randomWalk = ExtraFunctions.RandomValue(1, 2);
        }

        if (ExtraFunctions.RandomValue(1, 2))
        {
            PlayAudio(ClipType.Regular);
        }

        Invoke(nameof(RandomStuff), CRandom.Range(10f, 16f));
    }

    void RandomType()
    {
        // Of the values 1 to 9, two give Lights, three Charge and four Spit; any other value
        // leaves attackType unchanged.
        var RNG = CRandom.Range(1, 10);

        if (RNG == 1 || RNG == 2)
        {
            attackType = AttackType.Lights;
        }

        if (RNG == 3 || RNG == 4 || RNG == 5)
        {
            attackType = AttackType.Charge;
        }

        if (RNG == 6 || RNG == 7 || RNG == 8 || RNG == 9)
        {
            attackType = AttackType.Spit;
        }
    }

    /// <summary>
    /// Cooldown resets, run by Invoke from RandomStuff and from PhysicsUpdate.
    /// </summary>
    void CC()
    {
        chargeCooled = true;
    }
    
    void SC()
    {
        spitCooled = true;
    }

    void LS()
    {
        lightCooled = true;
    }

    void DS()
    {
        directionCooled = true;
    }
}
