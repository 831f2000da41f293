/*
 * Thrown knife that takes its horizontal direction from the stored player scale and is launched
 * with velocity and spin in Start. A layer-31 trigger that is not a scene switch stops it dead,
 * while damaging an entity stops it and, 0.2 s later, replaces it with an item prefab from the
 * item database.
 */
using UnityEngine;

public class Knife : DamageEntity
{
    [SerializeField] protected Vector2 throwStrength = new Vector2(1000, 500);
    protected new Rigidbody2D rigidbody;
    protected bool started;

    protected void Awake()
    {
        rigidbody = GetComponent<Rigidbody2D>();

        // A negative player x scale mirrors the sprite and keeps the throw positive; a positive
        // one keeps the sprite and negates x, so (1000, 500) becomes (-1000, 500); zero changes
        // neither.
        if (GameInfo.playerScale.x < 0)
        {
            Vector3 Scale = transform.localScale;
            Scale.x *= -1;
            transform.localScale = Scale;
        }
        else if (GameInfo.playerScale.x > 0)
        {
            throwStrength.x *= -1;
        }
        Invoke(nameof(LateStart), 0.2f);
    }
    protected void Start()
    {
        rigidbody.velocity = throwStrength;
        // Torque has the opposite sign to the horizontal throw, so the spin direction follows the
        // throw direction.
        rigidbody.AddTorque(throwStrength.x * -8);
        // Layer 8 is applied now and once more after 2 seconds.
        Layer();
        Invoke(nameof(Layer), 2);
    }
    protected void Layer()
    {
        gameObject.layer = 8;
    }

    protected void LateStart()
    {
        started = true;
    }
    protected override void OnTriggerEnter2D(Collider2D other)
    {
        base.OnTriggerEnter2D(other);

        if (other.gameObject != Player.GameObject && other.gameObject != null)
        {
            if (other.gameObject.layer == 31 && other.GetComponent<SwitchScene>() == null)
            {
                Hit(other.gameObject);
            }
        }
    }

    public void Hit(GameObject other)
    {
        if (other.layer == 31)
        {
            // Only layer-31 hits make the body kinematic, so it stays put; other hits just zero
            // its motion.
            rigidbody.isKinematic = true;
        }

        gameObject.layer = 20;
        rigidbody.velocity = new Vector2(0, 0);
        rigidbody.angularVelocity = 0;
    }

    protected override void OnGiveDamageToEntity(VelsaVel.EasyEntities.IDamageableEntity entity)
    {
        base.OnGiveDamageToEntity(entity);
        Hit(entity.GetGameObject());

        // The short delay lets the hit play out before the knife is swapped for the item.
        Invoke(nameof(ChangeItem), 0.2f);
    }

    protected void ChangeItem()
    {
        VelsaVel.EasyInventory.ItemDatabase.InstantiateItemPrefab(219, transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
