/*
 * Tracks a Florp's health and runs its death sequence. It registers with FlorpsManager in Awake
 * and deregisters in OnDestroy. TakeDamage ignores hits once dead, shows the Damaged flag for 0.2
 * seconds, and plays FlorpAttack's sound. At zero or below it calls Death, which grants experience
 * and drops depending on minion status, releases a held key, then disables FlorpController and
 * fades the body. IsActive and Position expose the Florp through IPosition and IActiveStatus.
 */
using UnityEngine;
using VelsaVel.EasyInventory;

public class FlorpHealth : BaseHealth, IPosition, IActiveStatus
{
    private AudioSource audioSource;

    public int currentHealth;
    public int startingHealth = 80;

    public bool hasKey;

    public AudioClip[] dieAudio;

    private FlorpController controller;
    private FlorpAttack attack;
    private Animator anim;
    private bool isDead;

    #region Properties

    /// <summary>
    /// Active only while enabled, in the hierarchy and above zero health.
    /// </summary>
    public bool IsActive { get => enabled && gameObject.activeInHierarchy && currentHealth > 0; }
    public Vector2 Position { get => transform.position; private set => transform.position = value; }

    #endregion Properties

    #region MonoBehaviour

    protected override void Awake()
    {
        base.Awake();

        audioSource = GetComponent<AudioSource>();
        controller = GetComponent<FlorpController>();
        attack = GetComponent<FlorpAttack>();

        anim = GetComponent<Animator>();

        currentHealth = startingHealth;

        FlorpsManager.Register(this);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        FlorpsManager.Deregister(this);
    }

    #endregion MonoBehaviour

    public override int getHealth()
    {
        return currentHealth;
    }

    public override void TakeDamage(int amount)
    {
        // isDead is set in Death, so later hits cannot repeat the death rewards or drops.
        if (isDead)
        {
            return;
        }

        anim.SetBool("Damaged", true);
        Invoke(nameof(NotD), 0.2f);

        currentHealth -= amount;

        attack.AttackAudio();

        if (currentHealth <= 0)
        {
            Death();
        }
    }

    public void DieAudio()
    {
        // Same pick as the idle audio: an out-of-range rnd keeps the previous clip, and that clip
        // is then played.
        int rnd = CRandom.Range(0, dieAudio.Length + 1);

        for (int i = 0; i < dieAudio.Length; i++)
        {
            if (i == rnd)
            {
                audioSource.clip = dieAudio[i];
            }
        }
        audioSource.Play();
    }

    public void NotD()
    {
        anim.SetBool("Damaged", false);
    }

    protected override void Death()
    {
        if (!controller.minion)
        {
            ExperienceManager.IncreaseExperience(14);

            // The bound is rerolled on every pass, so the loop stops at the first roll that is not
            // above the current i.
            for (int i = 0; i < CRandom.Range(1, 3); i++)
            {
                ExtraFunctions.DropItem(gameObject, 292, 1);
            }
        }
        else if (controller.minion)
        {
            ExperienceManager.IncreaseExperience(2f);

            if(PlayerItemsManager.IsItemActive(ItemNameID.WoodenSword) || PlayerItemsManager.IsItemActive(ItemNameID.FlimsyWoodenSword))
            {
                StatsAndAchievements.getInstance.killedMiniFlorpWithWoodenSword = true;
            }
        }
        base.Death();

        if (hasKey)
        {
            // hasKey is cleared after spawning, so the key item appears once.
            ItemDatabase.InstantiateItemPrefab(193, Position);
            hasKey = false;
        }
        isDead = true;

        anim.SetBool("Damaged", false);
        anim.SetBool("Dead", true);
        controller.walkingSource.Stop();
        controller.walkingSource.enabled = false;
        // Disabling the controller stops FixedUpdate from moving the corpse.
        controller.enabled = false;
        DieAudio();
        gameObject.layer = 28;
        FadeBodyOut();
    }
}
