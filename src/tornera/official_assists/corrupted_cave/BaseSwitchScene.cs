/*
 * Moves the player and camera between areas when the player crosses this trigger. On player entry
 * it pauses camera following, repositions listed objects, optionally pushes, retargets, teleports
 * or rescales the player, and places the camera using one of two presets. It then signals the
 * scene change and resumes following. Other objects that pass AllowedToSwitchScenes are only moved
 * to PlayerX/PlayerY. In most coordinate fields, zero means keep the current value on that axis.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseSwitchScene : MonoBehaviour
{
	private void Awake()
	{
		// Needs an object tagged Scripts whose first child carries CameraFollowPlayer; camFollow
		// is used only when changeTarget is set.
		Transform child = GameObject.FindGameObjectWithTag("Scripts").transform.GetChild(0);
		this.camFollow = child.GetComponent<CameraFollowPlayer>();
		// With an empty tag, newTarget keeps whatever was assigned in the inspector.
		if (this.newTargetTag != "")
		{
			this.newTarget = GameObject.FindGameObjectWithTag(this.newTargetTag);
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject == GameInfo.player)
		{
			// Following stays off until the end of this branch so the follow script cannot
			// override the positions set below.
			CameraFollowPlayer.instance.FollowAllowed(false);
			if (this.moveOnSwitch != null)
			{
				foreach (CustomGameObject cgo in this.moveOnSwitch)
				{
					if (cgo != null && cgo.gameobject != null)
					{
						if (this.objectsHaveToBeNearPlayer)
						{
							// Only objects with a playerLayer collider within 6 units of their own
							// position are moved; farther ones stay where they are.
							if (Physics2D.OverlapCircle(cgo.gameobject.transform.position, 6f, this.playerLayer))
							{
								// A zero component leaves that axis unchanged; the Vector2 also
								// resets z to 0.
								if (cgo.position.x != 0f)
								{
									cgo.gameobject.transform.position = new Vector2(cgo.position.x, cgo.gameobject.transform.position.y);
								}
								if (cgo.position.y != 0f)
								{
									cgo.gameobject.transform.position = new Vector2(cgo.gameobject.transform.position.x, cgo.position.y);
								}
							}
						}
						else
						{
							if (cgo.position.x != 0f)
							{
								cgo.gameobject.transform.position = new Vector2(cgo.position.x, cgo.gameobject.transform.position.y);
							}
							if (cgo.position.y != 0f)
							{
								cgo.gameobject.transform.position = new Vector2(cgo.gameobject.transform.position.x, cgo.position.y);
							}
						}
					}
				}
			}
			if (this.extraForce)
			{
				// Pushes straight up by forceAmount, added before any teleport below.
				GameInfo.playerRigidbody.AddForce(new Vector2(0f, this.forceAmount));
			}
			if (this.changeTarget)
			{
				this.camFollow.Target = this.newTarget;
			}
			if (this.MovePlayer)
			{
				// PlayerX of zero keeps the player's x, but y is always set to PlayerY, even when
				// it is zero.
				if (this.PlayerX != 0f)
				{
					GameInfo.player.transform.position = new Vector2(this.PlayerX, this.PlayerY);
				}
				else if (this.PlayerX == 0f)
				{
					GameInfo.player.transform.position = new Vector2(GameInfo.player.transform.position.x, this.PlayerY);
				}
				// CameraX of zero keeps the camera's x; z is always forced to -10 and the size
				// always set.
				if (this.CameraX == 0f)
				{
					Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, this.CameraY, -10f);
					Camera.main.orthographicSize = this.CameraSize;
				}
				else
				{
					Camera.main.transform.position = new Vector3(this.CameraX, this.CameraY, -10f);
					Camera.main.orthographicSize = this.CameraSize;
				}
			}
			// Without MovePlayer, the side picks the preset. Example: trigger at x = 20 and player
			// at 21 uses CameraY and CameraSize; at 19 it uses CameraY2 and CameraSize2; at
			// exactly 20 the camera is untouched.
			if (!this.MovePlayer && GameInfo.player.transform.position.x > base.transform.position.x)
			{
				if (this.CameraX == 0f)
				{
					Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, this.CameraY, -10f);
					Camera.main.orthographicSize = this.CameraSize;
				}
				else
				{
					Camera.main.transform.position = new Vector3(this.CameraX, this.CameraY, -10f);
					Camera.main.orthographicSize = this.CameraSize;
				}
			}
			else if (!this.MovePlayer && GameInfo.player.transform.position.x < base.transform.position.x)
			{
				if (this.CameraX2 == 0f)
				{
					Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, this.CameraY2, -10f);
					Camera.main.orthographicSize = this.CameraSize2;
				}
				else
				{
					Camera.main.transform.position = new Vector3(this.CameraX2, this.CameraY2, -10f);
					Camera.main.orthographicSize = this.CameraSize2;
				}
			}
			if (this.ChangePlayerSize)
			{
				// Keeps facing by sign: with PlayerSizeX = 2.5 and the player's scale x at -2, the
				// result is -2.5; a scale x of 0 is left alone.
				if (GameInfo.player.transform.localScale.x > 0f)
				{
					GameInfo.player.transform.localScale = new Vector3(this.PlayerSizeX, this.PlayerSizeY, this.PlayerSizeZ);
				}
				else if (GameInfo.player.transform.localScale.x < 0f)
				{
					GameInfo.player.transform.localScale = new Vector3(this.PlayerSizeX * -1f, this.PlayerSizeY, this.PlayerSizeZ);
				}
			}
			// Runs after every other camera step, so it overrides any preset x.
			if (this.cameraPositionXIsPlayerX)
			{
				Camera.main.transform.position = new Vector3(GameInfo.player.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
			}
			// Signalled while following is still paused, so listeners see the final positions.
			EventManager.SignalSceneChanged();
			CameraFollowPlayer.instance.FollowAllowed(true);
			return;
		}
		if (other.gameObject.AllowedToSwitchScenes())
		{
			this.SwitchScene(other.gameObject);
		}
	}

	private void SwitchScene(GameObject objectSwitchingScenes)
	{
		// Unlike the player branch, a zero PlayerY here leaves y unchanged.
		if (this.PlayerX != 0f)
		{
			objectSwitchingScenes.transform.position = new Vector2(this.PlayerX, objectSwitchingScenes.transform.position.y);
		}
		if (this.PlayerY != 0f)
		{
			objectSwitchingScenes.transform.position = new Vector2(objectSwitchingScenes.transform.position.x, this.PlayerY);
		}
	}

	public bool MovePlayer = true;

	public bool extraForce;

	public float forceAmount;

	public float PlayerSizeX = 2.5f;

	public float PlayerSizeY = 2.5f;

	public float PlayerSizeZ = 1f;

	private CameraFollowPlayer camFollow;

	public float JumpHeight = 1000f;

	public bool changeTarget;

	public string newTargetTag;

	public GameObject newTarget;

	public bool ChangePlayerSize;

	/// <summary>
	/// Defaults to true, so listed objects move only when the player is near them.
	/// </summary>
	public bool objectsHaveToBeNearPlayer = true;

	public List<CustomGameObject> moveOnSwitch = new List<CustomGameObject>();

	public float PlayerX;

	public float PlayerY;

	public float CameraX;

	public float CameraY;

	public float CameraSize;

	public float CameraX2;

	public float CameraY2;

	public float CameraSize2;

	public bool cameraPositionXIsPlayerX;

	public LayerMask playerLayer;
}
