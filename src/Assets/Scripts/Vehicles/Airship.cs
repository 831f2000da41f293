/*
 * Flies the airship along three waypoint routes and handles the scene switches, landings and
 * player pickups along them. A Fly coroutine walks one route: it sets moveAirship so FixedUpdate
 * lerps toward currentPoint, then advances with NextPoint and starts a new Fly for the next leg
 * until the route ends. At chosen indices it snaps to the point and schedules a scene switch,
 * which happens only with the player aboard; otherwise GoPickupPlayer restarts the building-site
 * route. The landing methods stop the engine, move the body to the Room sorting layer and disable
 * the colliders.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Airship : Vehicle
{
	public static Airship instance;

	public bool facingRight = true;

	public Vector2 currentPoint = new Vector2(0f, 0f);

	public float speed = 150f;

	public GameObject airshipColliders;

	public GameObject engineSmoke;

	public Checkpoint airshipCheckpoint;

	public EnemyAirshipHandler pirateAirship;

	public SpriteRenderer bodyRenderer;

	public AudioSource buttonAudio;

	public AudioSource engineAudio;

	public AudioClip skyMusic;

	public AudioClip pirateBossMusic;

	public SceneData sky1Data;

	public SceneData sky2Data;

	public SceneData hillsData;

	public SceneData buildingSiteData;

	public List<GameObject> birds = new List<GameObject>(3);

	public List<Vector2> toPiratePoints = new List<Vector2>();

	public List<Vector2> toBuildingSitePoints = new List<Vector2>();

	public List<Vector2> toHillsPoints = new List<Vector2>();

	private bool moveAirship;

	private float percent;

	private Vector2 startPos;

	private Vector2 diff;

	/// <summary>
	/// Gives the route that holds currentPoint: 1 pirate, 2 building site, 3 hills, 0 none. The
	/// lists are checked in that order, so a point shared by two routes reports the first of them.
	/// </summary>
	public int currentFlight
	{
		get
		{
			if (toPiratePoints.Contains(currentPoint))
			{
				return 1;
			}
			if (toBuildingSitePoints.Contains(currentPoint))
			{
				return 2;
			}
			if (toHillsPoints.Contains(currentPoint))
			{
				return 3;
			}
			return 0;
		}
	}

	private void Awake()
	{
		instance = this;
		// One second after Awake, resumes whichever route contains currentPoint, if any.
		Invoke("MoveCheck", 1f);
		InvokeRepeating("Checkpoint", 1f, 1f);
	}

	private void Checkpoint()
	{
		airshipCheckpoint.collidersAreBounds = !base.gameObject.activeSelf;
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		// primativeVelocity comes from base.FixedUpdate, so it measures the move made by the lerp
		// in the previous step.
		if (primativeVelocity.x < 0f && facingRight)
		{
			facingRight = base.gameObject.Flip(facingRight);
		}
		else if (primativeVelocity.x > 0f && !facingRight)
		{
			facingRight = base.gameObject.Flip(facingRight);
		}
		if (moveAirship)
		{
			// Vector2.Lerp clamps percent to 1, so once percent passes 1 the airship rests on
			// currentPoint.
			base.transform.position = Vector2.Lerp(startPos, currentPoint, percent);
			// The step grows with speed and shrinks with |diff.x + diff.y|: speed 150 and a diff
			// of (10, 5) add 150 / 15 * 0.001 = 0.01, about 100 fixed steps per leg.
			percent += speed / Mathf.Abs(diff.x + diff.y) * 0.005f * 0.2f;
		}
	}

	private void MoveCheck()
	{
		foreach (Vector2 point in toPiratePoints)
		{
			if (point == currentPoint)
			{
				StartCoroutine(Fly(toPiratePoints));
				return;
			}
		}
		foreach (Vector2 point2 in toBuildingSitePoints)
		{
			if (point2 == currentPoint)
			{
				StartCoroutine(Fly(toBuildingSitePoints));
				return;
			}
		}
		foreach (Vector2 point3 in toHillsPoints)
		{
			if (point3 == currentPoint)
			{
				StartCoroutine(Fly(toHillsPoints));
				break;
			}
		}
	}

	private IEnumerator Fly(List<Vector2> points)
	{
		// A zero currentPoint means no leg is under way, so the route starts at its first point.
		if (currentPoint == new Vector2(0f, 0f))
		{
			currentPoint = points[0];
		}
		percent = 0f;
		startPos = base.transform.position;
		diff = ExtraFunctions.Difference(startPos, currentPoint);
		// Keeps moving until Overlap with radius 2 holds; the final point of a route also needs
		// radius 0.025, so the airship settles exactly there.
		while (!ExtraFunctions.Overlap((Vector2)base.transform.position, currentPoint, 2f) || (currentPoint == points.Last() && !ExtraFunctions.Overlap((Vector2)base.transform.position, currentPoint, 0.025f)))
		{
			moveAirship = true;
			yield return null;
		}
		moveAirship = false;
		NextPoint(points);
		// Index 3 of the pirate route, 2 of the building-site route, and 3 and 6 of the hills
		// route each snap the airship onto that point, advance one point and switch scene 0.1
		// seconds later.
		if (currentFlight == 1 && currentPoint == toPiratePoints[3])
		{
			base.transform.position = toPiratePoints[3];
			NextPoint(toPiratePoints);
			Invoke("ToSky1", 0.1f);
			if (AirshipPirate.instance == null)
			{
				Invoke("FlyToHills", 0.3f);
			}
		}
		if (currentFlight == 2 && currentPoint == toBuildingSitePoints[2])
		{
			base.transform.position = toBuildingSitePoints[2];
			NextPoint(toBuildingSitePoints);
			Invoke("ToBuildingSite", 0.1f);
		}
		if (currentFlight == 3 && currentPoint == toHillsPoints[3])
		{
			base.transform.position = toHillsPoints[3];
			NextPoint(toHillsPoints);
			Invoke("ToSky2", 0.1f);
		}
		if (currentFlight == 3 && currentPoint == toHillsPoints[6])
		{
			base.transform.position = toHillsPoints[6];
			NextPoint(toHillsPoints);
			Invoke("ToHills", 0.1f);
		}
		if (playerInVehicle && currentFlight == 1 && currentPoint == toPiratePoints[4] && AirshipPirate.instance != null && pirateAirship != null && !pirateAirship.IsInvoking("EnterSky1"))
		{
			pirateAirship.Invoke("EnterSky1", 5f);
		}
		// Unless the airship is already at the new target, a fresh Fly walks the next leg and this
		// one ends.
		if (!ExtraFunctions.Overlap((Vector2)base.transform.position, currentPoint, 2f))
		{
			StartCoroutine(Fly(points));
			yield break;
		}
		// Otherwise the route is over, and being near a route's last point schedules the matching
		// landing one second later.
		if (ExtraFunctions.Overlap((Vector2)base.transform.position, toBuildingSitePoints.Last(), 1f))
		{
			Invoke("LandBuildingSite", 1f);
		}
		if (ExtraFunctions.Overlap((Vector2)base.transform.position, toHillsPoints.Last(), 1f))
		{
			Invoke("LandHills", 1f);
		}
	}

	private void NextPoint(List<Vector2> points)
	{
		for (int i = 0; i < points.Count; i++)
		{
			if (points[i] == currentPoint)
			{
				if (i + 1 < points.Count)
				{
					currentPoint = points[i + 1];
				}
				else
				{
					// Past the last point the target becomes the current position, so the next
					// overlap test passes at once and the route ends.
					currentPoint = base.transform.position;
				}
				return;
			}
		}
		// A target that is not on the list restarts the route from its first point.
		currentPoint = points[0];
	}

	private void ToSky1()
	{
		if (playerInVehicle)
		{
			SwitchWork.SwitchScene(sky1Data, true, true);
		}
		else
		{
			GoPickupPlayer();
		}
	}

	private void ToSky2()
	{
		if (playerInVehicle)
		{
			StartCoroutine(Birds());
			SwitchWork.SwitchScene(sky2Data, true, true);
			// Sky 2 is flown at speed 70; ToHills and GoPickupPlayer set it back to 150.
			speed = 70f;
		}
		else
		{
			GoPickupPlayer();
		}
	}

	private IEnumerator Birds()
	{
		yield return new WaitForSeconds(CRandom.Range(2f, 3f));
		birds[0].SetActive(value: true);
		yield return new WaitForSeconds(CRandom.Range(4f, 6f));
		birds[1].SetActive(value: true);
		yield return new WaitForSeconds(CRandom.Range(7f, 8f));
		birds[2].SetActive(value: true);
	}

	private void ToHills()
	{
		if (playerInVehicle)
		{
			SwitchWork.SwitchScene(hillsData, true, true);
			speed = 150f;
			MiniSkyBirdHealth[] array = Object.FindObjectsOfType<MiniSkyBirdHealth>();
			foreach (MiniSkyBirdHealth miniSkyBirdHealth in array)
			{
				if (miniSkyBirdHealth != null)
				{
					Object.Destroy(miniSkyBirdHealth.gameObject);
				}
			}
		}
		else
		{
			GoPickupPlayer();
		}
	}

	private void ToBuildingSite()
	{
		if (playerInVehicle)
		{
			SwitchWork.SwitchScene(buildingSiteData, true, true);
		}
	}

	private void GoPickupPlayer()
	{
		speed = 150f;
		// Stops the running Fly first so it no longer drives the airship, then jumps to the pirate
		// route's end and flies the building-site route from its start.
		StopAllCoroutines();
		base.transform.position = toPiratePoints.Last();
		currentPoint = toBuildingSitePoints[0];
		StartCoroutine(Fly(toBuildingSitePoints));
		Mclean.instance.d = -100;
	}

	public IEnumerator LeaveSky()
	{
		yield return new WaitForSeconds(1.4f);
		pirateAirship.OnPlayerAirshipLeaveSky();
		yield return new WaitForSeconds(0.6f);
		// Clearing currentPoint makes Fly begin the building-site route at its first point.
		currentPoint = new Vector2(0f, 0f);
		GoBuildingSite();
	}

	public void GoBuildingSite()
	{
		StopAllCoroutines();
		StartCoroutine(Fly(toBuildingSitePoints));
	}

	private void LandBuildingSite()
	{
		StartCoroutine(Engine(on: false));
		bodyRenderer.sortingLayerName = "Room";
		bodyRenderer.sortingOrder = 5;
		airshipColliders.SetActive(value: false);
		StopCoroutine("Fly");
		currentPoint = new Vector2(0f, 0f);
		if (!playerInVehicle)
		{
			Mclean.instance.d = -100;
		}
		else
		{
			Mclean.instance.d = 51;
		}
	}

	private void LandHills()
	{
		airshipCheckpoint.saveGameToDisk = true;
		StartCoroutine(Engine(on: false));
		bodyRenderer.sortingLayerName = "Room";
		bodyRenderer.sortingOrder = 5;
		airshipColliders.SetActive(value: false);
		StopCoroutine("Fly");
		currentPoint = new Vector2(0f, 0f);
		Mclean.instance.StartHillsTalk();
		GameData.instance.Save();
		StaticDisplay.ShowAutoSaveBar(true);
	}

	public void FlyToHills()
	{
		Mclean.instance?.OnFlightResumedAfterFight();
		StopAllCoroutines();
		StartCoroutine(Fly(toHillsPoints));
	}

	public void LeaveBuildingSite()
	{
		StartCoroutine(Engine(on: true));
		bodyRenderer.sortingLayerName = "ForgroundLighting";
		bodyRenderer.sortingOrder = 5;
		airshipColliders.SetActive(value: true);
		// Places the player relative to the airship before takeoff two seconds later.
		GameInfo.player.transform.position = (Vector2)transform.position + new Vector2(0.14f, 2.72f);
		Invoke("TakeOffBuildingSite", 2f);
	}

	private void TakeOffBuildingSite()
	{
		StopAllCoroutines();
		StartCoroutine(Fly(toPiratePoints));
	}

	public void BossMusic(bool bossMusic)
	{
		if (bossMusic)
		{
			AudioHandler.instance.ChangeAudio(pirateBossMusic);
		}
		else
		{
			AudioHandler.instance.ChangeAudio(skyMusic);
		}
	}

	private IEnumerator Engine(bool on)
	{
		buttonAudio.Play();
		if (on)
		{
			yield return new WaitForSeconds(0.5f);
		}
		ParticleSystem component = engineSmoke.GetComponent<ParticleSystem>();
		// Turning off stops new smoke at once but keeps the object active for 5 seconds so
		// particles already emitted can finish before it is hidden.
		if (!on)
		{
			engineAudio.Stop();
			component.emissionRate = 0f;
			yield return new WaitForSeconds(5f);
			engineSmoke.SetActive(value: false);
			yield break;
		}
		engineAudio.Play();
		component.emissionRate = 10f;
		engineSmoke.SetActive(value: true);
	}
}
