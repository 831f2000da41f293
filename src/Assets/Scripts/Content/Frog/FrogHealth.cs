/*
 * Tracks a frog's health. On death it grants experience, notifies AngryCowboy, disables
 * FrogController, and then either fades out for good or fades for a random delay and respawns at
 * the position it had in Awake.
 */
using UnityEngine;

public class FrogHealth : BaseHealth
{
    public int currentHealth;

    public int startingHealth = 60;

    public bool respawn = true;

    /// <summary>
    /// x and y are the minimum and maximum respawn delay in seconds.
    /// </summary>
    public Vector2 respawnTime = new Vector2(240, 500);

    private FrogController controller;
    private Vector2 respawnPosition;
    private Animator anim;

    protected override void Awake()
    {
        base.Awake();

        controller = GetComponent<FrogController>();
        anim = GetComponent<Animator>();

        currentHealth = startingHealth;
        respawnPosition = transform.position;
    }

    public override bool canRespawnOnDeath() { return respawn; }

    public override int getHealth()
    {
        return currentHealth;
    }

    public override void TakeDamage(int amount)
    {
        // Hits on a dead frog are ignored until Respawn restores health.
        if (currentHealth <= 0)
        {
            return;
        }

        anim.SetBool("Damaged", true);
        // The Damaged flag lasts as long as the controller's knockback.
        Invoke(nameof(NotD), controller.knockTime);


        currentHealth -= amount;

        if (currentHealth <= 0)
        {
            Death();
        }
    }

    public void NotD()
    {
        anim.SetBool("Damaged", false);
    }

    protected override void Death()
    {
        ExperienceManager.IncreaseExperience(4);
        AngryCowboy.OnKilledFrog();

        base.Death();

        controller.PlayAudio(true);
        anim.SetBool("Dead", true);
        controller.enabled = false;

        if (respawn)
        {
            float timeToRespawn = CRandom.Range(respawnTime.x, respawnTime.y);

            // The fade runs for the same delay as the respawn, so the body is handled through that
            // whole wait.
            FadeBodyOut(false, timeToRespawn);
            Invoke(nameof(Respawn), timeToRespawn);
        }
        else
        {
            FadeBodyOut();
        }
    }

    /// <summary>
    /// Resetting currentHealth lets TakeDamage accept hits again, and re-enabling the controller
    /// resumes movement and attacks.
    /// </summary>
    public void Respawn()
    {
        transform.position = respawnPosition;
        currentHealth = startingHealth;

        anim.SetBool("Dead", false);
        controller.enabled = true;
        controller.PlayAudio(false);
    }
}
