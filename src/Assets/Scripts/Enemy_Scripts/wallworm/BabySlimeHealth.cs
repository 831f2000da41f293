/*
 * Tracks the health of a small slime enemy, plays one of three damage sounds per hit and handles
 * death and an optional timed respawn. Awake records the starting position as the respawn spot and
 * turns all sound objects off. A one-second position check snaps a slime back there if it has
 * drifted far. TakeDamage lowers health and calls Death at zero or below. Death rewards experience
 * and, when Respawn is set, schedules RespawnMob to restore the slime.
 */
using VelsaVel.EasyAudio;
using VelsaVel.EasyInventory;
using UnityEngine;

public class BabySlimeHealth : BaseHealth
{
  public bool Respawn;
  public Vector2 RespawnLocation;
  public float MinRespawnTime = 300f;
  public float MaxRespawnTime = 320f;
  public int startingHealth = 29;
  public int currentHealth;
  public float DestroyTime = 8f;
  private Animator anim;
  public bool isDead;
  public GameObject DieAudio;
  public GameObject DamageAudio1;
  public GameObject DamageAudio2;
  public GameObject DamageAudio3;

  protected override void Awake()
  {
    base.Awake();
    this.RespawnLocation = (Vector2) this.transform.position;
    this.anim = this.GetComponent<Animator>();
    this.currentHealth = this.startingHealth;
    this.DieAudio.SetActive(false);
    this.DamageAudio1.SetActive(false);
    this.DamageAudio2.SetActive(false);
    this.DamageAudio3.SetActive(false);
    this.Invoke("PosCheck", 1f);
  }

  private void PosCheck()
  {
    // Runs once, 1 s after Awake. A slime found outside a radius of 20 around its spawn point is
    // moved back there.
    if (!ExtraFunctions.Overlap(this.RespawnLocation, (Vector2) this.transform.position, 20f))
      this.transform.position = (Vector3) this.RespawnLocation;
  }

  public override bool canRespawnOnDeath() => this.Respawn;

  public override int getHealth() => this.currentHealth;

  public override void TakeDamage(int amount)
  {
    // Hits on a dead slime are ignored until RespawnMob clears isDead.
    if (this.isDead)
      return;
    // With the Slimers Blade item active and the player within 50 units, any hit becomes 999
    // damage, which kills a slime of 29 health at once.
    if (PlayerItemsManager.IsItemActive(ItemNameID.SlimersBlade) && CMath.Overlap((Vector2) this.transform.position, Player.Position, 50f))
      amount = 999;
    this.currentHealth -= amount;
    this.anim.SetBool("Moving", false);
    this.anim.SetBool("Damaged", true);
    this.Invoke("ResetDamage", 0.2f);
    int num = CRandom.Range(1, 4);
    // Only one damage sound object is switched on per hit. RebootAudio switches all three off 0.8
    // s later, so each later hit turns one on again from an inactive state.
    if (num == 1)
      this.DamageAudio1.SetActive(true);
    else if (num == 2)
      this.DamageAudio2.SetActive(true);
    else if (num == 3)
      this.DamageAudio3.SetActive(true);
    this.Invoke("RebootAudio", 0.8f);
    // For example, 29 health taking 30 damage drops to -1 and reaches Death.
    if (this.currentHealth > 0)
      return;
    this.Death();
  }

  private void ResetDamage() => this.anim.SetBool("Damaged", false);

  private void RebootAudio()
  {
    this.DamageAudio1.SetActive(false);
    this.DamageAudio2.SetActive(false);
    this.DamageAudio3.SetActive(false);
  }

  protected override void Death()
  {
    ExperienceManager.IncreaseExperience(3f);
    base.Death();
    this.anim.SetBool("Damaged", false);
    this.anim.SetBool("Dead", true);
    this.isDead = true;
    // Without Respawn the slime stays dead with isDead set, and further hits are ignored.
    if (!this.Respawn)
      return;
    // One random delay drives both the body fade and RespawnMob, so the slime reappears when the
    // fade ends. By default the delay is 300 to 320 s.
    float time = CRandom.Range(this.MinRespawnTime, this.MaxRespawnTime);
    this.FadeBodyOut(false, time);
    this.Invoke(nameof (RespawnMob), time);
  }

  private void RespawnMob()
  {
    this.currentHealth = this.startingHealth;
    this.transform.position = (Vector3) this.RespawnLocation;
    this.anim.SetBool("Dead", false);
    this.isDead = false;
  }
}
