/*
 * A thrown dart that flies toward the player and either sticks in the player or stops at objects
 * named Jungle1 or Jungle2, then fades and is destroyed. On a player hit it deals AttackDamage,
 * becomes a child of the player and is held each frame at the local pose recorded at impact.
 */
using UnityEngine;

public class Dart : MonoBehaviour {
     public float SpeedY;
    public float SpeedX = 400;
    public float speed = 1;
    public GameObject HitAudio;
    public int AttackDamage = 28;
    public float StartFadeTime = 20;
    bool Hitplayer;
    Vector3 Location;
    Quaternion Rotation;
    Vector3 Scale;
    bool Fade;
    SpriteRenderer sprite;
    bool HitFlorp;

    void Awake() {
        sprite = GetComponent<SpriteRenderer>();

        // Random horizontal jitter between -1 and 3, added to the launch speed.
        float RndX = CRandom.Range(-1.0f, 3.0f);

        // When the player is to the left, both the speed and the x scale are flipped, so the dart
        // flies and faces that way.
        if (GameInfo.player.transform.position.x < transform.position.x) {
            SpeedX = SpeedX * -1;
            transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
        }

        GetComponent<Rigidbody2D>().velocity = new Vector2(SpeedX + RndX, SpeedY);
    }

    void Update() {
        // A dart stuck in the player is removed as soon as the player's health reaches zero.
        if (GameInfo.playerHealth <= 0 && Hitplayer) Destroy(this.gameObject);

        // Keeps a stuck dart at the pose saved at impact relative to its parent.
        if (Hitplayer || HitFlorp) {
            transform.localPosition = Location;
            transform.localRotation = Rotation;
            transform.localScale = Scale;
        }

        if (Fade) sprite.color = Color.Lerp(sprite.color, Color.clear, Time.deltaTime * 2);
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject != GameInfo.player){
            if (other.gameObject.name == "Jungle1" ||
                other.gameObject.name == "Jungle2") {
                Invoke("FadeOut", StartFadeTime);
                Hitsomething();
            }
        }

        // Hits on a player with no health left are ignored.
        if (other.gameObject == GameInfo.player && GameInfo.playerHealth > 0) {
            Invoke("FadeOut", StartFadeTime);
            Hitplayer = true;
            GameInfo.playerScript.TakeDamage(AttackDamage, false);
            Hitsomething();
            // Parenting keeps the world position, and the local pose is read after parenting so
            // Update holds it relative to the player.
            transform.SetParent(GameInfo.player.transform, true);
            Rotation = transform.localRotation;
            Scale = transform.localScale;
            Location = transform.localPosition;
        }
    }

    void Hitsomething() {
        GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
        GetComponent<Rigidbody2D>().gravityScale = 0f;
        // Disabling the collider stops any further trigger hits; the hit sound object is destroyed
        // after 0.5 s.
        gameObject.GetComponent<Collider2D>().enabled = false;
        HitAudio.SetActive(true);
        Destroy(HitAudio, 0.5f);
    }

    void FadeOut()
    {
        // The fade runs for 8 s before the dart is destroyed.
        Fade = true;
        Destroy(this.gameObject, 8f);
    }
}
