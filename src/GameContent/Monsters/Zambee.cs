/*
 * Zambee creature that wanders inside its bounds and sprints at the player once within
 * chaseRadius. Three repeating loops feed shared state: PhysicsUpdate sets tooClose and screams on
 * entering range, GetCoords picks direction from bounds or the player, and Randomize toggles walk,
 * rolls a direction and sometimes plays an idle clip. FixedUpdate turns these into motion and
 * jumps.
 */
using UnityEngine;

public class Zambee : Creature
{
    public Vector2 randomWalkSpeed = new Vector2(9f, 11f);
    float walkSpeed = 10f;

    public Vector2 randomChaseRadius = new Vector2(16f, 18f);
    float chaseRadius = 17f;

    public Vector2 bounds;
    public AudioClip stepClip1;
    public AudioClip stepClip2;
    public AudioSource walkAudio;
    public AudioSource jumpAudio;
    public AudioClip screamClip;
    bool walk, tooClose, jumpCooled = true;
    int direction;
    bool goBack;

    protected override void Awake()
    {
        base.Awake();
        walkSpeed = CRandom.Range(randomWalkSpeed);
        chaseRadius = CRandom.Range(randomChaseRadius);
        InvokeRepeating(nameof(GetCoords), 0.5f, 0.5f);
        InvokeRepeating(nameof(PhysicsUpdate), 0.1f, 0.1f);
        InvokeRepeating(nameof(Randomize), CRandom.Range(2f, 5f), CRandom.Range(2f, 5f));
    }

    protected override void PhysicsUpdate()
    {
        base.PhysicsUpdate();
        if (health <= 0) {
            return;
        }
		bool tooClosePrev = tooClose;
		tooClose = ExtraFunctions.Overlap(PlayerPos, Position, chaseRadius);
        // The scream and the turn toward the player happen only on the update where the player
        // first comes within chaseRadius.
        if (!tooClosePrev && tooClose) {
            ChangeAudioSourceClip(screamClip, true);
            direction = ExtraFunctions.FindDirection(Position, PlayerPos);
        }
    }

    void GetCoords()
	{
        if (walk && !tooClose && !bounds.Contains(localPosition)) {
            direction = bounds.Direction(localPosition);
            return;
        }

        if (tooClose) {
            // Chasing outside bounds sets goBack for 4 seconds. During that time, direction comes
            // from bounds instead of the player.
            if (!goBack) {
                direction = ExtraFunctions.FindDirection(Position, PlayerPos);
                if (!bounds.Contains(localPosition) && !goBack) {
                    goBack = true;
                    Invoke(nameof(ResetBack), 4f);
                }
            } else {
                direction = bounds.Direction(localPosition);
            }
        }
    }

	void FixedUpdate()
    {
		if (health <= 0 || playerHealth <= 0 || attacking) {
			Walk(0, 0, null, false, "Walking");
			SetBoolAnim("Sprinting", false);
			return;
		}

		if (walk && !tooClose) {
			// Wandering uses a quarter of walkSpeed (10 gives 2.5), while sprinting uses walkSpeed
			// + 1, giving 11.
			Walk(walkSpeed / 4, direction, null, true, "Walking");
			SetBoolAnim("Sprinting", false);
			FlipWork();
		} else if (tooClose) {
			Walk(walkSpeed + 1f, direction, null, true, "Sprinting");
			SetBoolAnim("Walking", false);
			FlipWork();
		} else {
			Walk(0, 0, null, false, "Walking");
			SetBoolAnim("Sprinting", false);
		}
		// A jump force of 450 fires whenever horizontal speed is under 1, at most once every 0.25
		// seconds through jumpCooled and ResetJump.
		if (jumpCooled && primativeVelocityAbs.x < 1f) {
			jumpAudio.Play();
			rigidbody2d.AddForce(new Vector2(0f, 450f));
			Invoke(nameof(ResetJump), 0.25f);
			jumpCooled = false;
		}
	}

    void ResetJump() => jumpCooled = true;

	/// <summary>
	/// Picks one of the two step clips at random before playing.
	/// </summary>
	public void StepAudio()
    {
        if (CRandom.Bool) {
            walkAudio.clip = stepClip1;
        } else {
            walkAudio.clip = stepClip2;
        }
        walkAudio.Play();
    }

    void ResetBack()
    {
        goBack = false;
    }

    void Randomize()
    {
        walk = CRandom.Boolean(2, 3);

        direction = CRandom.Direction;

        if (audioSource.isPlaying == false && CRandom.Bool) {
            PlayAudio(ClipType.Regular);
        }
    }
}
