/*
 * Opens an animated door when the player presses the use-door action inside its trigger, then
 * after one second teleports the player and camera to the configured coordinates. The trigger
 * callbacks set AtDoor, and the input callback checks IsInteractable before calling UseDoor.
 * UseDoor starts the animation and schedules EnterDoor, which does the move and restores the
 * state. Cooldown is false from the press until EnterDoor runs, so presses made during the
 * animation are ignored.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class BaseUseDoor : MonoBehaviour
{
    private AudioSource audioSource;
    private Animator anim;
    private bool AtDoor;
    private CameraFollowPlayer camFollow;
    private bool IsInteractable => AtDoor && Cooldown && GameInfo.playerAlive && GameInfo.playerScript.IsAllowed;
    private bool Cooldown = true;

    public bool changeTarget;
    public string newTargetTag;
    public GameObject newTarget;
    public float PlayerX;
    public float PlayerY;

    public float CameraX;
    public float CameraY;
    public float CameraSize;

    protected void Awake()
    {
        // The camera follower is taken from the first child of the object tagged Scripts.
        Transform parent = GameObject.FindGameObjectWithTag("Scripts").transform.GetChild(0);
        camFollow = parent.GetComponent<CameraFollowPlayer>();

        // A non-empty tag replaces any newTarget set in the inspector with the object found by
        // that tag.
        if (newTargetTag != "")
        {
            newTarget = GameObject.FindGameObjectWithTag(newTargetTag);
        }

        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();

        InputManager.Player.Actions.UseDoor.performed += OnUseDoorInputDown;
    }

    protected void OnDestroy()
    {
        // Removing the handler here stops the input action from calling into a destroyed door.
        InputManager.Player.Actions.UseDoor.performed -= OnUseDoorInputDown;
    }

    protected void OnUseDoorInputDown(InputAction.CallbackContext obj)
    {
        if (IsInteractable)
            UseDoor();
    }

    private void UseDoor()
    {
        anim.SetBool("DoorOpen", true);
        Invoke("EnterDoor", 1);
        audioSource.Play();
        Cooldown = false;
    }

    /// <summary>
    /// Plays the open animation and sound, then closes after one second, without moving anyone or
    /// touching Cooldown.
    /// </summary>
    public void OpenDoor()
    {
        anim.SetBool("DoorOpen", true);
        Invoke("ResetAnim", 1);
        audioSource.Play();
    }

    private void EnterDoor()
    {
        if (changeTarget == true)
        {
            camFollow.Target = newTarget;
        }
        GameInfo.player.transform.position = new Vector2(PlayerX, PlayerY);
        Camera.main.transform.position = new Vector3(CameraX, CameraY, -10);
        Camera.main.orthographicSize = CameraSize;
        ResetAnim();
        Cooldown = true;
        // AtDoor is cleared here, so using a door again needs a fresh trigger entry after the
        // teleport.
        AtDoor = false;
        if (Dog.instance.playerOwns && Dog.instance.followPlayer)
        {
            // The dog is placed 1.93979 units below GameInfo.playerPos, and only when it is owned
            // and following.
            Dog.instance.transform.position = new Vector2(GameInfo.playerPos.x, GameInfo.playerPos.y - 1.93979f);
        }
    }

    private void ResetAnim()
    {
        anim.SetBool("DoorOpen", false);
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
