/*
 * Steers a flying enemy by setting its Rigidbody2D velocity each physics step. It chases the
 * player when near; otherwise it returns to the hive and, once there, swaps itself for
 * CrowPlaceholder; at zero health it falls under gravity. Self-repeating Invoke loops started in
 * Awake feed it: GetCords refreshes the direction signs every 0.4 s, and RandomStuffs re-rolls
 * speed, aim offset and call audio every 2.5 s.
 */
using VelsaVel.EasyInventory;
using UnityEngine;
using static ExtraFunctions;
using Random = UnityEngine.Random;

public class ToucanControllernew : BaseController {


    private UnityEngine.Rigidbody2D rigidbody2d;                // Reference to the rigidbody 2d.
    public float ymodifer;
    public bool facingRight;

    public Transform hive;
    private ToucanHealth Health;

    public float beeRadius = 10f;         //Radius how far the bee can see the player.
    public float HomeRadius = 1f;        //Radius of how close the bee will get to it's hive.
    public float maxSpeed = 8f;
    public bool atbee = false;
    public bool athome = false;

    public bool Allowed = true;

    public GameObject CrowPlaceholder;
    public GameObject CrowAudio;

    public CircleCollider2D BirdDieCollider;

    public bool Knockback;

    public float MaxRandomY = 3f;

    public float MinRandomY = 1f;

    public float MaxRandomX = 3f;

    public float MinRandomX = 6f;
    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();
        Allowed = true;
        Health = this.GetComponent<ToucanHealth>();
        rigidbody2d = GetComponent<Rigidbody2D>();
        // Each loop reschedules itself, so one call here keeps it going. RandomStuffs reads
        // Health, so it has to follow the GetComponent above.
        RandomStuffs();
        BirdDieCollider.enabled = false;
        GetCords();
    }
    /// <summary>
    /// Direction signs from Move are refreshed only every 0.4 s, so steering lags behind a moving
    /// target.
    /// </summary>
    private float[] playerfloat;
    private float[] hivefloat;
    private void GetCords()
    {
        playerfloat = Move(GameInfo.player.transform, ymodifer);
        hivefloat = Move(hive, 0);

        Invoke("GetCords", 0.4f);
    }

    //Fixed update is called per fixed frame, better for Physics.
    private void FixedUpdate()
    {
        // Chase range adds a margin of 2, giving 12 units with the default radius of 10.
        atbee = CMath.Overlap(transform.position, GameInfo.playerPos, beeRadius + 2);
        athome = CMath.Overlap(transform.position, hive.position, HomeRadius);
        // While Allowed is false, both steering branches are skipped, so the rigidbody keeps
        // whatever velocity the knockback left it with.
        if (atbee && GameInfo.playerScript.health > 0 && Health.currentHealth > 0 && Allowed == true)
        {
            rigidbody2d.velocity = new Vector2(playerfloat[0] * maxSpeed, playerfloat[1] * maxSpeed);
        }
        else if (Health.currentHealth > 0 && Allowed == true)
        {
            if (!athome)
            {
                rigidbody2d.velocity = new Vector2(hivefloat[0] * maxSpeed, hivefloat[1] * maxSpeed);
            }
            else
            {
                CrowPlaceholder.SetActive(true);
                gameObject.SetActive(false);
            }
        }
        else if (Health.currentHealth <= 0)
        {
            rigidbody2d.gravityScale = 1f;
            BirdDieCollider.enabled = true;
            CrowAudio.SetActiveSafe(false);
        }


        if (Health.currentHealth > 0)
            if ((facingRight == true && rigidbody2d.velocity.x < 0) || (facingRight == false && rigidbody2d.velocity.x > 0)) //reverse sprite left/right
                Flip();

        // The flag is consumed once, and ResetK restores steering after knockTime.
        if (Knockback == true)
        {
            this.Allowed = false;
            Invoke("ResetK", this.knockTime);
            this.Knockback = false;
        }
    }

    public override void ApplyKnockback()
    {
        this.Knockback = true;
    }

    private void ResetK()
    {
        this.Allowed = true; 
    }

    void Flip()
    {
        facingRight = !facingRight;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }

    /// <summary>
    /// Returns a sign per axis rather than a normalized vector, so diagonal speed is about 1.41
    /// times maxSpeed. For example, a toucan at (5,2) with a target at (3,2) and yc 1.5 aims at
    /// (3,3.5) and gets (-1,1). Equal x gives 1 and equal y gives 0.
    /// </summary>
    float[] Move(Transform m, float yc)
    {
        float[] fl = new float[2];
        float posx = m.position.x;
        float posy = m.position.y + yc;

        float f = 1;
        float d = 1;

        if (transform.position.x > posx) { f = -1; } else { f = 1; }
        if (transform.position.y > posy) { d = -1; } else { if (transform.position.y == posy) { d = 0; } else { d = 1; } }

        fl[0] = f;
        fl[1] = d;

        return fl;
    }

    private void RandomStuffs()
    {
        int num = CRandom.Range(1, 4);
        float randomx = CRandom.Range(MaxRandomX, MinRandomX);
        float randomy = CRandom.Range(MinRandomY, MaxRandomY);

        // Call audio plays only while alive and when the roll is 1 or 2; RebootAudio mutes it 1.5
        // s later.
        CrowAudio.SetActive(Health.currentHealth > 0 && (num == 1 || num == 2));

        if (CrowAudio.activeSelf)
        {
            Invoke("RebootAudio", 1.5f);
        }

        this.maxSpeed = randomx;
        ymodifer = randomy;

        Invoke("RandomStuffs", 2.5f);
    }

    private void RebootAudio()
    {
        CrowAudio.SetActive(false);
    }
}
