/*
 * Arrow projectile fired by the player, which flies, sticks into what it hits and then fades away
 * or stays as a pickup. Awake caches components, takes the next sorting order from PlayerAttack's
 * shared counter and picks the flight direction from the player's facing. Start applies the launch
 * impulse. A trigger contact with a damageable entity deals damage, and the arrow only lodges in
 * the target if the target survives. Hit freezes the arrow, parents it to the target and schedules
 * timed BurnOut, AddFire and fade callbacks.
 */
using System.Collections.Generic;
using VelsaVel.EasyAudio;
using VelsaVel.EasyEntities;
using VelsaVel.EasyInventory;
using MEC;
using UnityEngine;
using Random = System.Random;

public class PlayerArrow : MonoBehaviour
{
    /// <summary>
    /// Every Collider2D on the arrow, filled in Awake so that Hit can disable each of them once the
    /// arrow lodges.
    /// </summary>
    private Collider2D[] colliders;
    private SpriteRenderer spriteRenderer;
    public GiveItemNew giveItem;
    public Rigidbody2D rigidbody2d;
    public Sprite hitArrow;
    public bool fireSpread;
    /// <summary>
    /// Set by Hit only when the hit object has a SpriteRenderer; AddFire treats a non-null value as
    /// "stuck in something visible".
    /// </summary>
    private SpriteRenderer enemySprite;
    public float speed = 15f;
    public int arrowDamage = 20;

    [SerializeField]
    protected AudioClip[] hitClips;

    protected ParticleSystem particleSystem;

    /// <summary>
    /// Looks up the child ParticleSystem on first use and caches it. It searches again on every
    /// later access while none is found.
    /// </summary>
    protected ParticleSystem SafeParticleSystem
    {
        get
        {
            if (particleSystem == null)
            {
                particleSystem = GetComponentInChildren<ParticleSystem>();
            }
            return particleSystem;
        }
        
    }
    
    /// <summary>
    /// Reads as false when there is no particle system. The setter writes through the emission
    /// module, which is a struct proxy, so it needs a particle system to be present.
    /// </summary>
    protected bool ParticlesEnabled
    {
        get => SafeParticleSystem != null ? SafeParticleSystem.emission.enabled : false;
        set
        {
            ParticleSystem.EmissionModule emission = SafeParticleSystem.emission;
            emission.enabled = value;
        }
    }

    protected bool PhysicsEnabled
    {
        get => rigidbody2d.simulated;
        set => rigidbody2d.simulated = value;
    }
    
    protected void Awake()
    {
        rigidbody2d = GetComponent<Rigidbody2D>();
        colliders = GetComponents<Collider2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Arrows without a GiveItemNew keep giveItem null, which later makes them fade out instead
        // of staying as an item.
        if (GetComponent<GiveItemNew>() != null)
        {
            giveItem = GetComponent<GiveItemNew>();
        }

        // Each arrow takes the current counter value and then increments it, so later arrows draw
        // above earlier ones.
        spriteRenderer.sortingOrder = PlayerAttack.currentProjectileOrder;
        PlayerAttack.currentProjectileOrder++;
        // A positive player x scale flips the speed, so the default 15 becomes -15 and the arrow
        // launches in the other x direction.
        if (Player.GameObject.transform.localScale.x > 0f)
        {
            speed *= -1f;
        }
        // Runs 0.05 s after Awake, after Start has already applied the launch impulse.
        Invoke("LateStart", 0.05f);
    }

    protected void Start()
    {
        rigidbody2d.AddForceAtPosition(new Vector2(speed, 0.5f), new Vector2(-0.4f, 0.004f), ForceMode2D.Impulse);
    }

    protected void LateStart()
    {
        // Forces a positive x scale. For example, a scale of (-1, 1, 1) becomes (1, 1, 1).
        if (transform.localScale.x < 0f)
        {
            transform.localScale = new Vector3(transform.localScale.x * -1f, transform.localScale.y, transform.localScale.z);
        }
    }

    protected void Update()
    {
        // Rotation follows the velocity only while the arrow moves and is simulated by physics.
        // Once Hit has run, the arrow keeps the angle it had on impact.
        if (ExtraFunctions.Moving(rigidbody2d) && !rigidbody2d.isKinematic)
        {
            transform.rotation = ExtraFunctions.FaceVelocity(rigidbody2d);
        }
        if (Input.GetKeyDown(KeyCode.K))
        {
            StartFade();
        }
    }

    protected void HitAudio()
    {
        EasyAudioCore.PlayClip(hitClips.RandomItem(), 0.6f, parent: transform);
    }

    protected void OnTriggerEnter2D(Collider2D other)
    {
        // Hit turns physics off, so a lodged arrow ignores any further trigger contacts.
        if(!PhysicsEnabled)
            return;
        
        IDamageableEntity damageableEntity = other.GetComponent<IDamageableEntity>();
        if (damageableEntity != null)
        {
            // Worked example: 50 health minus 20 damage leaves 30, so the arrow lodges. With 20
            // health the result is 0, the hit counts as a bow kill, and the arrow is not lodged by
            // this branch.
            if (damageableEntity.GetCurrentHealth() - (float) arrowDamage > 0.0f)
            {
                fireSpread =  true;
                Hit(damageableEntity.GetGameObject());
                if (giveItem != null)
                    giveItem.enabled = false;
            }
            else
                ++StatsAndAchievements.getInstance.bowKills;
            // Damage is applied after the survival check, so the check sees the health the target
            // had before this hit.
            damageableEntity.TakeDamage(arrowDamage);
        }
        // Besides damageable entities, only objects on layer 31 make the arrow stick.
        if (other.gameObject.layer != 31)
            return;
        Hit(other.gameObject);
    }

    protected void Hit(GameObject hitObject)
    {
        // These timers start on every Hit. AddFire then keeps rescheduling itself.
        Invoke("BurnOut", 10f);
        Invoke("AddFire", CRandom.Range(1.5f, 3.5f));
        if(hitObject.GetComponent<SpriteRenderer>() != null)
            enemySprite = hitObject.GetComponent<SpriteRenderer>();
        // Arrows that carry an item are kept so they can be picked up. Arrows without one fade out
        // 8 s after impact.
        if(giveItem == null)
            Invoke("StartFade", 8f);
        HitAudio();
        if (hitArrow != null)
            spriteRenderer.sprite = hitArrow;
        PhysicsEnabled = false;
        foreach (Collider2D c in colliders)
        {
            if (c != null)
            {
                c.enabled = false;
            }
        }

        // Parenting makes the lodged arrow move with whatever it hit.
        transform.parent = hitObject.transform;
        if (giveItem != null)
            enabled = false;
    }

    protected void BurnOut()
    {
        // Has an effect only for lit fire arrows. It switches off their flame particles and light
        // and sets the given item id to 250.
        if(giveItem == null || !(giveItem.ItemDetails.NameID == ItemNameID.LitFireArrow))
            return;
        ParticleSystem componentInChildren1 = GetComponentInChildren<ParticleSystem>();
        if (componentInChildren1 != null)
        {
            var emission = componentInChildren1.emission;
            emission.enabled = false;
        }
        Light componentInChildren2 = GetComponentInChildren<Light>();
        if (componentInChildren2 != null)
            componentInChildren2.enabled = false;
        giveItem.itemId = 250;
    }

    protected void AddFire()
    {
        if (enemySprite != null && fireSpread && (GetComponentInChildren<ParticleSystem>() != null))
        {
            _ = ParticlesEnabled;
        }
        // Reschedules itself every 3.5 to 6 seconds, so after the first Hit it keeps running for
        // as long as the object exists.
        Invoke("AddFire", CRandom.Range(3.5f, 6f));
    }
    
    protected void StartFade()
    {
        Timing.RunCoroutine(Fade(), gameObject);
    }
    
    protected IEnumerator<float> Fade()
    {
        // Blends the colour toward transparent white once per frame. When alpha drops to 0.05 or
        // below, the object is destroyed. In MEC, yielding negative infinity waits one frame.
        while(spriteRenderer.color.a > 0.05f)
        {
            spriteRenderer.color = ExtraFunctions.LerpColour(spriteRenderer.color, new Color(1f, 1f, 1f, 0f), 0.01f);
            yield return float.NegativeInfinity;
        }

        Destroy(gameObject);
    }
}
