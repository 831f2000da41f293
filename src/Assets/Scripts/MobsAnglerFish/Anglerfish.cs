/*
 * Drives a swimming enemy that patrols between the points array. Each second PhysicsCheck picks a
 * target point, every half second GetCords turns it into a per-axis direction, and FixedUpdate
 * either eases velocity toward that direction or starts the attack animation when the player is
 * inside its trigger. Update turns the body to face its velocity and flips it vertically so it
 * doesn't swim upside down. Knockback halts movement for knockTime, and damage is dealt from
 * animation events, with AnglerFishHealth on the same object supplying the health checks.
 */
using UnityEngine;

public class AnglerFishController : BaseController
{
    private Rigidbody2D rigidbody2d;
    private AnglerFishHealth Health;
    private AudioSource audioSource;
    private Animator anim;
    public AudioClip[] attackAudio;

    public float maxSpeed = 5f;
    public float turnSpeed = 4f;
    public int attackDamage = 12;

    public bool Allowed = true;
    public bool attackCooled = true;
    public bool facingRight;
    public bool Knockback;
    public bool facingUp;
    public Vector2 randomPointTime = new Vector2(3f, 6f);

    Vector2 direction;

    Vector3 originalPosition;

    bool inAttackRange;

    public Vector3[] points;

    public Vector3 targetPos;

    int randomPoint;

    protected override void Awake()
    {
        base.Awake();
        rigidbody2d = GetComponent<Rigidbody2D>();
        Health = GetComponent<AnglerFishHealth>();
        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        targetPos = GameInfo.playerPos;
        originalPosition = transform.position;

        // points must hold at least one entry, because PhysicsCheck indexes it immediately.
        randomPoint = CRandom.Range(0, points.Length);

        // GetCords runs before PhysicsCheck, so the first direction aims at the player position
        // stored above; only from the next GetCords call half a second later does it aim at a
        // patrol point.
        GetCords();
        PhysicsCheck();
    }

    void GetCords()
    {
        direction = Move(targetPos);
        Invoke("GetCords", 0.5f);
    }

    public void Gravity(float newGrav)
    {
        rigidbody2d.gravityScale = newGrav;
    }

    public void Velocity(Vector2 newVelocity)
    {
        rigidbody2d.velocity = newVelocity;
    }

    void PhysicsCheck()
    {
        // On reaching within 1 unit of the current point, a new one is rolled; if that roll
        // repeats the current index a second roll is taken, which can still land on the same
        // point.
        if (ExtraFunctions.Overlap(transform.position, points[randomPoint], 1f)){
            int newpoint = CRandom.Range(0, points.Length);
            if (newpoint != randomPoint)
                randomPoint = newpoint;
            else
                randomPoint = CRandom.Range(0, points.Length);
        }

        targetPos = points[randomPoint];

        Invoke("PhysicsCheck", 1f);
    }

    void FixedUpdate() {
        // Clearing the range flag stops the attack branch below from starting while the player has
        // no health.
        if (GameInfo.CurrentPlayerHealth <= 0) inAttackRange = false;
        if (Allowed) {
            // This branch only sets animator flags; the hit itself comes from the Attack method,
            // and attackCooled is toggled by AttackAllowed, both run by animation events.
            if (attackCooled && inAttackRange && GameInfo.playerHealth > 0 && Health.currentHealth > 0 && Allowed) {
                anim.SetBool("Damaged", false);
                anim.SetBool("Attacking", true);
                
            }
            else if (Health.currentHealth > 0 && Allowed){
                Swim();
            }
            else if (Health.currentHealth > 0 && Allowed){
                Swim();
            }
            else if (Allowed) {
                rigidbody2d.velocity = new Vector2(0, 0);
            }

            if (Allowed && Health.currentHealth > 0) {
                if (facingRight && rigidbody2d.velocity.x < 0 && Allowed){
                    Flip();
                }
                else if (!facingRight && rigidbody2d.velocity.x > 0 && Allowed){
                    Flip();
                }
            }
        }

        // Knockback is consumed once: movement stays off for knockTime, then ResetK turns it back
        // on.
        if (Knockback) {
            Allowed = false;
            Invoke("ResetK", knockTime);
            Knockback = false;
        }
    }

    void Update(){
        if (Health.currentHealth > 0) {
            Vector2 v = rigidbody2d.velocity;
            if (v != Vector2.zero)
            {
                // For example, a velocity of (0, 2) gives 90 degrees, pointing the body straight
                // up.
                float angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            }
            Vector3 euler = transform.rotation.eulerAngles;
            // eulerAngles.z lies in 0 to 360. The body flips when heading between 90 and 250
            // degrees and flips back only below 120 or above 230, so the overlapping bands stop it
            // flickering at the edges; for example 180 flips it and 100 restores it.
            if (euler.z < 250 && euler.z > 90 && !facingUp){
                facingUp = true;
                FlipVertical();
            }
            if (euler.z < 120 && facingUp){
                facingUp = false;
                FlipVertical();
            }
            if (euler.z > 230 && facingUp){
                facingUp = false;
                FlipVertical();
            }
        }
    }

    void FlipVertical()
    {
        if (Health.currentHealth > 0) {
            Vector3 Scale = transform.localScale;
            Scale.y *= -1;
            transform.localScale = Scale;
        }
    }

    void Swim(){
        Vector2 velocity = rigidbody2d.velocity;

        // Each fixed step closes 10% of the gap, so from rest with maxSpeed 5 and direction.x of 1
        // the speed goes 0.5, then 0.95, and so on toward 5.
        velocity.x = Mathf.Lerp(velocity.x, maxSpeed * direction.x, 0.1f);
        velocity.y = Mathf.Lerp(velocity.y, maxSpeed * direction.y, 0.1f);

        rigidbody2d.velocity = velocity;
    }

    public override void ApplyKnockback()
    {
        Knockback = true;
    }

    void ResetK() {
        Allowed = true;
    }

    /// <summary>
    /// Damage depends on the player still being in the trigger when the event fires, while the
    /// Energy prefab is spawned at the first child's position either way.
    /// </summary>
    void Attack() {
        if (inAttackRange){
            GameInfo.playerScript.TakeDamage(attackDamage, false);
        }

        Extras.InstantiateObject(Resources.Load<GameObject>("Prefabs/Energy"), transform.GetChild(0).position, Quaternion.identity, true);
    }

    void AttackAllowed(int allowed) //Animation event only.
    {
        // 0 starts the cooldown; 1 ends it and clears Attacking so FixedUpdate can swim or attack
        // again; any other value changes nothing.
        if (allowed == 0){
            attackCooled = false;   
        }
        else if (allowed == 1){
            attackCooled = true;
            anim.SetBool("Attacking", false);
        }
    }

    void Flip(){
        if (Health.currentHealth <= 0) return;
    }
    /// <summary>
    /// Returns only the sign of each axis: x has no dead zone, while y stays 0 within 0.5 of the
    /// target. For example, position (0, 0) and target (3, 0.4) give (1, 0).
    /// </summary>
    Vector3 Move(GameObject whatToFollow)
    {
        Vector2 pos = transform.position;
        Vector2 tPos = whatToFollow.transform.position;
        Vector3 newDir = new Vector2(0, 0);

        if (pos.x > tPos.x){
            newDir.x = -1;
        }
        else if (pos.x < tPos.x){
            newDir.x = 1;
        }

        if (pos.y > (tPos.y + 0.5f)){
            newDir.y = -1;
        }
        else if (pos.y < (tPos.y - 0.5f)){
            newDir.y = 1;
        }
        else{
            newDir.y = 0;
        }

        return newDir;
    }

    /// <summary>
    /// Same sign rule as the GameObject overload, with the Vector2 result returned with z of 0.
    /// </summary>
    Vector3 Move(Vector3 whatToFollow)
    {
        Vector2 pos = transform.position;
        Vector2 tPos = whatToFollow;
        Vector2 newDir = new Vector2(0, 0);

        if (pos.x > tPos.x){
            newDir.x = -1;
        }
        else if (pos.x < tPos.x){
            newDir.x = 1;
        }

        if (pos.y > (tPos.y + 0.5f)){
            newDir.y = -1;
        }
        else if (pos.y < (tPos.y - 0.5f)){
            newDir.y = 1;
        }
        else{
            newDir.y = 0;
        }

        return newDir;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // The range flag follows only the player's collider, so other objects entering or leaving
        // the trigger don't change it.
        if (other.gameObject == GameInfo.player){
            inAttackRange = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player) {
            inAttackRange = false;
        }
    }
}
