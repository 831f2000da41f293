/*
 * Moves a TeleporterUser by a fixed offset when its collider enters this object's trigger. For the
 * player it can also clear legacy audio and load a scene, and each of these steps has its own
 * flag. OnTriggerEnter2D first checks the entrant against recentUsers, a list of timestamped
 * entries that each block one user for 0.25 seconds, and then hands off to the overridable
 * OnTrigger. Gizmos draw the trigger boxes and the destination.
 */
using System.Collections.Generic;
using VelsaVel.Utilities;
using UnityEngine;

public class SceneTeleporter : MonoBehaviour
{
	/// <summary>
	/// A timestamped entry that blocks one specific user from triggering again until cooldownTime
	/// has passed.
	/// </summary>
	[System.Serializable]
	public class User
	{
		public TeleporterUser user;
		public float timeStamp;

		protected const float cooldownTime = 0.25f;

		public User(TeleporterUser user, float timeStamp)
		{
			this.user = user;
			this.timeStamp = timeStamp;
		}

		/// <summary>
		/// True while fewer than 0.25 seconds have passed since timeStamp: stamped at 10.0, it is
		/// valid at 10.2 and expired at 10.3.
		/// </summary>
		public bool IsTimestampValid()
		{
			return (Time.time - timeStamp) < cooldownTime;
		}

		public bool IsRestricted(TeleporterUser user)
		{
			return user != null && user == this.user && IsTimestampValid();
		}
	}

	[SerializeField]
	protected Utilities.SceneField sceneToLoad;
	[SerializeField]
	[Tooltip("The position (local to the player's position upon contact) that the player will move to.")]
	protected Vector2 localMovePlayerPosition;
	[SerializeField]
	[Tooltip("Should the trigger for the teleport use the attached colliders?")]
	protected bool useColliders = true;
	[Space(10), SerializeField]
	protected bool loadScene = true;
	[Space(10), SerializeField]
	protected bool moveUser = true;
	[Space(10), SerializeField]
	[Tooltip("Should the legacy audio system be cleared/set to nothing? Usually used if entering a new audio zone area.")]
	protected bool clearLegacyAudio = true;

	protected List<User> recentUsers = new List<User>();

	public Vector2 LocalMovePlayerPosition
	{
		get => localMovePlayerPosition;
		set => localMovePlayerPosition = value;
	}

	protected virtual void OnTriggerEnter2D(Collider2D collision)
	{
		if (useColliders)
		{
			var user = collision.GetComponent<TeleporterUser>();

			// Entrants without a TeleporterUser component are ignored, and so is a user matched by
			// a live entry in recentUsers.
			if (user != null && recentUsers.IsRestrictedByAny(user) == false)
				OnTrigger(user);
		}
	}

	protected virtual void OnTrigger(TeleporterUser user)
	{
		// Non-player users are moved too, but only the player gets the audio and scene steps
		// below.
		if (moveUser)
			user.transform.position += (Vector3)localMovePlayerPosition;

		if (user.IsPlayer)
		{
			if (clearLegacyAudio)
				AudioHandler.instance?.ChangeAudio(null, null, null, null, null);

			if (loadScene)
				SceneManager.LoadInGameScene(sceneToLoad);
		}
	}

	protected void OnDrawGizmos()
	{
		if (useColliders)
		{
			var colliders = GetComponents<BoxCollider2D>();

			if (colliders.IsNullOrEmpty() == false)
			{
				foreach (var collider in colliders)
				{
					GizmosExtras.DrawWireCube(collider, ColorBank.sunsetOrange);
				}
			}
		}

		Gizmos.color = ColorBank.angryRed;
		Gizmos.DrawLine(transform.position, transform.position + (Vector3)localMovePlayerPosition);
		// The centre sits 3 units above the destination and the height is 6, so the box's bottom
		// edge rests on the destination point.
		GizmosExtras.DrawFilledWireCube(transform.position + (Vector3)localMovePlayerPosition + new Vector3(0.0f, 3.0f), new Vector3(2.5f, 6.0f));
	}
}

public static class SceneTeleporterExtensions
{
	public static bool IsValid(this SceneTeleporter.User user)
	{
		return user != null && user.IsTimestampValid();
	}

	public static bool IsRestrictedByAny(this List<SceneTeleporter.User> users, TeleporterUser user)
	{
		if (user != null && users.IsNullOrEmpty() == false)
		{
			// Walks backwards so that RemoveAt does not shift entries not yet visited. Expired
			// entries are pruned as part of the check, even when the method returns false.
			for (int i = users.Count - 1; i >= 0; i--)
			{
				if (users[i].IsValid() == false)
				{ // clean up
					users.RemoveAt(i);
					continue;
				}

				if (users[i].IsRestricted(user))
					return true;
			}
		}

		return false;
	}
}
