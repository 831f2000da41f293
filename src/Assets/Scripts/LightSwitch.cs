/*
 * Toggles a set of objects on or off when the alive player presses Interact inside this object's
 * trigger, and plays a random switch clip each time.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(VolumeOverride))]
public class LightSwitch : MonoBehaviour
{
	private bool IsInteractable => GameInfo.playerAlive && atPlayer;
	
	private void Awake()
	{
		audioSource = GetComponent<AudioSource>();
		InputManager.Player.Actions.Interact.performed += OnInteractInputDown;
	}

	protected void OnDestroy()
	{
		InputManager.Player.Actions.Interact.performed -= OnInteractInputDown;
	}

	protected void OnInteractInputDown(UnityEngine.InputSystem.InputAction.CallbackContext obj)
	{
		if (IsInteractable)
		{
			// The first entry's state decides the new state for all of them, so toggleThese needs
			// at least one element, and objects in mixed states all end up opposite to the first.
			Toggle(!toggleThese[0].activeSelf);
		}
	}
	
	public void Toggle(bool on)
	{
		// The clip plays even when every object already has the requested state.
		PlayAudio();

		foreach (GameObject g in toggleThese)
		{
			if (g != null && g.activeSelf != on)
			{
				g.SetActive(on);
				
			}
		}
	}

	private void PlayAudio()
	{
		audioSource.clip = switchClips.GetRandomItem();
		audioSource.Play();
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


	public GameObject[] toggleThese;
	public AudioClip[] switchClips;
	
	private bool atPlayer;
	
	private AudioSource audioSource;
}
