/*
 * Moves a boat along x between an island stop and a mainland stop, steered by flags on
 * Fisher1.Instance. Each physics step takes its speed from toIsland or toMainland, and on passing
 * either stop it pins the boat there, clears the flags and writes a new value to
 * Fisher1.Instance.d. Reaching the island, or already resting exactly on it one second after
 * Awake, schedules BackToMainland after a random delay drawn from goBackTime.
 */
using UnityEngine;

public class FishingBoat : MonoBehaviour
{
	public GameObject Flip;
	Rigidbody2D rigidbody2d;

	[Space(height: 6)]
	public Vector2 goBackTime = new Vector2(300, 420);

	public float boatSpeed;

	public bool facingRight = false;

	// where the boat stops: the island's shore, to the left, and the mainland's dock
	public float islandX = -488.95f, mainlandX = -332.5f;

	void Awake()
	{
		rigidbody2d = GetComponent<Rigidbody2D>();

		Invoke(nameof(LoadCheck), 1.0f);
	}

	void LoadCheck()
	{
		if (transform.position == new Vector3(islandX, transform.position.y, transform.position.z))
		{
			Invoke(nameof(BackToMainland), CRandom.Range(goBackTime));
		}
	}

	void FixedUpdate()
	{
		if (!Fisher1.Instance.boatAllowed)
		{
			return;
		}

		if (Fisher1.Instance.toIsland)
		{
			boatSpeed = -2f;
		}

		if (Fisher1.Instance.toMainland)
		{
			boatSpeed = 2f;
		}


		if (transform.position.x < islandX)
		{
			if (Fisher1.Instance.d == 151)
			{
				Fisher1.Instance.NoMidsail();
			}

			Invoke(nameof(BackToMainland), CRandom.Range(goBackTime));

			Fisher1.Instance.boatAllowed = false;
			Fisher1.Instance.toIsland = false;
			Fisher1.Instance.d = 110;
			boatSpeed = 0;
			// Snapped exactly to islandX, which is the value LoadCheck's exact comparison looks
			// for.
			transform.position = new Vector2(islandX, transform.position.y);
		}

		if (transform.position.x > mainlandX)
		{
			if (Fisher1.Instance.d == 151)
			{
				Fisher1.Instance.NoMidsail();
			}

			Fisher1.Instance.boatAllowed = false;
			Fisher1.Instance.toMainland = false;
			Fisher1.Instance.d = 100;
			boatSpeed = 0;
			transform.position = new Vector2(mainlandX - 0.1f, transform.position.y);
		}

		rigidbody2d.velocity = new Vector2(boatSpeed, 0);

		Extensions.FlipCheck(Flip, ref facingRight, boatSpeed);
	}

	void BackToMainland()
	{
		if (Fisher1.Instance != null)
		{
			Fisher1.Instance.GoToMainLand();
		}
	}
}
