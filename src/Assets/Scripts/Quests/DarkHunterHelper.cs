/*
 * Drives the dark hunter NPC's placement once per second. It first ticks DarkHunterDialogue's
 * quest update, then chooses a target. The target is room A1 once the apartment is ready and the
 * sea front otherwise. The NPC is moved to room A1 and reparented only when the player is far from
 * both its current spot and that target.
 */
using UnityEngine;

public class DarkHunterHelper : MonoBehaviour
{
	private Vector2 seaFrontPosition = new Vector2(-331.35f, 12.32f);

	private Vector2 roomA1Position = new Vector2(1915.25f, 558.65f);

	public UnloadScene seaFrontScene;

	public UnloadScene roomA1Scene;

	[SerializeField]
	private GameObject visualGameObject;

	public static DarkHunterHelper Instance { get; private set; }

	private Vector2 Position
	{
		get
		{
			return base.transform.position;
		}
		set
		{
			base.transform.position = value;
		}
	}

	private bool IsApartmentReady
	{
		get
		{
			if (DarkHunterDialogue.Instance != null)
			{
				return DarkHunterDialogue.Instance.IsApartmentReady;
			}
			return false;
		}
	}

	/// <summary>
	/// Counts as inside the apartment when within 1 unit of the room A1 position by CMath.Overlap.
	/// </summary>
	public bool IsInApartment => CMath.Overlap(Position, roomA1Position, 1f);

	protected void Awake()
	{
		Instance = this;
		// First tick after 0.1 s, then every 1 s.
		InvokeRepeating("SlowUpdate", 0.1f, 1f);
	}

	private void SlowUpdate()
	{
		DarkHunterDialogue.Instance?.SlowUpdate();
		ActiveStatusAndLocationCheck();
	}

	private void ActiveStatusAndLocationCheck()
	{
		UnloadScene unloadScene = (IsApartmentReady ? roomA1Scene : seaFrontScene);
		Vector2 vector = (IsApartmentReady ? roomA1Position : seaFrontPosition);
		float distanceThreshold = 17f;
		bool flag = CMath.Overlap(Position, Player.Position, distanceThreshold);
		bool flag2 = CMath.Overlap(vector, Player.Position, distanceThreshold);
		bool flag3 = !flag && !flag2;
		// The 17-unit check keeps the player from seeing the jump, and the 1-unit check skips the
		// move when already there.
		if (IsApartmentReady && flag3 && !CMath.Overlap(Position, vector, 1f))
		{
			base.transform.SetParent(unloadScene.transform);
			Position = vector;
		}
		// Visibility changes only while the player is beyond 17 units, so it never pops in view;
		// it shows at night or once ready.
		if (!flag)
		{
			visualGameObject.SetActiveSafe(Sun.IsNightTime || IsApartmentReady);
		}
	}
}
