/*
 * Decides when a Florp strikes the player or its target Rockzin. Awake starts two repeating
 * timers: SlowUpdate polls every 0.1 seconds for range, cooldown and health and calls Attack, and
 * TargetCheck picks the closest active Rockzin. Attack starts the animation, deals damage after a
 * delay through GiveDamage, and later restores the cooldown flag. The trigger callbacks set
 * playerInRange, and FlorpHealth calls AttackAudio when hit.
 */
using UnityEngine;
using VelsaVel.EasyAudio;


public class FlorpAttack : MonoBehaviour
{
    [SerializeField]
    private float timeBetweenAttacks = 0.6f;
    [SerializeField]
    private int attackDamage = 80;
    
    [Space(6)]
    [SerializeField]
    private float attackAudioVolume = 0.5f;
    [SerializeField]
    private AudioClip[] attackAudio;

    private Animator animator;
    private FlorpHealth health;

    private bool playerInRange;

    private bool attackCooled = true;

    private Rockzin targetRokzin = null;
    private bool atTargetRokzin = false;

    #region Properties

    public Vector2 Position { get => transform.position; }
    public Rockzin TargetRokzin { get => targetRokzin; }
    /// <summary>
    /// The target is rechecked each time this is read, so one that deactivates or ends up 30 or
    /// more units away stops counting without the field being cleared.
    /// </summary>
    public bool IsTargetRokzinValid { get => 
            targetRokzin != null
            && targetRokzin.IsActive
            && Vector2.Distance(Position, targetRokzin.Position) < 30; }

    #endregion Properties
    #region MonoBehaviour

    private void Awake()
    {
        health = GetComponent<FlorpHealth>();
        animator = GetComponent<Animator>();

        InvokeRepeating(nameof(SlowUpdate), 0.1f, 0.1f);
        // The start delay and the repeat interval are each drawn once here, so every instance
        // retargets on its own fixed period between 2 and 3 seconds.
        InvokeRepeating(nameof(TargetCheck), CRandom.Range(2f, 3f), CRandom.Range(2f, 3f));
    }

    #endregion MonoBehaviour
    #region Private Methods

    private void SlowUpdate()
    {
        if (IsTargetRokzinValid)
        {
            // This is refreshed only while the target is valid. Every read also checks
            // IsTargetRokzinValid, so a stale true value is never acted on.
            atTargetRokzin = ExtraFunctions.Overlap(gameObject, targetRokzin.gameObject, 2f);
        }

        if (!GameInfo.playerAlive)
        {
            // Clearing the flag keeps a dead player from being attacked while still inside the
            // trigger.
            playerInRange = false;
        }
            
        if (enabled && attackCooled && health.currentHealth > 0)
        {
            if ((playerInRange && GameInfo.playerHealth > 0) 
                || (IsTargetRokzinValid && atTargetRokzin))
            {
                Attack();
            }
        }
    }

    private void TargetCheck()
    {
        if (enabled && gameObject.activeInHierarchy && health.currentHealth > 0)
        {
            targetRokzin = RokzinsManager.GetClosestActiveRokzin(Position);
        }
    }

    private void Attack()
    {
        if (GameInfo.playerAlive || IsTargetRokzinValid)
        { 
            animator.SetBool("Attack", true);
            AttackCooledFalse();

            // Timeline for an attack at t=0: damage lands at 0.3, and the cooldown and animation
            // end at 0.9. So at most one attack starts per 0.9 seconds even though SlowUpdate
            // polls every 0.1.
            Invoke(nameof(GiveDamage), 0.3f);

            Invoke(nameof(AttackCooledTrue), 0.9f);
            Invoke(nameof(NotAttacking), 0.9f);
        }
    }

    public void AttackAudio()
    { 
        EasyAudioCore.PlayClip(attackAudio.RandomItem(), attackAudioVolume, VelsaVel.EasyAudio.AudioType.Creature,
            null, null, null, null, transform, null, null, 120f, 5f, 25f);
    }

    private void NotAttacking()
    {
        animator.SetBool("Attack", false);
    }

    private void GiveDamage()
    {
        // The conditions are rechecked when the delayed hit lands, so leaving range during the
        // windup avoids damage. A reachable Rockzin is hit in preference to the player.
        if (IsTargetRokzinValid && atTargetRokzin)
        {
            TargetRokzin.TakeDirectDamage(attackDamage);
        }
        else if(playerInRange)
        {
            GameInfo.playerScript.TakeDamage(attackDamage);
        }
    }

    private void AttackCooledTrue()
    {
        attackCooled = true;
    }

    private void AttackCooledFalse()
    {
        attackCooled = false;
    }

    #endregion Private Methods

    #region On..., Handlers

    #region Unity Physics

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            playerInRange = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            playerInRange = false;
        }
    }
    #endregion Unity Physics

    #endregion  On..., Handlers
}
