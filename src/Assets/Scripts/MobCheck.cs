/*
 * Adds generic hit reactions to whatever mob it is attached to. Check probes the object for known
 * health components in a fixed order and records the matching health, controller, knockback force
 * and a numeric mob id. Update uses these when the player's attack lands while the player is in
 * range or inside this trigger: it pushes the body and pauses the controller, then waits out a 0.4
 * s cooldown. CheckHealth polls the mob's health each second, and hits are ignored while that
 * cached value is not above zero.
 */
using UnityEngine;

public class MobCheck : MonoBehaviour
{
    /// <summary>
    /// Starts true so the first qualifying hit lands at once; ResetCooldown sets it back 0.4 s
    /// after each hit.
    /// </summary>
    bool coolDown = true;

    Rigidbody2D rigidbody2d;

    public bool canCatchOnFire = true;

    bool inRange;
    Vector2 Knockback;
    int mobID;
    /// <summary>
    /// Stays 0 until CheckHealth first runs one second after Start, so Update reacts to nothing
    /// during that first second.
    /// </summary>
    int currentHealth;

    bool hasRigidbody;

    /// <summary>
    /// Seconds the controller stays disabled after a knockback, before ResetKnockback turns it back
    /// on.
    /// </summary>
    public float knockbackTime = 0.45f;

    PorkiesAttack porkieAttack;
    bool inPorkieRange;

    bool insidePlayer;

    [HideInInspector]
    public BaseHealth Health;

    [HideInInspector]
    public BaseController Controller;

    void Awake()
    {
        // Check runs in both Awake and Start. It only overwrites the same fields, so the second
        // run gives the same result unless components change between the two.
        Check();
    }

    // Start is called before the first frame update
    void Start()
    {
        Check();

        Invoke("CheckHealth", 1);

        // Knockback forces are applied only when a Rigidbody2D is present; without one, the
        // controller pause still happens.
        if (GetComponent<Rigidbody2D>() != null)
        {
            rigidbody2d = GetComponent<Rigidbody2D>();
            hasRigidbody = true;
        }
        else
        {
            hasRigidbody = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // A hit needs the player nearby, an attack in progress, the cooldown ready and a positive
        // cached health. coolDown is cleared at the end, so holding the attack does not push again
        // every frame.
        if ((inRange || insidePlayer) && PlayerAttack.IsAttacking && coolDown && currentHealth > 0)
        {
            if (Controller != null)
            {
                // Mob id 11 still gets its controller paused but skips ApplyKnockback.
                if (mobID != 11)
                {
                    Controller.ApplyKnockback();
                }
                Controller.enabled = false;
                // The controller stays disabled for knockbackTime seconds (0.45 by default) while
                // the force plays out.
                Invoke("ResetKnockback", knockbackTime);
            }

            if (hasRigidbody)
            {
                // Knockback is stored as if the player faces right. Facing left mirrors only x, so
                // (350, 100) becomes (-350, 100).
                if (GameInfo.playerScript.FacingRight)
                {
                    rigidbody2d.AddForce(Knockback);
                }
                else
                {
                    rigidbody2d.AddForce(new Vector2(Knockback.x * -1, Knockback.y));
                }
            }
            Invoke("ResetCooldown", 0.4f);
            coolDown = false;
        }

        // When a porkie attack is referenced and its timer reaches timeBetweenAttacks, this mob
        // takes a quarter of that attack's damage and the timer is set to -1. Mob id 2 is exempt.
        if (porkieAttack != null && currentHealth > 0)
        {
            if (porkieAttack.timer >= porkieAttack.timeBetweenAttacks)
            {
                if (mobID != 2)
                {
                    Health.TakeDamage(porkieAttack.attackDamage / 4);
                    porkieAttack.timer = -1;
                }
            }
        }
    }

    void ResetKnockback()
    {
        // Covers mobs whose branch in Check set no controller.
        if (Controller != null)
        {
            Controller.enabled = true;
        }
    }

    void CheckHealth()
    {
        // An unmatched object (-10000), the larva (13) and id 2 get a fixed 100 and are not polled
        // again. All other mobs re-schedule this check every second.
        if (mobID != -10000 && mobID != 13 && mobID != 2)
        {
            currentHealth = Health.currenthealth();
            Invoke("CheckHealth", 1);
        }
        else
        {
            currentHealth = 100;
        }
    }

    void ResetCooldown()
    {
        coolDown = true;
    }


    void OnTriggerEnter2D(Collider2D other)
    {
        // insidePlayer tracks overlap with the player's object, so a hit also counts while the two
        // touch.
        if (other.gameObject == GameInfo.player)
        {
            insidePlayer = true;
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            insidePlayer = false;
        }
    }

    /// <summary>
    /// The first matching component wins, so the order of these branches decides which profile an
    /// object gets if it carries several health types. Branches without a controller leave
    /// Controller null, which skips the controller pause in Update. Zero knockback vectors leave
    /// the body unmoved.
    /// </summary>
    void Check()
    {
        //enemies

        //NEST
        if (gameObject.GetComponent<NestHealth>() != null)
        {
            Health = gameObject.GetComponent<NestHealth>();
            Knockback = new Vector2(0, 0);
            mobID = 1;
        }
        //COCOUNT
        else if (gameObject.GetComponent<CoconutTree>() != null)
        {
            Health = gameObject.GetComponent<CoconutTree>();
            Knockback = new Vector2(0, 0);
            mobID = 2;
        }
        //FLORP BEE
        else if (gameObject.GetComponent<FlorpHealth>() != null)
        {
            Health = gameObject.GetComponent<FlorpHealth>();
            Knockback = new Vector2(0, 0);
            mobID = 3;
        }
        //RINO
        else if (gameObject.GetComponent<RinoHealth>() != null)
        {
            Controller = gameObject.GetComponent<RinoContoller>();
            Health = gameObject.GetComponent<RinoHealth>();
            Knockback = new Vector2(350, 100);
            mobID = 4;
        }
        //FROG
        else if (gameObject.GetComponent<FrogHealth>() != null)
        {
            Controller = gameObject.GetComponent<FrogController>();
            Health = gameObject.GetComponent<FrogHealth>();
            Knockback = new Vector2(600, 800);
            mobID = 6;
        }
        //MONKEY
        else if (gameObject.GetComponent<MonkeyHealth>() != null)
        {
            Controller = gameObject.GetComponent<MonkeyController>();
            Health = gameObject.GetComponent<MonkeyHealth>();
            Knockback = new Vector2(80, 50);
            mobID = 8;
        }
        //SLIME
        else if (gameObject.GetComponent<BabySlimeHealth>() != null)
        {
            Controller = gameObject.GetComponent<BabySlime>();
            Health = gameObject.GetComponent<BabySlimeHealth>();
            Knockback = new Vector2(180, 100);
            mobID = 9;
        }
        //LIZAD
        else if (gameObject.GetComponent<LizardHealth>() != null)
        {
            Controller = gameObject.GetComponent<LizardController>();
            Health = gameObject.GetComponent<LizardHealth>();
            Knockback = new Vector2(40, 10);
            mobID = 10;
        }
        //ZAMBEE
        else if (gameObject.GetComponent<ZambeeHealth>() != null)
        {
            Controller = gameObject.GetComponent<ZambeeController>();
            Health = gameObject.GetComponent<ZambeeHealth>();
            Knockback = new Vector2(250, 100);
            mobID = 11;
        }
        //SCORPION
        else if (gameObject.GetComponent<ScorpionHealth>() != null)
        {
            Controller = gameObject.GetComponent<ScorpionController>();
            Health = gameObject.GetComponent<ScorpionHealth>();
            Knockback = new Vector2(80, 60);
            mobID = 12;
        }
        //LARVA
        else if (gameObject.GetComponent<LarvaController>() != null)
        {
            // The larva is matched by its controller alone, so Health stays unset and Knockback
            // stays zero.
            Controller = gameObject.GetComponent<LarvaController>();
            mobID = 13; //larva
        }
        //TOUCAN
        else if (gameObject.GetComponent<ToucanHealth>() != null)
        {
            Controller = gameObject.GetComponent<ToucanControllernew>();
            Health = gameObject.GetComponent<ToucanHealth>();
            // The toucan, and the bat below, get only 0.04 of horizontal force, so a hit barely
            // moves them compared with 3000 for the worm.
            Knockback = new Vector2(0.04f, 0);
            mobID = 16;
        }
        //BOAR
        else if (gameObject.GetComponent<BoarHealth>() != null)
        {
            Controller = gameObject.GetComponent<PassiveBoarController>();
            Health = gameObject.GetComponent<BoarHealth>();
            Knockback = new Vector2(200, 120);
            mobID = 17;
        }
        //BAT
        else if (gameObject.GetComponent<BatHealth>() != null)
        {
            Controller = gameObject.GetComponent<BatController>();
            Health = gameObject.GetComponent<BatHealth>();
            Knockback = new Vector2(0.04f, 0);
            mobID = 20;
        }
        //WORM
        else if (gameObject.GetComponent<WormHealth>() != null)
        {
            Controller = gameObject.GetComponent<WormController>();
            Health = gameObject.GetComponent<WormHealth>();
            Knockback = new Vector2(3000, 1000);
            mobID = 21;
        }
        //SLUG
        else if (gameObject.GetComponent<SlugHealth>() != null)
        {
            Controller = gameObject.GetComponent<SlugController>();
            Health = gameObject.GetComponent<SlugHealth>();
            Knockback = new Vector2(3000, 800);
            mobID = 22;
        }
        //GWEEDY
        else if (gameObject.GetComponent<GweedHealth>() != null)
        {
            Controller = gameObject.GetComponent<GweedController>();
            Health = gameObject.GetComponent<GweedHealth>();
            Knockback = new Vector2(150, 300);
            mobID = 23;
        }
        //PIRATE
        else if (gameObject.GetComponent<PirateHealth>() != null)
        {
            Controller = gameObject.GetComponent<PirateController>();
            Health = gameObject.GetComponent<PirateHealth>();
            Knockback = new Vector2(50, 100);
            mobID = 24;
        }
        //SKOPPY STUFF
        //PINE
        else if (gameObject.GetComponent<BasicHealth>() != null)
        {
            Health = gameObject.GetComponent<BasicHealth>();
            Knockback = new Vector2(0, 0);
            mobID = 25;
        }
        //BIRD
        else if (gameObject.GetComponent<MiniSkyBirdHealth>() != null)
        {
            Health = gameObject.GetComponent<MiniSkyBirdHealth>();
            // The bird's knockback is a small downward push with no horizontal part.
            Knockback = new Vector2(0, -0.02f);
            mobID = 26;
        }
        //GENERAL FLORP
        else if (gameObject.GetComponent<FlorpGeneralHealth>() != null)
        {
            Health = gameObject.GetComponent<FlorpGeneralHealth>();
            Knockback = new Vector2(0, 0);
            mobID = 27;
        }
        //CRABBY
        else if (gameObject.GetComponent<CrabbyHealth>() != null)
        {
            Controller = gameObject.GetComponent<CrabbyController>();
            Health = gameObject.GetComponent<CrabbyHealth>();
            Knockback = new Vector2(1000, 800);
            mobID = 28;
        }
        //SPICKET
        else if (gameObject.GetComponent<SpicketHealth>() != null)
        {
            Controller = gameObject.GetComponent<SpicketController>();
            Health = gameObject.GetComponent<SpicketHealth>();
            Knockback = new Vector2(200, 100);
            mobID = 29;
        }
        //SPINNING TOY
        else if (gameObject.GetComponent<SnokiHealth>() != null)
        {
            Controller = gameObject.GetComponent<SnokiController>();
            Health = gameObject.GetComponent<SnokiHealth>();
            Knockback = new Vector2(200, 100);
            mobID = 30;
        }
        //SHROOM
        else if (gameObject.GetComponent<ShroomHealth>() != null)
        {
            Health = gameObject.GetComponent<ShroomHealth>();
            Knockback = new Vector2(0, 0);
            mobID = 31;
        }
        //SKOPPY MONKEY
        else if (gameObject.GetComponent<MonkeyNEWHealth>() != null)
        {
            Controller = gameObject.GetComponent<MonkeyNEWController>();
            Health = gameObject.GetComponent<MonkeyNEWHealth>();
            Knockback = new Vector2(80, 50);
            mobID = 32;
        }
        //PIRANHA
        else if (gameObject.GetComponent<PiranhaHealth>() != null)
        {
            Controller = gameObject.GetComponent<PiranhaController>();
            Health = gameObject.GetComponent<PiranhaHealth>();
            Knockback = new Vector2(80, 50);
            mobID = 33;
        }
        //ANGLER
        else if (gameObject.GetComponent<AnglerFishHealth>() != null)
        {
            Controller = gameObject.GetComponent<AnglerFishController>();
            Health = gameObject.GetComponent<AnglerFishHealth>();
            Knockback = new Vector2(80, 50);
            mobID = 34;
        }
        //CRAWLER
        else if (GetComponent<CrawlerHealth>() != null)
        {
            Controller = GetComponent<CrawlerController>();
            Health = GetComponent<CrawlerHealth>();
            Knockback = new Vector2(75, 50);
            mobID = 35;
        }
        //BLORZ
        else if (GetComponent<BlorzHealth>() != null)
        {
            Controller = GetComponent<BlorzController>();
            Health = GetComponent<BlorzHealth>();
            Knockback = new Vector2(300, 150);
            mobID = 36;
        }
        else
        {
            mobID = -10000; //none
        }
    }
}
