/*
 * Makes a fixed hazard that hurts the player while the player is inside its trigger. Entering the
 * trigger sets inRange. Update then hits the player whenever timer, which grows by 0.1 every 0.1 s
 * through the self-rescheduling Timer, reaches timeBetweenAttacks, as long as attackCooled is set.
 * PhysicsCheck drives the "Open" animator flag and mirrors it into open, which ShroomHealth reads
 * to refuse damage.
 */
using UnityEngine;

public class ShroomController : MonoBehaviour
{
    private Animator anim;
    private ShroomHealth health;
    public float timeBetweenAttacks = 0.3f;
    public int attackDamage;
    public float closeRange = 15;
    public LayerMask playerLayer;
    /// <summary>
    /// Starts above the 0.3 s default interval, so the first hit is not delayed by the cooldown.
    /// </summary>
    private float timer = 0.4f;
    private bool inRange;
    private bool attackCooled;
    public bool open;
    void Start()
    {
        anim = GetComponent<Animator>();
        health = GetComponent<ShroomHealth>();
        InvokeRepeating("PhysicsCheck", 0, 0.1f);
        Timer();
    }
    void Timer()
    {
        timer += 0.1f;
        Invoke("Timer", 0.1f);
    }
    void Update()
    {
        // Once the player is dead, attacks stop.
        if (GameInfo.CurrentPlayerHealth <= 0)
            inRange = false;
        if (health.currentHealth > 0 && attackCooled && inRange && timer >= timeBetweenAttacks)
        {
            Attack();
        }
    }
    void Attack()
    {
        if (inRange)
            GameInfo.playerScript.TakeDamage(attackDamage, false);
        // Restarting the timer spaces hits by timeBetweenAttacks; with 0.3 that is about three 0.1
        // s ticks.
        timer = 0;
    }
    void PhysicsCheck()
    {
        if (!gameObject.activeInHierarchy)
            return;
        // It opens while the player is in range, but it only closes once the player is outside the
        // closeRange circle, so it can stay open after the trigger exit.
        if (inRange)
            anim.SetBool("Open", true);
        else if (!Physics2D.OverlapCircle(transform.position, closeRange, playerLayer))
            anim.SetBool("Open", false);
        open = anim.GetBool("Open");
    }
    void AttackAllowed()
    {
        attackCooled = true;
    }
    void AttackNotAllowed()
    {
        attackCooled = false;
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            // Attack runs before inRange is set, so on entry it only resets timer; the first
            // damage comes from Update one interval later.
            Attack();
            PhysicsCheck();
            inRange = true;
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            PhysicsCheck();
            inRange = false;
        }
    }
}
