/*
 * Spider creature that rolls its follow radius and walk speed for each instance and updates
 * followPlayer and direction every 0.1 seconds. On each physics step it walks toward the player
 * while both are alive and it is not attacking. On death it counts the kill and drops items.
 */
using UnityEngine;

public class Spider : Creature
{
	public Vector2 randomFollowRadius = new Vector2(7f, 11f);
	private float followRadius = 9.5f;

	public Vector2 randomWalkSpeed = new Vector2(3f, 6f);
	private float walkSpeed = 4.5f;

	bool followPlayer;
	public GameObject walkingAudio;
	int direction;

	protected override void Awake()
	{
		base.Awake();
		followRadius = CRandom.Range(randomFollowRadius);
		walkSpeed = CRandom.Range(randomWalkSpeed);
		InvokeRepeating(nameof(PhysicsUpdate), 0.1f, 0.1f);
	}

	protected override void PhysicsUpdate()
	{
		base.PhysicsUpdate();
		followPlayer = ExtraFunctions.Overlap(Position, PlayerPos, followRadius);
		direction = ExtraFunctions.FindDirection(Position, PlayerPos);
	}

	void FixedUpdate()
	{
		if (followPlayer && health > 0 && playerHealth > 0 && !attacking) {
			Walk(walkSpeed, direction, walkingAudio, true, "Walking");
			FlipWork();
		} else {
			Walk(walkSpeed, direction, walkingAudio, false, "Walking");
		}
	}

	protected override void Die()
	{
		StatsAndAchievements.getInstance.spidersKilled++;
		base.Die();
		for (int i = 0; i < CRandom.Range(1, 4); i++) {
			DropItem(1, 1, 295);
		}
		for (int i = 0; i < CRandom.Range(0, 2); i++) {
			DropItem(1, 2, 296);
		}
	}
}
