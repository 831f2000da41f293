/*
 * Tracks a Rino's health. TakeDamage subtracts from currentHealth, puts the RinoContoller into
 * charge mode, plays a damage animation and one of three sounds, and calls Death at zero or below.
 * Death grants experience, drops loot, moves the object to layer 28 and disables the controller.
 * It then schedules Respawn after a random delay within respawnTime, or destroys the object when
 * respawn is off and DestroyOnDeath is set. Respawn restores full health, layer 18 and the
 * controller.
 */
using UnityEngine;

public class RinoHealth : BaseHealth
{
    public int startingHealth = 100;
    public int currentHealth;
    private RinoContoller Controller;
    private Animator anim;
    public bool isDead;
    private Vector2 respawnPosition;
    public float DestroyTime = 8f;
    public bool DestroyOnDeath;
    public bool respawn = true;
    /// <summary>
    /// Min/max seconds before respawning, drawn once per death.
    /// </summary>
    public Vector2 respawnTime = new Vector2(300, 600);
    public GameObject DieAudio;
    public GameObject DamageAudio1;
    public GameObject DamageAudio2;
    public GameObject DamageAudio3;


    protected override void Awake()
    {
        base.Awake();
        respawnPosition = transform.position;
        Controller = GetComponent<RinoContoller>();
        anim = GetComponent<Animator>();
        currentHealth = startingHealth;
        DieAudio.SetActive(false);
        DamageAudio1.SetActive(false);
        DamageAudio2.SetActive(false);
        DamageAudio3.SetActive(false);
        // The object moves to layer 18 two seconds after spawning, the same layer Respawn
        // restores.
        Invoke("ResetLayer", 2f);
    }

    void ResetLayer()
    {
        gameObject.layer = 18;
    }

    public override int getHealth()
    {
        return currentHealth;
    }

    public override void TakeDamage(int amount)
    {
        // Ignores hits while dead, so Death and its loot drop cannot run twice.
        if (isDead)
            return;

        // Any hit puts the controller into charge mode and lets RinoAttack strike.
        Controller.KillPlayer = true;
        currentHealth -= amount;
        anim.SetBool("Damaged", true);
        Invoke("ResetDamage", 0.35f);
        int Sound = CRandom.Range(1, 4);
        if (Sound == 1)
        {
            DamageAudio1.SetActive(true);
        }
        else if (Sound == 2)
        {
            DamageAudio2.SetActive(true);
        }
        else if (Sound == 3)
        {
            DamageAudio3.SetActive(true);
        }
        Invoke("RebootAudio", 0.8f);
        if (currentHealth <= 0)
        {
            Death();
        }
    }

    void ResetDamage()
    {
        anim.SetBool("Damaged", false);
    }

    void RebootAudio()
    {
        DamageAudio1.SetActive(false);
        DamageAudio2.SetActive(false);
        DamageAudio3.SetActive(false);
    }

    public override bool canRespawnOnDeath()
    {
        return respawn;
    }

    protected override void Death()
    {
        ExperienceManager.IncreaseExperience(5);
        base.Death();
        // The same delay goes to FadeBodyOut and to the Respawn Invoke.
        float seconds = CRandom.Range(respawnTime.x, respawnTime.y);
        FadeBodyOut(false, seconds);
        anim.SetBool("Damaged", false);
        anim.SetBool("Dead", true);
        isDead = true;

        // Destroyed only when it will not respawn.
        if (DestroyOnDeath && !respawn)
        {
            Destroy(gameObject, DestroyTime);
        }

        if (respawn)
            Invoke("Respawn", seconds);

        Controller.WalkingAudio.SetActive(false);
        // Disabling the controller stops its FixedUpdate from moving the body.
        Controller.enabled = false;
        float px = transform.position.x;
        float py = transform.position.y;
        // amount sets how many steaks drop; key == 1 also drops a tusk.
        int amount = CRandom.Range(2, 4);
        int key = CRandom.Range(1, 11);

        for (int i = 0; i < amount; i++)
        {
            // Each drop spawns 1 unit above the body.
            Extras.InstantiateObject(Resources.Load<GameObject>("Prefabs/Items/Raw Steak"), new Vector2(px, py + 1), Quaternion.identity, true);
        }
        if (key == 1)
        {
            Extras.InstantiateObject(Resources.Load<GameObject>("Prefabs/Items/Ivory Tusk"), new Vector2(px, py + 1), Quaternion.identity, true);
        }
        GetComponent<Transform>().gameObject.layer = 28;
    }

    void Respawn()
    {
        // Cleared first so the revived Rino does not resume charging.
        Controller.KillPlayer = false;
        ResetLayer();
        isDead = false;
        currentHealth = startingHealth;
        anim.SetBool("Dead", false);
        Controller.WalkingAudio.SetActive(true);
        Controller.enabled = true;
    }
}
