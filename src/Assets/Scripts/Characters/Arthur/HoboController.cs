/*
 * Drives a wandering character through timed tasks: foraging, stealing, walking home, walking into
 * a jail cage and walking back out. FixedUpdate walks the body by `direction` whenever `allowed`
 * is set, and each task coroutine only steers by writing `direction`, `maxSpeed` and animator
 * bools. Every task is started through one shared MEC handle with Overwrite, so starting a task
 * replaces whichever task is running. Tasks hand off to each other: forage leads home, steal leads
 * home or to jail, and leaving jail leads home. PhysicsCheck refreshes `grounded` and `atHome`
 * every 0.1 seconds, and GoHomeWork waits on `atHome`.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VelsaVel.Utilities;
using UnityEngine.Serialization;
using MEC;

public class HoboController : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so if several exist the last one to wake is the one reached through it.
	/// </summary>
	public static HoboController instance;

	private Hobo hobo;
	private Animator anim;
	private Rigidbody2D rigidbody2d;
	private AudioSource audioSource;

	public float maxSpeed = 5f;
	public float jumpForce = 4f;
	public bool facingRight;
	public bool grounded;
	public LayerMask ground;
	public GameObject groundCheck;

	/// <summary>
	/// Walk input read by FixedUpdate; zero stops walking. The task coroutines rewrite it as they
	/// steer.
	/// </summary>
	public int direction;
	public Vector2 home;
	public Vector2 middle;
	public bool allowed;
	/// <summary>
	/// These task flags are set while their task runs, and CoroutineCheck restarts any that are
	/// already true shortly after Awake.
	/// </summary>
	public bool foraging;
	public bool stealing;
	public bool goingHome;
	public bool goingJail;
	public bool leavingJail;
	public GameObject target;
	public GameObject[] targets;

	public Animator ranger;
	public SwitchScene rangerDoorOutside;
	public SwitchScene rangerDoorInside;
	public GameObject cageDoor;

	private bool atHome;

	/// <summary>
	/// Shared by all tasks, so at most one task coroutine runs at a time.
	/// </summary>
	CoroutineHandle activeTaskHandle;

	private void Awake() {
		instance = this;
		hobo = GetComponent<Hobo>();
		anim = GetComponent<Animator>();
		rigidbody2d = GetComponent<Rigidbody2D>();
		audioSource = GetComponent<AudioSource>();

		RandomStuff();
		// Deferred by 0.05 seconds rather than run inside Awake.
		Invoke("CoroutineCheck", 0.05f);

		// Refreshes ground and home checks every 0.1 seconds, so `grounded` and `atHome` can lag
		// by up to that long.
		InvokeRepeating("PhysicsCheck", 0.1f, 0.1f);
	}

	/// <summary>
	/// Each started task overwrites the previous one, so when several flags are true the last in
	/// this order wins. For example, with foraging and goingHome both true, only GoHomeWork keeps
	/// running.
	/// </summary>
	void CoroutineCheck() {
		if (foraging) {
			StartForaging();
		}
		if (stealing) {
			StartStealing();
		}
		if (goingHome) {
			GoHome();
		}
		if (goingJail) {
			GoJail();
		}
		if (leavingJail) {
			LeaveJail();
		}
	}

	void PhysicsCheck() {
		grounded = Physics2D.OverlapCircle(groundCheck.transform.position, 0.3f, ground);

		// Counts as home within 1 unit of `home`.
		atHome = ExtraFunctions.Overlap(transform.position, home, 1f);
	}

	private void FixedUpdate() {
		if (allowed && direction != 0) {
			anim.SetBool("Walking", true);
			groundCheck.SetActiveSafe(true);
			rigidbody2d.Walk(maxSpeed, direction, ref facingRight);
		}
		else {
			anim.SetBool("Walking", false);
			groundCheck.SetActiveSafe(false);
		}
	}

	public void Jump(float force) {
		// Uses the cached `grounded`, so a jump can be refused or allowed for up to 0.1 seconds
		// after landing or leaving the ground.
		if (grounded) {
			audioSource.Play();
			rigidbody2d.AddForce(new Vector2(0f, force), ForceMode2D.Impulse);
		}
	}

	public void StartForaging() {
		activeTaskHandle = Timing.RunCoroutineSingleton(ForageWork(), activeTaskHandle, SingletonBehavior.Overwrite);
	}

	public void StartStealing() {
		activeTaskHandle = Timing.RunCoroutineSingleton(StealWork(), activeTaskHandle, SingletonBehavior.Overwrite);
	}

	void GoJail() {
		activeTaskHandle = Timing.RunCoroutineSingleton(GoJailWork(), activeTaskHandle, SingletonBehavior.Overwrite);
	}

	public void LeaveJail() {
		activeTaskHandle = Timing.RunCoroutineSingleton(LeaveJailWork(), activeTaskHandle, SingletonBehavior.Overwrite);
	}

	void GoHome() {
		activeTaskHandle = Timing.RunCoroutineSingleton(GoHomeWork(), activeTaskHandle, SingletonBehavior.Overwrite);
	}

	IEnumerator<float> ForageWork() {
		foraging = true;
		direction = ExtraFunctions.RandomInt(-1, 1);
		var time = CRandom.Range(20f, 50f);
		var currentTime = 0f;
		while (currentTime < time) {
			// `1 / (1 / deltaTime)` equals deltaTime, so this sums elapsed seconds until the 20 to
			// 50 second draw is reached.
			currentTime += 1 / (1 / Time.deltaTime);
			yield return Timing.WaitForOneFrame;
		}

		GoHome();
		foraging = false;
	}

	IEnumerator<float> StealWork() {
		stealing = true;
		// Target choice: d of -20 always picks targets[4], d of 25 picks targets[1], and any other
		// value picks at random. The -20 case needs at least five targets.
		if (hobo.d != -20) {
			if (hobo.d == 25) {
				target = targets[1];
			} else {
				target = ExtraFunctions.GetRandomItem(targets);
			}
		} else {
			target = targets[4];
		}

		direction = ExtraFunctions.FindDirection(transform.position, target.transform.position);
		// Stops within 3 units of the target. It only re-aims while the vertical gap is under 5;
		// otherwise it walks left for targets[1] and keeps its previous heading for any other
		// target.
		while (!ExtraFunctions.Overlap(transform.position, target.transform.position, 3f)) {
			if (ExtraFunctions.Difference(transform.position, target.transform.position).y < 5f) {
				direction = ExtraFunctions.FindDirection(transform.position, target.transform.position);
			}
			else if (target == targets[1]){
				direction = -1;
			}
			yield return Timing.WaitForOneFrame;
		}

		direction = 0;
		anim.SetBool("Stealing", true);
		// Three endings by d. 24 flips the target, then raises speed to 7. -20 waits 3 seconds,
		// sets the ranger's d to -10 and fires its "jail" trigger. Any other value just plays the
		// stealing pose for 2 seconds, then waits 1 more.
		if (hobo.d != 24 && hobo.d != -20) {
			yield return Timing.WaitForSeconds(2f);
			anim.SetBool("Stealing", false);
			yield return Timing.WaitForSeconds(1f);
		}
		else if (hobo.d == -20) {
			yield return Timing.WaitForSeconds(3f);
			Ranger.instance.d = -10;
			ranger.SetTrigger("jail");
			yield return Timing.WaitForSeconds(0.5f);
			anim.SetBool("Stealing", false);
			yield return Timing.WaitForSeconds(1.5f);
		}
		else if (hobo.d == 24) {
			yield return Timing.WaitForSeconds(1f);
			target.Flip();
			// ResetFlip flips whatever `target` holds 6 seconds later, so a new steal in that
			// window flips the new target instead.
			Invoke("ResetFlip", 6f);
			yield return Timing.WaitForSeconds(0.5f);
			anim.SetBool("Stealing", false);
			yield return Timing.WaitForSeconds(0.5f);
			// Stays at 7 until GoHomeWork resets it to 5.
			maxSpeed = 7f;
		}

		if (hobo.d != -20) {
			GoHome();
		}
		else {
			GoJail();
		}

		stealing = false;
	}

	IEnumerator<float> GoJailWork() {
		goingJail = true;
		bool cageDoorOpen = false;
		var cagePosition = (Vector2)cageDoor.transform.position;

		// Walks at 4 toward the cell, and the speed is restored to 5 on arrival.
		maxSpeed = 4f;
		
		while (!ExtraFunctions.Overlap(transform.position, rangerDoorOutside.transform.position, 0.8f)) {
			direction = ExtraFunctions.FindDirection(transform.position, rangerDoorOutside.transform.position);
			yield return Timing.WaitForOneFrame;
		}

		direction = 0;
		rangerDoorOutside.OpenDoor(gameObject);
		yield return Timing.WaitForSeconds(2f);

		// Only x is compared, within 1 unit, so the walk ends at the cage's column whatever the
		// height.
		while (!transform.position.x.WithinDistance(cagePosition.x, 1f)) {
			// Opens the cage once, as soon as the character comes within 5.5 units of it.
			if (!cageDoorOpen && ExtraFunctions.Overlap(transform.position, cagePosition, 5.5f)) {
				cageDoor.GetComponent<Animator>().SetTrigger("open");
				cageDoor.GetComponent<AudioSource>().Play();
				cageDoorOpen = true;
			}

			direction = ExtraFunctions.FindDirection(transform.position, cagePosition);
			yield return Timing.WaitForOneFrame;
		}

		direction = 0;
		yield return Timing.WaitForSeconds(0.5f);
		gameObject.Flip(ref facingRight);
		yield return Timing.WaitForSeconds(0.5f);

		maxSpeed = 5f;
		hobo.Busy = false;
		goingJail = false;
	}
	
	IEnumerator<float> LeaveJailWork() {
		leavingJail = true;
		// Marked busy here, and GoHomeWork clears it at the end of the chain.
		hobo.Busy = true;

		cageDoor.GetComponent<Animator>().SetTrigger("open");
		cageDoor.GetComponent<AudioSource>().Play();
		yield return Timing.WaitForSeconds(1f);

		while (!transform.position.x.WithinDistance(rangerDoorInside.transform.position.x, 0.8f)) {
			direction = ExtraFunctions.FindDirection(transform.position, rangerDoorInside.transform.position);
			yield return Timing.WaitForOneFrame;
		}

		direction = 0;
		rangerDoorInside.OpenDoor(gameObject);
		yield return Timing.WaitForSeconds(2f);
		
		GoHome();
		// Resets d so the next steal no longer takes the -20 jail route.
		hobo.d = 0;
		leavingJail = false;
	}

	IEnumerator<float> GoHomeWork() {
		goingHome = true;
		
		// If home is less than 5 units away vertically, head straight there. Otherwise head for
		// `middle` and keep that heading until the vertical gap drops under 5, then turn toward
		// home.
		if (ExtraFunctions.Difference(transform.position, home).y < 5f) {
			direction = ExtraFunctions.FindDirection(transform.position, home);
		}
		else {
			direction = ExtraFunctions.FindDirection(transform.position, middle);
		}
		
		while (!atHome) {
			if (ExtraFunctions.Difference(transform.position, home).y < 5f) {
				direction = ExtraFunctions.FindDirection(transform.position, home);
			}
			yield return Timing.WaitForOneFrame;
		}
		
		// Undoes the 7 set by the d of 24 steal ending.
		maxSpeed = 5f;
		hobo.Busy = false;
		goingHome = false;
	}

	void ResetFlip() {
		target.Flip();
	}

	/// <summary>
	/// While foraging, it either stops or picks a new random direction. It reschedules itself after
	/// a delay from CRandom.Range(3, 7) for the life of the object, even when not foraging.
	/// </summary>
	private void RandomStuff() {
		if (foraging) {
			if (ExtraFunctions.RandomValue(1, 2)) {
				direction = 0;
			}
			else {
				direction = ExtraFunctions.RandomInt(-1, 1);
			}
		}

		Invoke("RandomStuff", CRandom.Range(3, 7));
 	}
}
