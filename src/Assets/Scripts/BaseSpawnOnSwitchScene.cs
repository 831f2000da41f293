using UnityEngine;

// Token: 0x02000228 RID: 552
public class BaseSpawnOnSwitchScene : MonoBehaviour
{
	// Token: 0x06000DD1 RID: 3537 RVA: 0x00065534 File Offset: 0x00063734
	private void Awake()
	{
		// The player is looked up once by tag. If nothing is tagged Player, the trigger below
		// never matches.
		this.Player = GameObject.FindGameObjectWithTag("Player");
	}

	// Token: 0x06000DD2 RID: 3538 RVA: 0x00065548 File Offset: 0x00063748
	private void OnTriggerEnter2D(Collider2D other)
	{
		// Only the collider on the Player object itself counts. A collider on a child of the
		// player does not match.
		if (other.gameObject == this.Player)
		{
			// Inactive objects are skipped and keep their position. Positions are local to each
			// object's parent, and converting the Vector2 sets z to 0.
			if (this.SpawnObject1 != null && this.SpawnObject1.activeInHierarchy)
			{
				this.SpawnObject1.transform.localPosition = this.SpawnObject1Location;
			}
			if (this.SpawnObject2 != null && this.SpawnObject2.activeInHierarchy)
			{
				this.SpawnObject2.transform.localPosition = this.SpawnObject2Location;
			}
			if (this.SpawnObject3 != null && this.SpawnObject3.activeInHierarchy)
			{
				this.SpawnObject3.transform.localPosition = this.SpawnObject3Location;
			}
			if (this.SpawnObject4 != null && this.SpawnObject4.activeInHierarchy)
			{
				this.SpawnObject4.transform.localPosition = this.SpawnObject4Location;
			}
			if (this.SpawnObject5 != null && this.SpawnObject5.activeInHierarchy)
			{
				this.SpawnObject5.transform.localPosition = this.SpawnObject5Location;
			}
			if (this.SpawnObject6 != null && this.SpawnObject6.activeInHierarchy)
			{
				this.SpawnObject6.transform.localPosition = this.SpawnObject6Location;
			}
		}
	}

	// Token: 0x040011BD RID: 4541
	private GameObject Player;

	// Token: 0x040011BE RID: 4542
	public GameObject SpawnObject1;

	// Token: 0x040011BF RID: 4543
	public GameObject SpawnObject2;

	// Token: 0x040011C0 RID: 4544
	public GameObject SpawnObject3;

	// Token: 0x040011C1 RID: 4545
	public GameObject SpawnObject4;

	// Token: 0x040011C2 RID: 4546
	public GameObject SpawnObject5;

	// Token: 0x040011C3 RID: 4547
	public GameObject SpawnObject6;

	// Token: 0x040011C4 RID: 4548
	public Vector2 SpawnObject1Location;

	// Token: 0x040011C5 RID: 4549
	public Vector2 SpawnObject2Location;

	// Token: 0x040011C6 RID: 4550
	public Vector2 SpawnObject3Location;

	// Token: 0x040011C7 RID: 4551
	public Vector2 SpawnObject4Location;

	// Token: 0x040011C8 RID: 4552
	public Vector2 SpawnObject5Location;

	// Token: 0x040011C9 RID: 4553
	public Vector2 SpawnObject6Location;
}
