/*
 * Tracks a toucan's health and drives its hit, death and respawn. Each hit plays a short "Damaged"
 * animation and shows the ToucanDie object for 0.4 seconds. At zero health it grants experience,
 * drops items, lets the body fall and disables the controller. ResetToucan then runs 240 seconds
 * later to restore it at RespawnPoint.
 */
using UnityEngine;
using static ExtraFunctions;

public class ToucanHealth : BaseHealth
{
    public int startingHealth = 40;            // The amount of health the toucan starts the game with.
    public int currentHealth;                   // The current health the toucan has.
    public GameObject Toucan;                   // Reference to the toucan gameobject.
    public Transform RespawnPoint;

    private ToucanControllernew toucanController;    // Reference to the toucan controller.
    private Animator anim;                      // Reference to the animator component.
    /// <summary>
    /// Set in Death and cleared in ResetToucan; while true, TakeDamage returns early so a dead
    /// toucan cannot die twice.
    /// </summary>
    public bool isDead;                         // Whether this toucan is dead.
    public GameObject ToucanDie;


    protected override void Awake()
    {
        base.Awake();
        this.toucanController = this.Toucan.GetComponent<ToucanControllernew>();
        this.anim = base.GetComponent<Animator>();
        this.currentHealth = this.startingHealth;
    }

    public override bool canRespawnOnDeath()
    {
        return true;
    }

    public override int getHealth()
    {
        return this.currentHealth;
    }

    public override void TakeDamage(int amount)
    {
        if (this.isDead)
        {
            return;
        }

        // NotD clears this flag 0.2 seconds later, so the hit animation plays only briefly.
        this.anim.SetBool("Damaged", true);
        Invoke("NotD", 0.2f);

        this.ToucanDie.SetActive(true);
        base.Invoke("AllHurtAudioFalse", 0.4f);

        // Example: 40 health taking 15 three times goes 25, 10, -5, so the third hit calls Death;
        // values below zero are not clamped.
        this.currentHealth -= amount;

        if (this.currentHealth <= 0)
        {
            this.Death();
        }
    }

    public void NotD()
    {
        this.anim.SetBool("Damaged", false);
    }

    protected override void Death()
    {
        ExperienceManager.IncreaseExperience(6f);
        ExtraFunctions.DropItem(this.gameObject, 290, 1);
        this.MobDrop(212, new Vector2(0f, 1f), this.transform.position);
        base.Death();
        FadeBodyOut(false, 240f);
        this.toucanController.BirdDieCollider.enabled = true;
        this.isDead = true;
        this.anim.SetTrigger("Dead");
        // Gravity lets the body drop once the controller is disabled; ResetToucan sets it back to
        // 0.
        this.Toucan.GetComponent<Rigidbody2D>().gravityScale = 1f;
        this.toucanController.enabled = false;
        // Uses the same 240-second delay that is passed to FadeBodyOut.
        base.Invoke("ResetToucan", 240f);
        this.ToucanDie.SetActive(true);
        base.Invoke("AllHurtAudioFalse", 0.4f);
    }

    public void ResetToucan()
    {
        this.ToucanDie.SetActive(true);
        this.isDead = false;
        this.Toucan.transform.position = this.RespawnPoint.transform.position;
        this.Toucan.SetActive(true);
        this.Toucan.GetComponent<Rigidbody2D>().gravityScale = 0f;
        // Health returns to startingHealth so every respawned toucan starts full.
        this.currentHealth = this.startingHealth;
        this.anim.SetTrigger("Respawn");
        this.toucanController.enabled = true;
        this.toucanController.BirdDieCollider.enabled = false;
        this.anim.SetBool("Dead", false);
    }
    private void AllHurtAudioFalse()
    {
        this.ToucanDie.SetActive(false);
    }
}
