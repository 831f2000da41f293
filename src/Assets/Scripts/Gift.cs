/*
 * Lets the player open this gift by pressing Interact while alive and standing inside its trigger.
 * Opening plays the attached sound and waits for it to end, then sets the gotPresent flag. It then
 * spawns five majorCashBag copies 0.02 seconds apart, unregisters the gift and destroys it. The
 * opening flag stays set until destruction, so further presses during the sequence are ignored.
 */
using System.Collections.Generic;
using MEC;
using UnityEngine;

public class Gift : MonoBehaviour
{
	private bool IsInteractable => atPlayer && !opening && GameInfo.playerAlive;

	private void Awake()
	{
		audioSource = GetComponent<AudioSource>();
		InputManager.Player.Actions.Interact.performed += OnInteractInputDown;
	}

	protected void OnDestroy()
	{
		// Unsubscribing here stops the shared input action from calling into a destroyed gift.
		InputManager.Player.Actions.Interact.performed -= OnInteractInputDown;
	}

	protected void OnInteractInputDown(UnityEngine.InputSystem.InputAction.CallbackContext obj)
	{
		if (IsInteractable)
		{
			Open();
		}
	}

	private void Open()
	{
		Timing.RunCoroutine(OpenWork());
	}

	private IEnumerator<float> OpenWork()
	{
		opening = true;
		
		audioSource.Play();
		
		while (audioSource.isPlaying)
		{
			yield return float.NegativeInfinity;
		}
		
		StatsAndAchievements.getInstance.gotPresent = true;

		for (int i = 0; i < 5; i++)
		{
			Extras.InstantiateObject(majorCashBag, transform.position, Quaternion.identity, true);
			yield return Timing.WaitForSeconds(0.02f);
		}

		GameData.instance.UnregisterPrefab(gameObject);
		Destroy(gameObject);
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject == GameInfo.player)
		{
			atPlayer = true;
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.gameObject == GameInfo.player)
		{
			atPlayer = false;
		}
	}


	public GameObject majorCashBag;


	private AudioSource audioSource;


	private bool atPlayer, opening;
}
