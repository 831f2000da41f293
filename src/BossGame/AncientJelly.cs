/*
 * Boss jelly that stays hidden until the player enters its zone, then swims between random points
 * and fires ink, mass ink or minion attacks. Awake picks seven waypoints around its spawn position
 * and starts repeating timers. After 0.1 s it moves to its arena spot and deactivates. ActiveCheck
 * then swaps checkpoints, closes the gate and calls Activate 2 s later. Direction is recomputed
 * every 0.1 s and smoothed each frame. Death restores the checkpoint, music and gate, records the
 * achievement, saves and destroys the boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AncientJelly : Creature
{
    public static AncientJelly instance;
    [SerializeField] AttackType attackType;
    public GameObject inkPrefab;
    public GameObject minionPrefab;
    public GameObject explosionPrefab;
    public GameObject jellyPrefab;
    public AudioClip bossMusic;
    public AudioClip sceneMusic;
    public GameObject bossCheckpoint;
    public GameObject sceneCheckpoint;
    public SpriteRenderer activeZone;
    public Animator gate;
    Vector2 direction;
    Vector2 newDirection;

    [SerializeField] bool swim;
    [SerializeField] float swimSpeed = 4f;

    Vector2 currentPoint;
    List<Vector2> randomPoints = new List<Vector2>();
    bool specialAttacking;
    bool active;

    public enum AttackType {
        Energy,
        Ink,
        Minions
    }

    bool IsFightActive {
        get {
            // The fight counts as running only while the object is active and health is above
            // zero.
            return gameObject.activeSelf && health > 0;
        }
    }

    protected override void Awake() {
        base.Awake();
        instance = this;
        randomPoints.Clear();
        // Offsets are up to ±10 on x and -7.5 to +3 on y from the Awake position, so every
        // waypoint lies around the spawn point, not the arena spot SetStart moves to.
        for (int i = 0; i < 7; i++) {
            randomPoints.Add(new Vector2(Position.x + CRandom.RangeS(-10f, 10f), 
            Position.y + CRandom.RangeS(-7.5f, 3f)));
        }
        currentPoint = randomPoints.RandomItem();
        RandomStuff();

        InvokeRepeating("PhysicsUpdate", 0f, 0.1f);
        InvokeRepeating("ActiveCheck", 0.1f, 0.1f);
        Invoke("SetStart", 0.1f);
        Invoke("Attack", 5f);
        // The handler is unsubscribed in OnDestroy, so the static event does not keep calling into
        // a destroyed boss.
        Player.onPlayerRespawn += OnPlayerRespawn;
    }
    protected override void OnDestroy() {
        base.OnDestroy();
        Player.onPlayerRespawn -= OnPlayerRespawn;
    }

    void OnPlayerRespawn() {
        if (IsFightActive) {
            ResetFight();
        }
    }

    void ResetFight() {
        // A player respawn mid-fight restores full health and the start position and redraws the
        // bar.
        health = StartingHealth;
        transform.localPosition = new Vector2(-0.97f, 4.55f);
        StaticDisplay.SetBossHealthBar(health, StartingHealth);
    }

    void ActiveCheck() {
        // active stays true after the first trigger, so the checkpoint swap and Activate happen
        // once until DieWork clears the flag. Until then, each check holds the gate open.
        if (GameInfo.started && !active && activeZone.Contains(PlayerPos)) {
            bossCheckpoint.SetActive(true);
            sceneCheckpoint.SetActive(false);            
            gate.SetBool("open", false);
            Invoke("Activate", 2f);
            active = true;
        } else {
            if (!active) {
                gate.SetBool("open", true);
            }
        }
    }
    void SetStart() {
        Position = new Vector2(-730.64f, -96.34f);
        gameObject.SetActive(false);
    }
    void OnEnable() {
        // Each enable starts a fresh waypoint loop.
        StartCoroutine(SwimPoint());
    }
    void Activate() {
        gameObject.SetActive(true);
        AudioHandler.instance.ChangeAudio(bossMusic);
        StaticDisplay.SetBossHealthBar(health, maxHealth);
        // Activate cancels the timer set in Awake so the first attack comes 9 s after the boss
        // appears.
        CancelInvoke("Attack");
        Invoke("Attack", 9f);
    }

    IEnumerator SwimPoint() {
        // The loop waits until the boss is within 2 of its waypoint, then picks another one and
        // starts a new coroutine in its place.
        while (CMath.Overlap(Position, currentPoint, 2f) == false) {
            yield return null;
        }
        currentPoint = randomPoints.RandomItem();
        StartCoroutine(SwimPoint());
    }

    protected override void PhysicsUpdate() {
        base.PhysicsUpdate();
        newDirection = ExtraFunctions.FindDirectionVector(Position, currentPoint);
    }

    protected override void Update() {
        base.Update();
        direction = ExtraFunctions.LerpVector(direction, newDirection, Time.deltaTime * 4f, Time.deltaTime * 2f);
    }

    void FixedUpdate() {
        if (allowed && health > 0 && !attacking) {
            if (swim) {
                SetBoolAnim("Moving", true);
                Fly(swimSpeed, direction);
            } else {
                Stop();
            }
        } else {
            Stop();
        }
    }
    void Stop() {
        SetBoolAnim("Moving", false);
        SetRigidbodyVelocity(0, 0);
    }

    protected override void Attack() {
        if (gameObject.activeSelf) {
            if (!attacking && !specialAttacking) {
                base.Attack();
            }
        }
        // Attack reschedules itself every 3.5 to 6 s. A real attack starts only while the boss is
        // active and no normal or special attack is running.
        Invoke("Attack", CRandom.RangeS(3.5f, 6f));
    }
    void AttackWork() {
        GiveDamage();
    }
    protected override void GiveDamage() {
        // Range(0, 3) picks one of the three enum values. Energy runs the mass ink burst.
        attackType = (AttackType)CRandom.Range(0, 3);
        switch (attackType) {
            case AttackType.Energy:
            StartCoroutine(ShootInkMassive());
            break;
            case AttackType.Ink:
            StartCoroutine(ShootInk());
            break;
            case AttackType.Minions:
            StartCoroutine(ShootMinions());
            break;
        }
    }

    IEnumerator ShootInk() {
        // specialAttacking stays set for the whole burst, so Attack cannot start another one on
        // top of it.
        specialAttacking = true;
        // The upper limit is drawn again on every loop test, so the shot count varies around the
        // 15 to 20 range.
        for (int i = 0; i < CRandom.Range(15, 21); i++) {
            PlayAudio(ClipType.Attack);
            Extras.InstantiateObject(inkPrefab, Position);
            yield return new WaitForSeconds(CRandom.Range(0.25f, 0.75f));
        }
        specialAttacking = false;
    }

    IEnumerator ShootMinions() {
        specialAttacking = true;
        for (int i = 0; i < CRandom.Range(3, 8); i++) {
            PlayAudio(ClipType.Attack);
            Extras.InstantiateObject(minionPrefab, Position);
            yield return new WaitForSeconds(CRandom.Range(0.25f, 0.75f));
        }
        specialAttacking = false;
    }
    
    IEnumerator ShootInkMassive() {
        specialAttacking = true;
        // Three waves, each firing 10 to 15 ink shots in one frame, with a 2 to 2.5 s pause after
        // each wave.
        for (int i = 0; i < 3; i++) {
            for (int j = 0; j < CRandom.Range(10, 16); j++) {
                PlayAudio(ClipType.Attack);
                Extras.InstantiateObject(inkPrefab, Position);
            }
            yield return new WaitForSeconds(CRandom.Range(2f, 2.5f));
        }
        specialAttacking = false;
    }

    public override void TakeDamage(int amount) {
        // The bar shows health minus the incoming amount before base.TakeDamage applies it.
        StaticDisplay.SetBossHealthBar(health - amount, maxHealth);
        base.TakeDamage(amount);
    }
    protected override void Die() {
        base.Die();
        StartCoroutine(DieWork());
    }
    IEnumerator DieWork() {
        spriteRenderer.enabled = false;        
        foreach (var light in gameObject.GetComponentsInChildren<Light>(true)) {
            if (light != null && light.enabled) {
                light.enabled = false;
            }
        }
        Extras.InstantiateObject(explosionPrefab, Position);
        // The jellies spawn 0.01 s apart, and the checkpoint, music, gate and save steps run only
        // after all of them have appeared.
        for (int i = 0; i < CRandom.Range(8, 13); i++) {
            Extras.InstantiateObject(jellyPrefab, Position);
            yield return new WaitForSeconds(0.01f);
        }
        bossCheckpoint.SetActive(false);
        sceneCheckpoint.SetActive(true);
        AudioHandler.instance.ChangeAudio(sceneMusic);
        StaticDisplay.SetBossHealthBar();
        gate.SetBool("open", true);
        active = false;
        StatsAndAchievements.getInstance.defeatedJellyBoss = true;
        // The save is scheduled on GameData, so it still runs after this boss is destroyed on the
        // next line.
        GameData.instance.Invoke("Save", 1f);
        Destroy(gameObject);
    }

    void RandomStuff() {
        swim = CRandom.Boolean(2, 3);
        // swim is re-rolled every 3 s, and FixedUpdate stops the boss while it is false.
        Invoke("RandomStuff", 3f);
    }
}
