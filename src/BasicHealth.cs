/*
 * Tracks hit points for an airship part and plays a damage animation flag with a random hit sound
 * on each hit. At zero health, Death awards experience, marks the part dead and, for an engine,
 * plays the dead animation and a rattle. Explode spawns debris, swaps the airship for its
 * destroyed version and later tells the Airship singleton to fly to the hills.
 */
using UnityEngine;

public class BasicHealth : BaseHealth
{
    Animator anim;
    AudioSource audioSource;
    AudioSource airshipAudio;

    public int currentHealth;
    public int startingHealth = 145;
    public float resetDamagedAnimTime = 0.4f;
    public bool isDead;
    public bool isEngine;

    public GameObject airship;
    public GameObject airshipDestroyed;
    public GameObject explosion;

    public AudioClip hitAudio1;
    public AudioClip hitAudio2;
    public AudioClip hitAudio3;
    public AudioClip metalRattle;

    public AirshipPirate pirateDialogue;
    public MonoBehaviour enemyAirshipController;

    protected override void Awake() {
        base.Awake();
        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        // airshipDestroyed must be assigned in the inspector, since its AudioSource is cached here
        // for Explode.
        airshipAudio = airshipDestroyed.GetComponent<AudioSource>();
        currentHealth = startingHealth;
    }

    public override int getHealth() {
        return currentHealth;
    }

    public override float GetMaxHealth() {
        return startingHealth;
    }

    public override void TakeDamage(int amount) {
        // Once dead, further hits are ignored, so Death and its experience reward run only once.
        if (isDead) {
            return;
        }
        currentHealth -= amount;
        anim.SetBool("Damaged", true);
        // Invoked by name, so renaming ResetDamage means the Damaged flag is never cleared.
        Invoke("ResetDamage", resetDamagedAnimTime);
        // A result outside 1 to 3 leaves the previous clip in place, and that clip is replayed.
        int randomHit = CRandom.Range(1, 4);

        if (randomHit == 1) {
            audioSource.clip = hitAudio1;
        }
        else if (randomHit == 2) {
            audioSource.clip = hitAudio2;
        } else if (randomHit == 3) {
            audioSource.clip = hitAudio3;
        }

        audioSource.Play();
        if (currentHealth <= 0) {
            Death();
        }
    }
    private void ResetDamage() {
        anim.SetBool("Damaged", false);
    }
    protected override void Death() {
        ExperienceManager.IncreaseExperience(2);
        base.Death();
        anim.SetBool("Damaged", false);
        if (isEngine) {
            pirateDialogue.D = 1000;
            anim.SetBool("Dead", true);
            audioSource.clip = metalRattle;
            audioSource.enabled = false;
            audioSource.enabled = true;
            audioSource.volume = 0.55f;
            audioSource.Play();
        }
        isDead = true;
    }
    
    public void Explode(int howMany) {
        for (int i = 0; i < howMany; i++)
        {
            int randomDebri = CRandom.Range(1, 8);
            string debriName = "Debri-" + randomDebri.ToString();
            Vector2 p = new Vector2(transform.position.x, transform.position.y);
            // The prefab is loaded by built name, e.g. 3 gives "Debri-3", and spawned at this
            // object's x and y position.
            Extras.InstantiateObject(Resources.Load<GameObject>("Prefabs/Airship/" + debriName), p);
        }

        enemyAirshipController.enabled = false;
        explosion.SetActive(true);
        // Detached with world position kept, so these stay in place after this object is
        // deactivated below.
        explosion.transform.SetParent(null, true);
        airshipDestroyed.SetActive(true);
        airshipDestroyed.transform.SetParent(null, true);
        airship.gameObject.SetActive(false);

        airshipAudio.Play();
        // Invoked by name, so StartSky runs five seconds after the explosion.
        Invoke("StartSky", 5f);
        gameObject.SetActive(false);
    }
    private void StartSky() {
        Airship.instance.FlyToHills();
    }
}
