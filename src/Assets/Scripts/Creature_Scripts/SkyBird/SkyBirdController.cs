/*
 * Runs a standalone sky bird with chains of Invoke calls that each reschedule themselves. Start
 * finds the player by tag and starts these chains: RandomAnim every randomAnimationTime,
 * PositionCheck every 1.5 s to steer back toward the scene sprite's bounds, RandomDirection when
 * changeDirectionRandomly is set, RandomAudio at random gaps, and DropBird every
 * randomDropBirdTime. FixedUpdate applies the horizontal velocity and flips the sprite to match.
 * Player trigger enter and exit set playerInDropRange and reset the drop counter.
 */
using UnityEngine;

public class SkyBirdController : MonoBehaviour
{
    private GameObject Player;
    private Rigidbody2D rigidbody2d;
    public bool facingRight;
    public bool changeDirectionRandomly;
    public SpriteRenderer scene;
    private Vector2 thisPosition, scenePosition;
    private int direction;
    public float maxSpeed = 4;
    public float newDirectionTime = 15;
    public int maxDrops = 4;
    public float randomAnimationTime = 5;
    private int drops;
    private Animator anim;
    private AudioSource audioSource;
    public AudioClip[] randomIdleAudio;
    public Vector2 randomAudioTime = new Vector2(1.5f, 4);
    public float randomDropBirdTime = 12;
    private bool playerInDropRange;
    public Vector2 playerDropBounds;

    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        rigidbody2d = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        RandomAnim();
        PositionCheck();
        RandomDirection();
        Invoke(nameof(RandomAudio), CRandom.Range(randomAudioTime.x, randomAudioTime.y));
        Invoke(nameof(DropBird), randomDropBirdTime);
    }

    void FixedUpdate()
    {
        // Facing is decided from the velocity before it is overwritten, so the sprite turns one
        // physics step after a direction change.
        var tempx = rigidbody2d.velocity;
        // Keeps the vertical velocity and sets only the horizontal speed.
        rigidbody2d.velocity = new Vector2(maxSpeed * direction, rigidbody2d.velocity.y);
        // The ±0.5 dead zone stops flipping when the speed is near zero.
        if (tempx.x < -0.5f && facingRight)
        {
            Flip();
        }
        else if (tempx.x > 0.5f && !facingRight)
        {
            Flip();
        }
    }
    void PositionCheck()
    {
        thisPosition = (Vector2)transform.position;
        scenePosition = (Vector2)scene.transform.position;

        // Steers only when the bird is outside the sprite's bounds; a bird to the right of the
        // sprite's centre gets direction -1.
        if (!scene.bounds.Contains(thisPosition))
        {
            if (thisPosition.x > scenePosition.x)
            {
                direction = -1;
            }
            else if (thisPosition.x < scenePosition.x)
            {
                direction = 1;
            }
        }
        Invoke(nameof(PositionCheck), 1.5f);
    }
    void RandomAudio()
    {
        int randomaudio = CRandom.Range(0, randomIdleAudio.Length + 1);
        for (int i = 0; i < randomIdleAudio.Length; i++)
        {
            if (i == randomaudio)
            {
                audioSource.clip = randomIdleAudio[i];
            }
        }
        audioSource.Play();
        // Clears any pending call before scheduling the next one, so only one chain runs.
        CancelInvoke(nameof(RandomAudio));
        Invoke(nameof(RandomAudio), CRandom.Range(randomAudioTime.x, randomAudioTime.y));
    }
    void RandomDirection()
    {
        // Rolls of 1 and 2 map to right and left; any other roll leaves the direction unchanged.
        int rnd = CRandom.Range(1, 3);
        if (rnd == 1)
        {
            direction = 1;
        }
        else if (rnd == 2)
        {
            direction = -1;
        }
        CancelInvoke(nameof(RandomDirection));
        // With the flag off, the direction only changes through PositionCheck.
        if (changeDirectionRandomly)
            Invoke(nameof(RandomDirection), newDirectionTime);
    }
    void RandomAnim()
    {
        // A roll of 1 stops flapping, 2 to 4 start it, and any other roll keeps the current state.
        int rnd = CRandom.Range(1, 6);
        if (rnd == 1)
        {
            anim.SetBool("Flap", false);
        }
        else if (rnd == 2)
        {
            anim.SetBool("Flap", true);
        }
        else if (rnd == 3)
        {
            anim.SetBool("Flap", true);
        }
        else if (rnd == 4)
        {
            anim.SetBool("Flap", true);
        }
        Invoke(nameof(RandomAnim), randomAnimationTime);
    }
    void DropBird()
    {
        float playerx = Player.transform.position.x;
        // The player's x must lie strictly between the two bounds.
        if (playerx > playerDropBounds.x && playerx < playerDropBounds.y)
        {
            if (drops < maxDrops)
            {
                Vector2 position = (Vector2)transform.position;
                if (playerInDropRange)
                    Extras.InstantiateObject(Resources.Load<GameObject>("Prefabs/MiniSkyBird"), position, Quaternion.identity);
                // The count goes up even when nothing spawned because the player was outside the
                // trigger; entering the trigger resets it.
                drops++;
            }
        }
        Invoke(nameof(DropBird), randomDropBirdTime);
    }
    void Flip()
    {
        facingRight = !facingRight;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == Player)
        {
            drops = 0;
            playerInDropRange = true;
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == Player)
        {
            drops = 0;
            playerInDropRange = false;
        }
    }
}
