/*
 * Switches music and ambient clips through AudioHandler when the player reaches this trigger.
 * Scene triggers (isScene) switch on enter, or on exit when changeOnExit is set. Door triggers
 * only record that the player is present and wait for the UseDoor input action. With doubleSwitch,
 * the player's x relative to this object picks between the New clips and the DS clips, and the
 * exit path reverses that comparison.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class BaseChangeAudioNew : MonoBehaviour
{
	public bool isScene = true;

	public bool isDoor;

	public bool isInstantDoor;

	public bool changeMusic = true;

	public bool changeAmb = true;

	public AudioClip NewMusic;

	public AudioClip NewAmb1;

	public AudioClip NewAmb2;

	public AudioClip NewAmb3;

	public AudioClip NewAmb4;

	public bool doubleSwitch;

	public bool changeOnExit;

	public AudioClip DSNewMusic;

	public AudioClip DSNewAmb1;

	public AudioClip DSNewAmb2;

	public AudioClip DSNewAmb3;

	public AudioClip DSNewAmb4;

	private bool AtDoor;

	/// <summary>
	/// True only while the player is alive, inside this trigger and allowed to act, and isScene is
	/// false; isScene defaults to true, so a door must have it unticked or presses are ignored.
	/// </summary>
	private bool IsDoorInteractable
	{
		get
		{
			return GameInfo.playerAlive && this.AtDoor && !this.isScene && GameInfo.playerScript.IsAllowed;
		}
	}

	protected void Awake()
	{
		// The handler stays subscribed for the object's whole life and IsDoorInteractable filters
		// each press; the matching removal in OnDestroy keeps the action from calling a destroyed
		// object.
		InputManager.Player.Actions.UseDoor.performed += this.OnUseDoorInputDown;
	}

	protected void OnDestroy()
	{
		InputManager.Player.Actions.UseDoor.performed -= this.OnUseDoorInputDown;
	}

	protected void OnUseDoorInputDown(InputAction.CallbackContext obj)
	{
		if (!this.IsDoorInteractable)
		{
			return;
		}
		// isDoor wins when both door flags are set and delays the change by one second; Invoke
		// looks up ChangeAudio by name, so renaming it breaks this without a compile error.
		if (this.isDoor)
		{
			base.Invoke("ChangeAudio", 1f);
			return;
		}
		if (this.isInstantDoor)
		{
			this.ChangeAudio();
		}
	}

	private void ChangeAudio()
	{
		if (this.changeMusic)
		{
			if (!this.doubleSwitch)
			{
				AudioHandler.instance.ChangeAudio(this.NewMusic);
			}
			else if (this.doubleSwitch)
			{
				// Player to the right gets the New clips and to the left the DS clips; an exactly
				// equal x changes nothing.
				if (GameInfo.player.transform.position.x > base.transform.position.x)
				{
					AudioHandler.instance.ChangeAudio(this.NewMusic);
				}
				else if (GameInfo.player.transform.position.x < base.transform.position.x)
				{
					AudioHandler.instance.ChangeAudio(this.DSNewMusic);
				}
			}
		}
		if (this.changeAmb)
		{
			// Music and ambience are decided separately, so either can be switched off; the
			// returns below only end the method.
			if (!this.doubleSwitch)
			{
				AudioHandler.instance.ChangeAudio(this.NewAmb1, this.NewAmb2, this.NewAmb3, this.NewAmb4);
				return;
			}
			if (this.doubleSwitch)
			{
				if (GameInfo.player.transform.position.x > base.transform.position.x)
				{
					AudioHandler.instance.ChangeAudio(this.NewAmb1, this.NewAmb2, this.NewAmb3, this.NewAmb4);
					return;
				}
				if (GameInfo.player.transform.position.x < base.transform.position.x)
				{
					AudioHandler.instance.ChangeAudio(this.DSNewAmb1, this.DSNewAmb2, this.DSNewAmb3, this.DSNewAmb4);
				}
			}
		}
	}

	private void ChangeAudioOpposite()
	{
		if (this.changeMusic)
		{
			if (!this.doubleSwitch)
			{
				AudioHandler.instance.ChangeAudio(this.NewMusic);
			}
			else if (this.doubleSwitch)
			{
				// Reversed from ChangeAudio: with the trigger at x = 10 and the player leaving at
				// x = 8, NewMusic plays.
				if (GameInfo.player.transform.position.x < base.transform.position.x)
				{
					AudioHandler.instance.ChangeAudio(this.NewMusic);
				}
				else if (GameInfo.player.transform.position.x > base.transform.position.x)
				{
					AudioHandler.instance.ChangeAudio(this.DSNewMusic);
				}
			}
		}
		if (this.changeAmb)
		{
			if (!this.doubleSwitch)
			{
				AudioHandler.instance.ChangeAudio(this.NewAmb1, this.NewAmb2, this.NewAmb3, this.NewAmb4);
				return;
			}
			if (this.doubleSwitch)
			{
				if (GameInfo.player.transform.position.x < base.transform.position.x)
				{
					AudioHandler.instance.ChangeAudio(this.NewAmb1, this.NewAmb2, this.NewAmb3, this.NewAmb4);
					return;
				}
				if (GameInfo.player.transform.position.x > base.transform.position.x)
				{
					AudioHandler.instance.ChangeAudio(this.DSNewAmb1, this.DSNewAmb2, this.DSNewAmb3, this.DSNewAmb4);
				}
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject == GameInfo.player)
		{
			// Door triggers return here, so a trigger flagged as both door and scene never changes
			// audio on contact.
			if (this.isInstantDoor || this.isDoor)
			{
				this.AtDoor = true;
				return;
			}
			if (!this.changeOnExit && this.isScene)
			{
				this.ChangeAudio();
			}
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.gameObject == GameInfo.player)
		{
			if (this.isInstantDoor || this.isDoor)
			{
				this.AtDoor = false;
				return;
			}
			if (this.changeOnExit && this.isScene)
			{
				this.ChangeAudioOpposite();
			}
		}
	}
}
