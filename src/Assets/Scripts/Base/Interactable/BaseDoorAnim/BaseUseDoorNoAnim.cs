/*
 * Teleports the player and camera as soon as the use-door action is performed while the player is
 * inside this object's trigger, with no animation, sound or cooldown. The trigger callbacks keep
 * AtDoor current, and the input handler also requires the player to be alive and allowed. UseDoor
 * then applies the configured positions and camera size.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class BaseUseDoorNoAnim : MonoBehaviour
{
    private bool IsInteractable => AtDoor && GameInfo.playerAlive && GameInfo.playerScript.IsAllowed;
    private bool AtDoor;

    public float PlayerX;
    public float PlayerY;
    public float CameraX;
    public float CameraY;
    public float CameraSize;

    protected void Awake()
    {
        InputManager.Player.Actions.UseDoor.performed += OnUseDoorInputDown;
    }

    protected void OnDestroy()
    {
        // Unsubscribing keeps the action from invoking a destroyed door.
        InputManager.Player.Actions.UseDoor.performed -= OnUseDoorInputDown;
    }

    protected void OnUseDoorInputDown(InputAction.CallbackContext obj)
    {
        if (IsInteractable)
            UseDoor();
    }

    private void UseDoor()
    {
        GameInfo.player.transform.position = new Vector2(PlayerX, PlayerY);
        Camera.main.transform.position = new Vector3(CameraX, CameraY, -10);
        Camera.main.orthographicSize = CameraSize;

        if (Dog.instance.playerOwns && Dog.instance.followPlayer)
        {
            Dog.instance.transform.position = new Vector2(GameInfo.playerPos.x, GameInfo.playerPos.y - 1.93979f);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
            AtDoor = true;
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
            AtDoor = false;
    }
}
