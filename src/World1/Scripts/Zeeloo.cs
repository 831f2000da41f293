/*
 * Zeeloo wanders inside its parent's BoxCollider2D. RandomStuff picks walk or idle and a direction
 * on a random timer, and BoundsCheck forces a new pick aimed toward the collider's centre whenever
 * the creature leaves the area. FixedUpdate applies the chosen speed and flips the sprite to match
 * its velocity. As an IDamageableEntity it reports fixed health and ignores damage.
 */
using System;
using System.Linq;
using UnityEngine;

using VelsaVel.EasyEntities;

public class Zeeloo : MonoBehaviour, IDamageableEntity {

    private Rigidbody2D rigidbody2d;
    private Animator anim;

    public bool facingRight;

    public Vector2 randomMaxSpeed = new Vector2(2.25f, 3.25f);
    public Vector2 randomStuffTime = new Vector2(3f, 6f);

    private float maxSpeed;
    private bool walk;
    private int direction;

    protected BoxCollider2D cachedSceneCollider;
    /// <summary>
    /// Requires a parent with a BoxCollider2D, looked up on first use and then cached.
    /// </summary>
    protected BoxCollider2D SafeSceneCollider {
        get {
            if (cachedSceneCollider == null) {
                cachedSceneCollider = transform.parent.GetComponent<BoxCollider2D>();
            }
            return cachedSceneCollider;
        }
    }

    protected void Start() {
        rigidbody2d = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();

        maxSpeed = CRandom.Range(randomMaxSpeed.x, randomMaxSpeed.y);
        
        RandomStuff();
        BoundsCheck();
    }
    protected void FixedUpdate() {
        if (walk) {
            // Only x is driven, so gravity and other forces on y stay as they are. When walk is
            // false the speed is not reset here.
            rigidbody2d.velocity = new Vector2((maxSpeed * direction), rigidbody2d.velocity.y);
            anim.SetBool("Walking", true);
        }
        else {
            anim.SetBool("Walking", false);
        }

        // Facing follows the actual velocity sign, so velocity from outside forces can flip the
        // sprite too.
        if (facingRight && rigidbody2d.velocity.x < 0) {
            Flip();
            return;
        }
        if (!facingRight && rigidbody2d.velocity.x > 0) {
            Flip();
        }
    }

    protected void BoundsCheck() {
        if (!IsInBounds()) {
            RandomStuff();
        }
        // Runs every 0.1 s, re-rolling movement while the object is outside the parent's collider.
        Invoke(nameof(BoundsCheck), 0.1f);
    }
    protected bool IsInBounds() {
        return SafeSceneCollider.bounds.Contains(transform.position);
    }

    protected void RandomStuff() {
        int randValue_a = CRandom.Range(1, 3);
        int randValue_b = CRandom.Range(1, 3);
        float randomTime = CRandom.Range(randomStuffTime.x, randomStuffTime.y);

        // Walks only when randValue_a is 1. Direction becomes -1 for 1 and 1 for 2, and any other
        // value keeps the old direction.
        if (randValue_a == 1) { //walking
            walk = true;
        }
        else {
            walk = false;
        }
        
        if (IsInBounds()) { //direction
            
            if (randValue_b == 1) {
                direction = -1;
            }
            else if (randValue_b == 2) {
                direction = 1;
            }
        }
        else { //out of bounds, force direction towards the center
            // Heads toward the collider's centre x. At exactly the centre the direction stays
            // unchanged.
            if (transform.position.x > SafeSceneCollider.transform.position.x) {
                direction = -1;
            }
            else if (transform.position.x < SafeSceneCollider.transform.position.x) {
                direction = 1;
            }
        }

        // Cancelling first keeps early calls from BoundsCheck from stacking several pending
        // timers.
        CancelInvoke("RandomStuff");
        Invoke("RandomStuff", randomTime);
    }
    void Flip() {
        facingRight = !facingRight;
        Vector3 vector3 = transform.localScale;
        vector3.x *= -1;
        transform.localScale = vector3;
    }

    public GameObject GetGameObject() {
        return gameObject;
    }
    public EntityNameID GetEntityNameID() {
        return EntityNameID.Zeeloo;
    }
    public bool IsCombustible() {
        return false;
    }

    /// <summary>
    /// Health is fixed at 1 of 1 and TakeDamage discards every hit, so damage through this
    /// interface never changes anything.
    /// </summary>
    public float GetCurrentHealth() {
        return 1f;
    }
    public float GetMaxHealth() {
        return 1f;
    }

    public void TakeDamage(float value, DamageType type) {
        return;
    }
}
