/*
 * Runs the Rino's melee attack. Trigger enter and exit track whether the player is in range.
 * Update fires Attack once timeBetweenAttacks has passed, if the player is in range, this
 * RinoHealth is above zero and the RinoContoller has KillPlayer set. Attack starts the animation
 * and uses Invoke to deal damage at 0.6 s and end the animation at 0.85 s. GiveDamage turns on one
 * of three audio objects and switches all of them off 0.5 s later.
 */
using UnityEngine;

public class RinoAttack : MonoBehaviour
{
	public GameObject AttackAudio1;
	public GameObject AttackAudio2;
	public GameObject AttackAudio3;
    public float timeBetweenAttacks = 0.85f;
    public int attackDamage = 18;
    private Animator anim;
    private RinoHealth Health;
	private RinoContoller Controller;
    bool playerInRange;
   
    /// <summary>
    /// Seconds since the last Attack; it is reset only inside Attack.
    /// </summary>
    float timer;

    void Awake ()
    {
        Health = GetComponent <RinoHealth> ();
		Controller = GetComponent<RinoContoller>();
        anim = GetComponent <Animator> ();  
    }

    void OnTriggerEnter2D (Collider2D other)
    {
        if(other.gameObject == GameInfo.player)
        {
            playerInRange = true;
        }
    }


    void OnTriggerExit2D (Collider2D other)
    {
        if(other.gameObject == GameInfo.player)
        {
            playerInRange = false;
        }
    }


    void Update ()
    {
        timer += Time.deltaTime;
        if(!GameInfo.playerAlive)
        {
            // Drops the range flag when the player dies, so no attack fires until a new trigger
            // enter.
            playerInRange = false;
        }
        if(timer >= timeBetweenAttacks && playerInRange && Health.currentHealth > 0 && Controller.KillPlayer)
        {
            Attack ();
        }
    }


    void Attack()
    {
        // Resets even when the player has no health, so the next try waits a full interval.
        timer = 0f;
        if(GameInfo.playerScript.health > 0)
        {
            anim.SetBool("Attack", true);
            Invoke("GiveDamage", 0.6f);
            Invoke("NotAttacking", 0.85f);
        }
    }

    void NotAttacking()
    {
        anim.SetBool("Attack", false);
    }

    void GiveDamage()
    {
        // Checked again at hit time, because during the 0.6 s windup the player may have left or
        // either side may have died.
        if(GameInfo.playerScript.health > 0 && Health.currentHealth > 0 && playerInRange)
        { 
            GameInfo.playerScript.TakeDamage (attackDamage, false);

			// Picks one of three clips; any value other than 1, 2 or 3 plays none.
			int c = CRandom.Range(1, 4);
			if (c == 1)
			{
				AttackAudio1.SetActive(true);
			}

			else if (c == 2)
			{
				AttackAudio2.SetActive(true);
			}

			else if (c == 3)
			{
				AttackAudio3.SetActive(true);
			}
			Invoke("AttackAudio", 0.5f);
        }
    }

	void AttackAudio()
	{
		AttackAudio1.SetActive(false);
		AttackAudio2.SetActive(false);
		AttackAudio3.SetActive(false);
	}
}
