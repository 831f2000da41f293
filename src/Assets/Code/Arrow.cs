/*
 * Drives a launched arrow: Awake sets its velocity from Florp2's local x plus random spread, and
 * after 0.3 seconds Update starts turning it between two marker rotations. Touching the scene
 * object, the player or Florp2 stops it, shows a hit effect and schedules a fade. Hitting the
 * player or Florp2 also deals 28 damage and parents the arrow to that target so it stays stuck. A
 * stuck arrow is destroyed once its target's health reaches zero.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    private GameObject Florp2;

    public Transform StartRotation;

    public Transform EndRotation;

    public string scene = "MT1";

    public float SpeedX;

    public float SpeedY;

    public float speed = 1f;

    public GameObject ArrowHit;

    private GameObject Scene;

    private bool AtGround;

    private bool Hitplayer;

    private Vector3 Location;

    private Quaternion Rotation;

    private Vector3 Scale;

    private int AttackDamage = 28;

    private bool Fade;

    private SpriteRenderer sprite;

    private bool Flip;

    public float StartFadeTime = 20f;

    private FlorpHealth florpHealth;

    private bool HitFlorp;

    private void Awake()
    {
        Invoke("Enable", 0.3f);
        sprite = GetComponent<SpriteRenderer>();
        Florp2 = GameObject.FindGameObjectWithTag("Florp2");
        florpHealth = Florp2.GetComponent<FlorpHealth>();
        // Worked case: Florp2 at local x 2 with num2 of 8 gives SpeedX 16, so horizontal launch
        // speed falls between about 15 and 19. At x 0.1 or below, SpeedX is a flat 12.
        float num = CRandom.Range(-1f, 3f);
        float num2 = CRandom.Range(7.9f, 8.3f);
        if (Florp2.transform.localPosition.x > 0.1f)
        {
            SpeedX = Florp2.transform.localPosition.x * num2;
        }
        else
        {
            SpeedX = 12f;
        }
        GetComponent<Rigidbody2D>().velocity = new Vector2(SpeedX + num, SpeedY);
        Scene = GameObject.FindGameObjectWithTag(scene);
    }

    private void Update()
    {
        // AtGround must be tested first, because Hitsomething destroys both marker transforms.
        if (!AtGround && Flip)
        {
            transform.rotation = Quaternion.Lerp(StartRotation.rotation, EndRotation.rotation, Time.deltaTime * speed);
        }
        if ((GameInfo.playerScript.health <= 0f && Hitplayer) || (florpHealth.currentHealth <= 0 && HitFlorp))
        {
            Object.Destroy(base.gameObject);
        }
        // Rewriting the pose saved at impact each frame keeps the arrow fixed relative to its new
        // parent.
        if (Hitplayer || HitFlorp)
        {
            transform.localPosition = Location;
            transform.localRotation = Rotation;
            transform.localScale = Scale;
        }
        if (Fade)
        {
            sprite.color = Color.Lerp(sprite.color, Color.clear, Time.deltaTime * 2f);
        }
    }

    private void Enable()
    {
        Flip = true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == Scene)
        {
            Invoke("FadeOut", StartFadeTime);
            Hitsomething();
        }
        // The health checks stop an arrow from hitting a player or Florp2 that is already dead.
        if (other.gameObject == GameInfo.player && GameInfo.playerScript.health > 0f)
        {
            Invoke("FadeOut", StartFadeTime);
            Hitplayer = true;
            GameInfo.playerScript.TakeDamage(AttackDamage);
            Hitsomething();
            SetLocationAfterHit(GameInfo.player.transform);
        }
        if (other.gameObject == Florp2 && florpHealth.currentHealth > 0)
        {
            Invoke("FadeOut", StartFadeTime);
            HitFlorp = true;
            florpHealth.TakeDamage(AttackDamage);
            Hitsomething();
            SetLocationAfterHit(Florp2.transform);
        }
    }

    private void SetLocationAfterHit(Transform newParent)
    {
        // worldPositionStays keeps the arrow where it struck before its local pose is recorded.
        transform.SetParent(newParent, worldPositionStays: true);
        Rotation = transform.localRotation;
        Scale = transform.localScale;
        Location = transform.localPosition;
    }

    private void Hitsomething()
    {
        AtGround = true;
        GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
        GetComponent<Rigidbody2D>().gravityScale = 0f;
        // With the collider off, no later contact can deal damage again.
        base.gameObject.GetComponent<Collider2D>().enabled = false;
        ArrowHit.SetActive(value: true);
        Object.Destroy(StartRotation.gameObject);
        Object.Destroy(EndRotation.gameObject);
        Object.Destroy(ArrowHit, 0.5f);
    }

    private void FadeOut()
    {
        Fade = true;
        Object.Destroy(base.gameObject, 8f);
    }
}
