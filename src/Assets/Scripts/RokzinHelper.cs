/*
 * Runs when the Rokzin chief enters this trigger while RokzinChief.Instance.d is 49. It activates
 * the rokzins, destroys chamberFlorps and deactivates the minecart. It also detaches the chief
 * from its parent, moves it to a fixed spot on the Mobs sorting layer and hands it back to
 * physics.
 */
using UnityEngine;

public class RokzinHelper : MonoBehaviour
{
	private void Awake()
	{
		chiefController = rokzinChief.GetComponent<Rockzin>();
		chiefRigidbody = rokzinChief.GetComponent<Rigidbody2D>();
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (RokzinChief.Instance.d == 49 && other.gameObject == rokzinChief)
		{
			rokzins.SetActiveSafe(true);
			Destroy(chamberFlorps);
			chiefController.spriteRenderer.sortingLayerName = "Mobs";
			chiefController.spriteRenderer.sortingOrder = 50;
			rokzinChief.transform.parent = null;
			rokzinChief.transform.position = new Vector2(1425.05f, 422.7476f);
			rokzinChief.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
			chiefRigidbody.isKinematic = false;
			// Raising d to 50 stops this from running again.
			RokzinChief.Instance.d = 50;
			minecart.SetActiveSafe(false);
		}
	}


	public GameObject[] rokzins;
	public GameObject minecart, rokzinChief, chamberFlorps;

	private Rockzin chiefController;
	private Rigidbody2D chiefRigidbody;
}
