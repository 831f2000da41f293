using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Applies global layer ignores in Awake; each number is a layer index from 0 to 31.
/// </summary>
public class IgnoreLayerCollision : MonoBehaviour
{
	public List<Collider2D> florpColliders = new List<Collider2D>();
	private GameObject[] florps;

	public int minionOrder = 25;
	public const int waterLayer = 4;
	public const int collideAll = 15;

	void Awake() {
		//Ignore Friend Collison while on certain layers
		IgnoreFlorps();

		Physics2D.IgnoreLayerCollision(12, 25); // friend ignore bubble
		Physics2D.IgnoreLayerCollision(12, 8); // player
		
		Physics2D.IgnoreLayerCollision(21, 25);
		Physics2D.IgnoreLayerCollision(21, 8);
		
		Physics2D.IgnoreLayerCollision(12, 21); // friend ignores enemies

		Physics2D.IgnoreLayerCollision(18, 14); // ignore enemy's hit box and siblings
		Physics2D.IgnoreLayerCollision(18, 16); // ignore enemy's hit box and siblings world
		Physics2D.IgnoreLayerCollision(18, 18); // ignore enemy's hit box and other enemy's hit boxs

		Physics2D.IgnoreLayerCollision(8, 16); // player collision ignores world collision

		Physics2D.IgnoreLayerCollision(16, 14); // world collision ignore siblings collision 

		Physics2D.IgnoreLayerCollision(22, 22); // self buffer ignore self buffer
		Physics2D.IgnoreLayerCollision(22, 21); // self buffer ignore friendsigant
		Physics2D.IgnoreLayerCollision(22, 8); // self buffer ignore player
		Physics2D.IgnoreLayerCollision(22, 14); // self buffer ignore siblings
		Physics2D.IgnoreLayerCollision(22, 16); // self buffer ignore world collision

		Physics2D.IgnoreLayerCollision(23, 23); // detection ignores detection

		Physics2D.IgnoreLayerCollision(24, 8); // cellphone ignore player
		Physics2D.IgnoreLayerCollision(24, 31); // cellphone ignore player buffer
		Physics2D.IgnoreLayerCollision(24, 24); // cellphone ignore other cellphones

		Physics2D.IgnoreLayerCollision(29, 29); // rangerSkip ignore itself

		// i runs from 0 to 30, so layer 31 is left out by the loop bound itself.
		for (int i = 0; i < 31; i++) {
			if (i == 8) continue; // player
            if (i == 31) continue; // buffer
            if(i == 30 || i == 0 || i == 4 || i == collideAll) continue; //ignored by sticker setup
            Physics2D.IgnoreLayerCollision(30, i);
        }

		for (int i = 0; i < 31; i++) { // Ignore cellphone joke collisions
			if (i == 31) continue; // buffer
			if(i == 4 || i == collideAll) continue; //ignored by cellphone setup
			
			Physics2D.IgnoreLayerCollision(28, i);
        }

        for (int i = 0; i < 31; i++) { // Ignore buffer on other things
			if (i == 31) continue; // buffer
            if (i == 8) continue; // player buffer
			if (i == 4 || i == collideAll) continue; //ignored by frisbee setup
			
			Physics2D.IgnoreLayerCollision(20, i);
        }

        for (int i = 0; i < 31; i++) { // Ignore cage detection on other things
            if (i == 8) continue; // player buffer
			if (i == 4 || i == collideAll) continue; //ignored by cage detection setup
			
			// Includes 19 with itself, so cage detection colliders also ignore each other.
			Physics2D.IgnoreLayerCollision(19, i);
        }
	}

	void IgnoreFlorps() {
		// Finds active tagged objects only; inactive ones keep colliding.
		florps = GameObject.FindGameObjectsWithTag("Florps");

		foreach (var item in florps) {
			if (item != null && item.GetComponent<Collider2D>() != null) {
				var cols = item.GetComponents<Collider2D>();
				foreach (var col in cols) {
					// Inspector entries stay in the list and are combined with the found
					// colliders.
					florpColliders.Add(col);
				}
			}
		}

		// Every pair, including each collider with itself, so florps never collide with one
		// another.
		foreach (var c1 in florpColliders) {
			if(c1 == null || c1.isTrigger ) continue;
			foreach (var c2 in florpColliders) {
				if(c2 == null || c2.isTrigger ) continue;
				Physics2D.IgnoreCollision(c1, c2, true);
			}
		}
	}
}
