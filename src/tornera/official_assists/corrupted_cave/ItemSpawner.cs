/*
 * Randomly picks which pickups appear in this cave. Start schedules the spawner's destruction
 * after five seconds and hides all 29 item objects. It then picks one of two fixed layouts for
 * each of peppers, garlic and onions. On the first Update, it picks three slots from 1 to 7 for
 * cave flowers and for healing apples. Each group runs only while its counter is 0 and sets the
 * counter when it does, so each group is chosen at most once. A nonzero counter from the inspector
 * skips that group and leaves all its items hidden.
 */
using System;
using UnityEngine;

public class ItemSpawner : MonoBehaviour
{
	private void Start()
	{
		// Invoke finds Disable by name; the spawner removes itself after its one-time work.
		base.Invoke("Disable", 5f);
		// Hiding everything first means only the chosen layout shows, and Update later sees every
		// item inactive.
		this.RedPepper1.SetActive(false);
		this.RedPepper2.SetActive(false);
		this.RedPepper3.SetActive(false);
		this.RedPepper4.SetActive(false);
		this.RedPepper5.SetActive(false);
		this.Garlic1.SetActive(false);
		this.Garlic2.SetActive(false);
		this.Garlic3.SetActive(false);
		this.Garlic4.SetActive(false);
		this.Onion1.SetActive(false);
		this.Onion2.SetActive(false);
		this.Onion3.SetActive(false);
		this.Onion4.SetActive(false);
		this.Onion5.SetActive(false);
		this.Onion6.SetActive(false);
		this.CaveFlower1.SetActive(false);
		this.CaveFlower2.SetActive(false);
		this.CaveFlower3.SetActive(false);
		this.CaveFlower4.SetActive(false);
		this.CaveFlower5.SetActive(false);
		this.CaveFlower6.SetActive(false);
		this.CaveFlower7.SetActive(false);
		this.HealingApple1.SetActive(false);
		this.HealingApple2.SetActive(false);
		this.HealingApple3.SetActive(false);
		this.HealingApple4.SetActive(false);
		this.HealingApple5.SetActive(false);
		this.HealingApple6.SetActive(false);
		this.HealingApple7.SetActive(false);
		if (this.RedPeppers == 0)
		{
			// The code handles rolls 1 and 2 only; any other result shows no peppers but still
			// marks the group as done.
			this.RedPeppers = CRandom.Range(1, 3);
			if (this.RedPeppers == 1)
			{
				// Layout 1 shows peppers 1, 4 and 5; layout 2 shows 2, 3 and 5, so pepper 5
				// appears in both.
				this.RedPepper1.SetActive(true);
				this.RedPepper5.SetActive(true);
				this.RedPepper4.SetActive(true);
			}
			else if (this.RedPeppers == 2)
			{
				this.RedPepper2.SetActive(true);
				this.RedPepper5.SetActive(true);
				this.RedPepper3.SetActive(true);
			}
		}
		if (this.Garlics == 0)
		{
			this.Garlics = CRandom.Range(1, 3);
			if (this.Garlics == 1)
			{
				// Layout 1 shows garlic 1 and 3; layout 2 shows garlic 2 and 4.
				this.Garlic1.SetActive(true);
				this.Garlic3.SetActive(true);
			}
			else if (this.Garlics == 2)
			{
				this.Garlic2.SetActive(true);
				this.Garlic4.SetActive(true);
			}
		}
		if (this.Onions == 0)
		{
			this.Onions = CRandom.Range(1, 3);
			if (this.Onions == 1)
			{
				// Layout 1 shows onions 1, 2, 4 and 5; layout 2 shows onions 2, 3, 4 and 6. This
				// return only ends Start, since nothing follows.
				this.Onion1.SetActive(true);
				this.Onion2.SetActive(true);
				this.Onion4.SetActive(true);
				this.Onion5.SetActive(true);
				return;
			}
			if (this.Onions == 2)
			{
				this.Onion2.SetActive(true);
				this.Onion3.SetActive(true);
				this.Onion4.SetActive(true);
				this.Onion6.SetActive(true);
			}
		}
	}

	private void Update()
	{
		if (this.CaveFlowers == 0)
		{
			// Set before rolling so the block runs only on the first frame.
			this.CaveFlowers = 1;
			int flowerRoll1 = CRandom.Range(1, 8);
			int flowerRoll2 = CRandom.Range(1, 8);
			int flowerRoll3 = CRandom.Range(1, 8);
			// Redraws until the three rolls differ. Example: rolls 3, 3, 5 redraw roll 2 until it
			// is not 3; then roll 3 is redrawn only if it matches either earlier roll.
			while (flowerRoll2 == flowerRoll1)
			{
				flowerRoll2 = CRandom.Range(1, 8);
			}
			while (flowerRoll3 == flowerRoll1 || flowerRoll3 == flowerRoll2)
			{
				flowerRoll3 = CRandom.Range(1, 8);
			}
			// Slots are checked from 1 up to 7. A matching slot shows its flower unless it is
			// already active, in which case the matching rolls are redrawn.
			if (flowerRoll1 == 1 || flowerRoll2 == 1 || flowerRoll3 == 1)
			{
				// activeInHierarchy is also false when a parent is inactive; then SetActive(true)
				// runs but the flower stays hidden.
				if (this.CaveFlower1.activeInHierarchy)
				{
					if (flowerRoll1 == 1)
					{
						// A redrawn value matters only if it names a higher slot still to be
						// checked. Example: roll 1 is 2, flower 2 is already active, and the
						// redraw gives 5, so flower 5 shows later; a redraw of 1 shows nothing.
						// Redraws are not kept distinct, so fewer than three flowers can appear.
						flowerRoll1 = CRandom.Range(1, 8);
					}
					if (flowerRoll2 == 1)
					{
						flowerRoll2 = CRandom.Range(1, 8);
					}
					if (flowerRoll3 == 1)
					{
						flowerRoll3 = CRandom.Range(1, 8);
					}
				}
				else
				{
					this.CaveFlower1.SetActive(true);
				}
			}
			if (flowerRoll1 == 2 || flowerRoll2 == 2 || flowerRoll3 == 2)
			{
				if (this.CaveFlower2.activeInHierarchy)
				{
					if (flowerRoll1 == 2)
					{
						flowerRoll1 = CRandom.Range(1, 8);
					}
					if (flowerRoll2 == 2)
					{
						flowerRoll2 = CRandom.Range(1, 8);
					}
					if (flowerRoll3 == 2)
					{
						flowerRoll3 = CRandom.Range(1, 8);
					}
				}
				else
				{
					this.CaveFlower2.SetActive(true);
				}
			}
			if (flowerRoll1 == 3 || flowerRoll2 == 3 || flowerRoll3 == 3)
			{
				if (this.CaveFlower3.activeInHierarchy)
				{
					if (flowerRoll1 == 3)
					{
						flowerRoll1 = CRandom.Range(1, 8);
					}
					if (flowerRoll2 == 3)
					{
						flowerRoll2 = CRandom.Range(1, 8);
					}
					if (flowerRoll3 == 3)
					{
						flowerRoll3 = CRandom.Range(1, 8);
					}
				}
				else
				{
					this.CaveFlower3.SetActive(true);
				}
			}
			if (flowerRoll1 == 4 || flowerRoll2 == 4 || flowerRoll3 == 4)
			{
				if (this.CaveFlower4.activeInHierarchy)
				{
					if (flowerRoll1 == 4)
					{
						flowerRoll1 = CRandom.Range(1, 8);
					}
					if (flowerRoll2 == 4)
					{
						flowerRoll2 = CRandom.Range(1, 8);
					}
					if (flowerRoll3 == 4)
					{
						flowerRoll3 = CRandom.Range(1, 8);
					}
				}
				else
				{
					this.CaveFlower4.SetActive(true);
				}
			}
			if (flowerRoll1 == 5 || flowerRoll2 == 5 || flowerRoll3 == 5)
			{
				if (this.CaveFlower5.activeInHierarchy)
				{
					if (flowerRoll1 == 5)
					{
						flowerRoll1 = CRandom.Range(1, 8);
					}
					if (flowerRoll2 == 5)
					{
						flowerRoll2 = CRandom.Range(1, 8);
					}
					if (flowerRoll3 == 5)
					{
						flowerRoll3 = CRandom.Range(1, 8);
					}
				}
				else
				{
					this.CaveFlower5.SetActive(true);
				}
			}
			if (flowerRoll1 == 6 || flowerRoll2 == 6 || flowerRoll3 == 6)
			{
				if (this.CaveFlower6.activeInHierarchy)
				{
					if (flowerRoll1 == 6)
					{
						flowerRoll1 = CRandom.Range(1, 8);
					}
					if (flowerRoll2 == 6)
					{
						flowerRoll2 = CRandom.Range(1, 8);
					}
					if (flowerRoll3 == 6)
					{
						flowerRoll3 = CRandom.Range(1, 8);
					}
				}
				else
				{
					this.CaveFlower6.SetActive(true);
				}
			}
			// Slot 7 is checked last, so redraws made here have no further effect.
			if (flowerRoll1 == 7 || flowerRoll2 == 7 || flowerRoll3 == 7)
			{
				if (this.CaveFlower7.activeInHierarchy)
				{
					if (flowerRoll1 == 7)
					{
						flowerRoll1 = CRandom.Range(1, 8);
					}
					if (flowerRoll2 == 7)
					{
						flowerRoll2 = CRandom.Range(1, 8);
					}
					if (flowerRoll3 == 7)
					{
						flowerRoll3 = CRandom.Range(1, 8);
					}
				}
				else
				{
					this.CaveFlower7.SetActive(true);
				}
			}
		}
		// Apples use the same scheme as the flowers, with their own counter and rolls.
		if (this.HealingApples == 0)
		{
			// Marks the apples as done before rolling, so later frames skip the block.
			this.HealingApples = 1;
			int appleRoll1 = CRandom.Range(1, 8);
			int appleRoll2 = CRandom.Range(1, 8);
			int appleRoll3 = CRandom.Range(1, 8);
			while (appleRoll2 == appleRoll1)
			{
				appleRoll2 = CRandom.Range(1, 8);
			}
			while (appleRoll3 == appleRoll1 || appleRoll3 == appleRoll2)
			{
				appleRoll3 = CRandom.Range(1, 8);
			}
			// As with the flowers, an apple that is already active causes its rolls to be redrawn,
			// and only redraws naming higher slots can still show an apple.
			if (appleRoll1 == 1 || appleRoll2 == 1 || appleRoll3 == 1)
			{
				if (this.HealingApple1.activeInHierarchy)
				{
					if (appleRoll1 == 1)
					{
						appleRoll1 = CRandom.Range(1, 8);
					}
					if (appleRoll2 == 1)
					{
						appleRoll2 = CRandom.Range(1, 8);
					}
					if (appleRoll3 == 1)
					{
						appleRoll3 = CRandom.Range(1, 8);
					}
				}
				else
				{
					this.HealingApple1.SetActive(true);
				}
			}
			if (appleRoll1 == 2 || appleRoll2 == 2 || appleRoll3 == 2)
			{
				if (this.HealingApple2.activeInHierarchy)
				{
					if (appleRoll1 == 2)
					{
						appleRoll1 = CRandom.Range(1, 8);
					}
					if (appleRoll2 == 2)
					{
						appleRoll2 = CRandom.Range(1, 8);
					}
					if (appleRoll3 == 2)
					{
						appleRoll3 = CRandom.Range(1, 8);
					}
				}
				else
				{
					this.HealingApple2.SetActive(true);
				}
			}
			if (appleRoll1 == 3 || appleRoll2 == 3 || appleRoll3 == 3)
			{
				if (this.HealingApple3.activeInHierarchy)
				{
					if (appleRoll1 == 3)
					{
						appleRoll1 = CRandom.Range(1, 8);
					}
					if (appleRoll2 == 3)
					{
						appleRoll2 = CRandom.Range(1, 8);
					}
					if (appleRoll3 == 3)
					{
						appleRoll3 = CRandom.Range(1, 8);
					}
				}
				else
				{
					this.HealingApple3.SetActive(true);
				}
			}
			if (appleRoll1 == 4 || appleRoll2 == 4 || appleRoll3 == 4)
			{
				if (this.HealingApple4.activeInHierarchy)
				{
					if (appleRoll1 == 4)
					{
						appleRoll1 = CRandom.Range(1, 8);
					}
					if (appleRoll2 == 4)
					{
						appleRoll2 = CRandom.Range(1, 8);
					}
					if (appleRoll3 == 4)
					{
						appleRoll3 = CRandom.Range(1, 8);
					}
				}
				else
				{
					this.HealingApple4.SetActive(true);
				}
			}
			if (appleRoll1 == 5 || appleRoll2 == 5 || appleRoll3 == 5)
			{
				if (this.HealingApple5.activeInHierarchy)
				{
					if (appleRoll1 == 5)
					{
						appleRoll1 = CRandom.Range(1, 8);
					}
					if (appleRoll2 == 5)
					{
						appleRoll2 = CRandom.Range(1, 8);
					}
					if (appleRoll3 == 5)
					{
						appleRoll3 = CRandom.Range(1, 8);
					}
				}
				else
				{
					this.HealingApple5.SetActive(true);
				}
			}
			if (appleRoll1 == 6 || appleRoll2 == 6 || appleRoll3 == 6)
			{
				if (this.HealingApple6.activeInHierarchy)
				{
					if (appleRoll1 == 6)
					{
						appleRoll1 = CRandom.Range(1, 8);
					}
					if (appleRoll2 == 6)
					{
						appleRoll2 = CRandom.Range(1, 8);
					}
					if (appleRoll3 == 6)
					{
						appleRoll3 = CRandom.Range(1, 8);
					}
				}
				else
				{
					this.HealingApple6.SetActive(true);
				}
			}
			if (appleRoll1 == 7 || appleRoll2 == 7 || appleRoll3 == 7)
			{
				if (this.HealingApple7.activeInHierarchy)
				{
					if (appleRoll1 == 7)
					{
						appleRoll1 = CRandom.Range(1, 8);
					}
					if (appleRoll2 == 7)
					{
						appleRoll2 = CRandom.Range(1, 8);
					}
					if (appleRoll3 == 7)
					{
						appleRoll3 = CRandom.Range(1, 8);
						// This return ends Update, which has no further work anyway.
						return;
					}
				}
				else
				{
					this.HealingApple7.SetActive(true);
				}
			}
		}
	}

	private void Disable()
	{
		// Destroy takes effect at the end of the frame, and disabling stops Update in the
		// meantime.
		UnityEngine.Object.Destroy(base.gameObject);
		base.enabled = false;
	}

	public GameObject RedPepper1;

	public GameObject RedPepper2;

	public GameObject RedPepper3;

	public GameObject RedPepper4;

	public GameObject RedPepper5;

	public GameObject Garlic1;

	public GameObject Garlic2;

	public GameObject Garlic3;

	public GameObject Garlic4;

	public GameObject Onion1;

	public GameObject Onion2;

	public GameObject Onion3;

	public GameObject Onion4;

	public GameObject Onion5;

	public GameObject Onion6;

	public GameObject CaveFlower1;

	public GameObject CaveFlower2;

	public GameObject CaveFlower3;

	public GameObject CaveFlower4;

	public GameObject CaveFlower5;

	public GameObject CaveFlower6;

	public GameObject CaveFlower7;

	public GameObject HealingApple1;

	public GameObject HealingApple2;

	public GameObject HealingApple3;

	public GameObject HealingApple4;

	public GameObject HealingApple5;

	public GameObject HealingApple6;

	public GameObject HealingApple7;

	/// <summary>
	/// Zero means the group has not been chosen yet. Peppers, garlic and onions store the layout
	/// roll, while flowers and apples store 1.
	/// </summary>
	public int RedPeppers;

	public int Garlics;

	public int Onions;

	public int CaveFlowers;

	public int HealingApples;
}
