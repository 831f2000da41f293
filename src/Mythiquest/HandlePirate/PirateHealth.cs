/*
 * Holds the pirate boss's hit points and mirrors them to the boss health bar through
 * StaticDisplay. While active and alive it regains one point every 3 s, up to startingHealth. A
 * player respawn during an active fight restores full health and puts the pirate at a fixed local
 * position. Damage raises Damaged for 0.05 s, and zero health or below runs Death, which rewards
 * experience, drops items, ends the quest dialogue and closes the bar after a second.
 */
using UnityEngine;

public class PirateHealth : BaseHealth
{
    public bool isDead, mad;
    public int currentHealth;
    public int startingHealth = 145;

    static PirateHealth instance;
    Animator anim;
    AirshipPirate pirateDialogue;

    public GameObject realAirship;

    public bool active;

    protected override void Awake()
    {
        instance = this;

        base.Awake();
        pirateDialogue = GetComponent<AirshipPirate>();
        anim = GetComponent<Animator>();
        currentHealth = startingHealth;
        InvokeRepeating("HealthRegen", 3, 3);

        // The subscription is removed in OnDestroy, so a destroyed pirate no longer receives
        // player respawn events.
        Player.onPlayerRespawn += OnPlayerRespawn;
    }

    private void OnDestroy()
    {
        Player.onPlayerRespawn -= OnPlayerRespawn;
    }

    private void OnPlayerRespawn()
    {
        // Only an active, living pirate resets; after Death, active is false and the fight stays
        // over.
        if(active && currentHealth > 0)
        {
            ResetFight();
        }
    }

    private void ResetFight()
    {
        currentHealth = startingHealth;
        // Position is local, relative to the current parent.
        transform.localPosition = new Vector2(0.083f, -1.448f);
        StaticDisplay.SetBossHealthBar(currentHealth, startingHealth);
    }

    void HealthRegen()
    {
        if(!active || currentHealth <= 0)
        {
            return;
        }

        // At 144 of 145 this reaches 145 and then stops growing.
        if (currentHealth < startingHealth && currentHealth > 0)
        {
            currentHealth += 1;
        }

        StaticDisplay.SetBossHealthBar(currentHealth, startingHealth);
    }

    public override int getHealth()
    {
        return currentHealth;
    }

    public override void TakeDamage(int amount)
    {
        if (isDead)
        {
            return;
        }

        // Health is not clamped and can go below zero before Death runs.
        currentHealth -= amount;
        anim.SetBool("Walking", false);
        anim.SetBool("Damaged", true);
        Invoke("ResetDamage", 0.05f);

        int rand = CRandom.Range(1, 4);

        StaticDisplay.SetBossHealthBar(currentHealth, startingHealth);

        if (currentHealth <= 0)
        {
            Death();
        }
    }

    public void OpenBar()
    {
        StaticDisplay.SetBossHealthBar(currentHealth, startingHealth);
    }

    public void CloseBar()
    {
        StaticDisplay.SetBossHealthBar(null, null);
        Airship.instance.BossMusic(false);
    }

    void ResetDamage()
    {
        anim.SetBool("Damaged", false);
    }

    protected override void Death()
    {
        ExperienceManager.IncreaseExperience(45f);
        base.Death();
        StatsAndAchievements.getInstance.killedPirate = true;
        active = false;
        // worldPositionStays is true, so the body keeps its world position under the new parent,
        // and the drop point is one unit above it.
        transform.SetParent(realAirship.transform, true);
        Vector2 pos = new Vector2(transform.position.x, transform.position.y + 1);
        MobDrop(157, 1, pos);
        MobDrop(158, 1, pos);
        pirateDialogue.D = 17;
        pirateDialogue.EndQuest();
        Invoke("CloseBar", 1);
        // The bar shows the final value until CloseBar runs a second later.
        StaticDisplay.SetBossHealthBar(currentHealth, startingHealth);
        anim.SetBool("Damaged", false);
        anim.SetBool("Dead", true);
        isDead = true;
        Mclean.instance?.OnPirateKilled();
        gameObject.layer = 28;
        FadeBodyOut();
    }
}
