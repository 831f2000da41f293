/*
 * Boss bird summoned by dropping feathers. RegisterFeather tracks feathers dropped while the
 * player stands in the feather zone. When at least eight of them lie in featherBounds for 3 s,
 * eight are consumed in smoke and the boss activates. While active it flies between random points
 * in flyBounds, lays eggs and leaves when the player exits sceneBounds. On death it hides instead
 * of being destroyed, so it can be summoned again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BigBlue : Creature
{
    public static BigBlue instance;
    public SpriteRenderer sceneBounds;
    public SpriteRenderer featherBounds;
    public SpriteRenderer flyBounds;
    public GameObject eggPrefab;
    public GameObject blackSmokePrefab;
    public AudioClip bossMusic;
    public static bool playerInFeatherZone => instance != null && instance.featherBounds.Contains(instance.PlayerPos);
    AudioClip originalMusic;
    Vector2 startPos;
    Vector2 currentPoint;
    Vector2 direction;
    Vector2 newDirection;

    bool active;
    float yMod;
    float featherTime;
    List<GiveItemNew> droppedFeathers = new List<GiveItemNew>();
    public int feathersDropped {
        get {
            int count = 0;
            foreach (var f in droppedFeathers) {
                // Only feathers that still exist and lie inside featherBounds are counted.
                if (f != null && featherBounds.Contains(f.transform.position)) {
                    count++;
                }
            }
            return count;
        }
    }
    public static void RegisterFeather(GiveItemNew feather) {
        // Feathers are ignored when no instance exists, when the player is outside the feather
        // zone, or when the feather is already listed.
        if (instance == null || playerInFeatherZone == false || feather != null && instance.droppedFeathers.Contains(feather)) {
            return;
        }
        instance.droppedFeathers.Add(feather); 
    }

    bool activateAllowed = true;

    protected override void Awake() {
        base.Awake();
        instance = this;
        startPos = Position;
        currentPoint = flyBounds.RandomPoint();
        direction = ExtraFunctions.FindDirectionVector(Position, new Vector2(currentPoint.x, yMod));
        // The boss deactivates 0.5 s after Awake, while its repeating timers keep scheduling the
        // activation and laying checks.
        Invoke("Dissable", 0.5f);
        InvokeRepeating("LayCheck", 1f, 1f);
        InvokeRepeating("ActiveCheck", 0.5f, 0.5f);
        InvokeRepeating("PhysicsUpdate", 0.1f, 0.1f);
    }
    void Dissable() {
        gameObject.SetActive(false);
    }

    void ActiveCheck() {
        if (activateAllowed && !active && feathersDropped >= 8) {
            // Checks run every 0.5 s, so six checks in a row with eight or more feathers reach the
            // 3 s threshold. Any check that fails resets it.
            featherTime += 0.5f;
        } else {
            featherTime = 0f;
        }
        if (featherTime >= 3f) {
            int destroyed = 0;
            foreach (var f in droppedFeathers) {
                // Eight feathers at most are consumed, even if more are listed.
                if (f != null && destroyed < 8) {
                    Extras.InstantiateObject(blackSmokePrefab, f.transform.position);
                    Extras.DestroyObject(f.gameObject);
                    destroyed++;
                }
            }
            Activate();
        }
    }

    public void Activate() {
        // The current track is stored first so Deactivate can restore it.
        originalMusic = AudioHandler.instance.musicTrack.clip;
        StaticDisplay.SetBossHealthBar(health, maxHealth);
        AudioHandler.instance.ChangeAudio(bossMusic);
        Respawn();
        featherTime = 0f;
        gameObject.SetActive(true);
        // Gravity is off while flying and is set back to 1 in Deactivate.
        rigidbody2d.gravityScale = 0f;
        Position = startPos;
        active = true;
    }
    public void Deactivate(bool dissObj = true) {
        StopAllCoroutines();
        gameObject.SetActive(!dissObj);
        StaticDisplay.SetBossHealthBar();
        AudioHandler.instance.ChangeAudio(originalMusic);
        featherTime = 0f;
        rigidbody2d.gravityScale = 1f;
        active = false;
    }

    protected override void PhysicsUpdate() {
        base.PhysicsUpdate();
        // A new point is picked once x is within 1 of the target, so only horizontal arrival
        // counts.
        if (CMath.Overlap(Position.x, currentPoint.x, 1f)) {
            currentPoint = flyBounds.RandomPoint();
        }
        // The target height is capped at 11 above the player, so with the player at y 0 a point at
        // y 15 is flown to at y 11.
        if (PlayerPos.y + 11f < currentPoint.y) {
            yMod = PlayerPos.y + 11f;
        } else {
            yMod = currentPoint.y;
        }
        newDirection = ExtraFunctions.FindDirectionVector(Position, new Vector2(currentPoint.x, yMod));
    }

    protected override void Update() {
        base.Update();
        // Leaving sceneBounds ends the fight and restores the earlier music.
        if (active && sceneBounds.Contains(PlayerPos) == false) {
            Deactivate();
        }
        direction = ExtraFunctions.LerpVector(direction, newDirection, Time.deltaTime * 4.5f, Time.deltaTime * 2.5f);
    }

    public override void TakeDamage(int amount) {
        StaticDisplay.SetBossHealthBar(health - amount, maxHealth);
        base.TakeDamage(amount);
    }

    private void LayCheck() {
        if (health > 0) {
            if (gameObject.activeInHierarchy) {
                // Each second, while alive and active, the boss starts an egg run when
                // CRandom.Bool is true.
                if (CRandom.Bool) {
                    StartCoroutine(DropEggs());
                }                
            }
        }
    }
    IEnumerator DropEggs() {
        SetBoolAnim("Laying", true);
        // The 6 to 12 limit is drawn again on every loop test.
        for (int i = 0; i < CRandom.Range(6,13); i++) {
            Extras.InstantiateObject(eggPrefab, Position);
            yield return new WaitForSeconds(CRandom.Range(0.12f, 0.2f));
        }
        SetBoolAnim("Laying", false);
    }
    public float flySpeed = 4f;
    void FixedUpdate() {
        if (allowed && health > 0) {
            Fly(flySpeed, direction);
            FlipWork();
        }
    }

    protected override void Die() {
        // Deactivate(false) keeps the object active so base.Die can finish. activateAllowed blocks
        // a new summon until DestroyAfterDeath resets it.
        Deactivate(false);
        activateAllowed = false;
        StatsAndAchievements.getInstance.defeatedBigBadBlue = true;
        base.Die();
    }
    protected override void DestroyAfterDeath() {
        // Hiding instead of destroying keeps the static instance valid and allows the boss to be
        // summoned again.
        gameObject.SetActive(false);
        activateAllowed = true;
    }
}
