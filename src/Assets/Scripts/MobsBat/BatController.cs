/*
 * Moves a bat with self-repeating timers: PhysicsCheck tests every 0.1 seconds whether the player
 * layer is within followRange, GetCords every 0.25 seconds sets a per-axis direction toward the
 * player or the home object, and FixedUpdate applies it at maxSpeed. Back inside the home trigger
 * with the player out of range, it shows a placeholder sprite and deactivates itself. Attacks use
 * a tick counter and the player trigger, and knockback pauses movement for knockTime.
 */
using UnityEngine;

public class BatController : BaseController
{
    private BatHealth health;
    private Rigidbody2D rigidbody2d;
    public LayerMask playerLayer;
    public GameObject home;
    public SpriteRenderer placeholder;

    public float attackCooldown = 0.6f;
    public int attackDamage = 6;
    public float followRange = 10f;
    public float maxSpeed = 6f;

    public bool Allowed = true;
    public bool Knockback;

    bool inFollowRange;
    bool inRange;
    bool atHome;

    Vector2 direction;
    float timer;

    protected override void Awake()
    {
        base.Awake();
        health = GetComponent<BatHealth>();
        rigidbody2d = GetComponent<Rigidbody2D>();
        // Calling Tick directly starts its 0.1 second loop at once.
        Tick();
        GetCords();
        Invoke("PhysicsCheck", 0.1f);
        Invoke("RandomScream", CRandom.Range(3, 7));
    }

    void RandomScream()
    {
        health.Audio();
        Invoke("RandomScream", CRandom.Range(5, 10));
    }

    void Tick()
    {
        // The counter advances in 0.1 steps regardless of frame rate, so an attackCooldown of 0.6
        // allows a hit every six ticks.
        timer += 0.1f;
        Invoke("Tick", 0.1f);
    }

    void GetCords()
    {
        if (inFollowRange){
            // Move returns -1, 0 or 1 per axis, so a diagonal path at maxSpeed 6 moves at about
            // 8.5 units per second.
            direction = Move(GameInfo.player);
        }
        else{
            direction = Move(home);
        }
        Invoke("GetCords", 0.25f);
    }

    void PhysicsCheck()
    {
        inFollowRange = Physics2D.OverlapCircle(transform.position, followRange, playerLayer);
        Invoke("PhysicsCheck", 0.1f);
    }

    void FixedUpdate() {
        if (health.currentHealth > 0 && Allowed){
            rigidbody2d.velocity = new Vector2(direction.x * maxSpeed, direction.y * maxSpeed);
        }

        // Reaching home only counts while the player is outside followRange, so a following bat
        // passes through home without stopping.
        if (health.currentHealth > 0 && Allowed && atHome && !inFollowRange) {
            placeholder.enabled = true;
            gameObject.SetActive(false);
        }

        // inRange comes from the trigger, and Attack checks it again before dealing damage.
        if (timer >= attackCooldown && inRange && GameInfo.playerScript.health > 0 && health.currentHealth > 0 && Allowed){
            Attack();
            timer = 0;
        }

        // Knockback is consumed once: movement and attacks stop for knockTime, then ResetK turns
        // them back on.
        if (Knockback) {
            Allowed = false;
            Invoke("ResetK", knockTime);
            Knockback = false;
        }
    }

    public override void ApplyKnockback()
    {
        Knockback = true;
    }

    void ResetK() {
        Allowed = true;
    }

    void Attack() {
        if (inRange){
            GameInfo.playerScript.TakeDamage(attackDamage, false);
        }
    }

    Vector2 Move(GameObject WhatToMoveTo)
    {
        Vector2 pos = transform.position;
        Vector2 tPos = WhatToMoveTo.transform.position;
        Vector2 newDir = new Vector2(0, 0);

        if (pos.x > tPos.x){
            newDir.x = -1;
        }
        else if (pos.x < tPos.x){
            newDir.x = 1;
        }

        // Unlike the angler fish, y has no dead zone, so the bat never settles level with its
        // target and keeps moving up or down.
        if (pos.y > tPos.y){
            newDir.y = -1;
        }
        else if (pos.y < tPos.y){
            newDir.y = 1;
        }

        return newDir;
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject == GameInfo.player)
            inRange = true;
        // atHome is set only by the trigger of the exact home object assigned in the inspector.
        if (other.gameObject == home)
            atHome = true;
    }

    void OnTriggerExit2D(Collider2D other) {
        if (other.gameObject == GameInfo.player)
            inRange = false;
        if (other.gameObject == home)
            atHome = false;
    }
}
