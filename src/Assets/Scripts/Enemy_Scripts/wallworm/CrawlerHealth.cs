/*
 * Holds a crawler's health and runs its damage, death and timed respawn, working closely with
 * CrawlerController on the same object. A hit plays a sound, scares every crawler and sets the
 * damage animation for the knockback time. Death disables the controller and the item giver, fades
 * the body out and schedules Respawn. Respawn restores position, health and components.
 */
using UnityEngine;

public class CrawlerHealth : BaseHealth
{
  public int startingHealth = 45;
  public int currentHealth;
  public Vector2 respawnTime = new Vector2(300f, 500f);
  public AudioClip[] clips;
  private Animator anim;
  private CrawlerController controller;
  private AudioSource audioSource;
  private Vector2 respawnPosition;

  protected override void Awake()
  {
    base.Awake();
    this.currentHealth = this.startingHealth;
    this.anim = this.GetComponent<Animator>();
    this.controller = this.GetComponent<CrawlerController>();
    this.audioSource = this.GetComponent<AudioSource>();
    this.respawnPosition = (Vector2) this.transform.position;
  }

  public override bool canRespawnOnDeath() => true;

  public override int getHealth() => this.currentHealth;

  public override void TakeDamage(int amount)
  {
    // Hits are ignored once health is zero or below, until Respawn restores it.
    if (this.currentHealth <= 0)
      return;
    this.PlayAudio();
    this.controller.ScareFriends();
    this.currentHealth -= amount;
    this.anim.SetBool("Damaged", true);
    this.Invoke("NotD", this.controller.knockTime);
    if (this.currentHealth > 0)
      return;
    this.Death();
  }

  public void NotD() => this.anim.SetBool("Damaged", false);

  protected override void Death()
  {
    this.PlayAudio();
    // Child 0 is the controller's walking-sound object, which is hidden while the crawler is dead.
    this.transform.GetChild(0).gameObject.SetActive(false);
    ExperienceManager.IncreaseExperience(4f);
    base.Death();
    this.anim.SetBool("Damaged", false);
    this.anim.SetBool("Dead", true);
    // Disabling the controller fires its OnDisable, which scares all crawlers.
    this.controller.enabled = false;
    this.GetComponent<GiveItemNew>().enabled = false;
    // The same random delay, 300 to 500 s by default, drives both the fade and Respawn.
    float time = CRandom.Range(this.respawnTime.x, this.respawnTime.y);
    this.FadeBodyOut(false, time);
    this.Invoke(nameof (Respawn), time);
  }

  private void Respawn()
  {
    this.transform.GetChild(0).gameObject.SetActive(true);
    this.transform.position = (Vector3) this.respawnPosition;
    this.GetComponent<GiveItemNew>().enabled = true;
    this.anim.SetBool("Dead", false);
    this.controller.enabled = true;
    // Clears any knockback lockout that was still in place when the crawler died.
    this.controller.Allowed = true;
    this.currentHealth = this.startingHealth;
    this.PlayAudio();
  }

  public void PlayAudio()
  {
    // A sound already playing is never cut off by a new one.
    if (this.audioSource.isPlaying)
      return;
    this.audioSource.clip = ExtraFunctions.GetRandomItem<AudioClip>(this.clips);
    // The clip is assigned even when the source is inactive, but it is only played when the source
    // is active and enabled.
    if (!((Behaviour) this.audioSource).isActiveAndEnabled)
      return;
    this.audioSource.Play();
  }
}
