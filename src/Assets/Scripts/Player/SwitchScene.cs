/*
 * Moves the player, camera and chosen objects to a new area when the player touches this trigger
 * or presses the door input while standing in it. Trigger entry and the UseDoor input both lead to
 * Switch, which picks the normal settings or the "Double" settings by which side of the trigger
 * the player is on. SwitchNormal or SwitchDouble then resolves the camera target, marks disabled
 * options with the values DoTheWork skips, loads loadScene and hands everything to
 * SwitchWork.SwitchScene. Regular doors add timed steps: the door opens at 0.1 s and the switch
 * runs at 0.9 s. ResetDoor then closes the door and clears the cooldown. recentUsers stops one
 * object from being moved twice within 0.1 s.
 */
using VelsaVel.EasyAudio;
using MEC;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using Utilities;

public class SwitchScene : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Decides the path: Scene switches as soon as the player enters the trigger, RegularDoor and
    /// InstantDoor wait for the UseDoor input while the player is inside.
    /// </summary>
    public SwitchType switchType;

    #endregion
    #region Regular Door

    [Space(6f)]
    [SerializeField] private bool useDefaultAudioClip = true;
    [SerializeField] private AudioClip useDoorAudioClip;
    [SerializeField] private float useDoorAudioClipVolume = 1f;
    #endregion
    #region New Target
    /// <summary>
    /// When useTag is on, SwitchNormal replaces newTarget with the object found by this tag
    /// ("player", in any case, means the player itself); the Double pair does the same for
    /// SwitchDouble.
    /// </summary>
    public bool useTag = true;
    public string newTargetTag = "Player";
    public bool useTagDouble = true;
    public string newTargetTagDouble = "Player";
    #endregion

    #region Movement
    [Space(6f)]
    [SerializeField] private SwitchScene linked;
    [Space(6f)]
    public bool movePlayer = true;
    public float newPlayerSize = 2.5f;
    public bool movePlayerDouble = true;
    public float newPlayerSizeDouble = 2.5f;

    [Space(8f)]
    [Header("Scene Management")]
    [SerializeField] protected SceneField loadScene = null;

    #endregion
    #region Misc
    [Space(6f)]
    public bool changeSunOn;
    public bool newSunOn;
    public bool changeSunOnDouble;
    public bool newSunOnDouble;

    [Space(6f)]
    public bool changePlayerFallTime;
    public float newPlayerFallTime;
    public bool changePlayerFallTimeDouble;
    public float newPlayerFallTimeDouble;

    [Space(6f)]
    public bool extraForceOnSwitch = false;
    /// <summary>
    /// Only the y component is used; it is divided and subtracted from the player's
    /// currentJumpForceAdded in SwitchNormal.
    /// </summary>
    public Vector2 extraForceAmount;
    public bool extraForceOnSwitchDouble = false;
    public Vector2 extraForceAmountDouble;
    #endregion
    #region Camera
    [Space(6f)]
    public bool moveCamera = true;
    [Space(6f)]
    public bool changeTarget;
    public GameObject newTarget;
    public bool moveCameraDouble = true;
    public bool changeTargetDouble;
    public GameObject newTargetDouble;
    public Vector2 newPlayerPosition;
    public bool changePlayerSize;
    public Vector2 newPlayerPositionDouble;
    public bool changePlayerSizeDouble;
    public Vector2 newCameraPosition;
    public float newCameraSize;
    public Vector2 newCameraPositionDouble;
    public float newCameraSizeDouble;
    #endregion
    #region Audio
    [Space(6f)]
    public bool changeMusic;
    public AudioClip newMusic;
    public bool changeMusicDouble;
    public AudioClip newMusicDouble;
    [Space(6f)]
    public bool changeAmbient = false;
    public List<AudioClip> newAmbient = new List<AudioClip>();
    public bool changeAmbientDouble = false;
    public List<AudioClip> newAmbientDouble = new List<AudioClip>();
    #endregion
    #region Near Player
    [Space(6f)]
    public bool moveObjectsToo;
    public bool objectsNearPlayer;
    /// <summary>
    /// Distance passed to ExtraFunctions.Overlap; objects in moveTheseToo further than this from
    /// the player stay put when objectsNearPlayer is on.
    /// </summary>
    public float howNear = 6;
    public List<CustomGameObject> moveTheseToo = new List<CustomGameObject>();
    public bool moveObjectsTooDouble;
    public bool objectsNearPlayerDouble;
    public float howNearDouble = 6;
    public List<CustomGameObject> moveTheseTooDouble = new List<CustomGameObject>();
    [Space(6f)]
    public bool setObjectsState;
    public List<CustomGameObject2> setObjectsStateObjects = new List<CustomGameObject2>();
    public bool setObjectsStateDouble;
    public List<CustomGameObject2> setObjectsStateObjectsDouble = new List<CustomGameObject2>();
    #endregion
    #region Misc Temp Info
    [Space(6f)]
    public bool allowed = true;
    [Space(6f)]
    public bool doubleSwitch;
    /// <summary>
    /// Cleared by OpenDoor and set again by ResetDoor 0.9 s later, so the door input is ignored
    /// while a door cycle is running.
    /// </summary>
    private bool switchCooled = true;
    public bool debugTriggerEnterNames = false;

    /// <summary>
    /// Short-lived history of moved objects, pruned and checked by IsMoveAllowed.
    /// </summary>
    private List<User> recentUsers = new List<User>();

    [Space(4f)]
    [SerializeField] protected Animator animator;
    private AudioSource audioSource;

    /// <summary>
    /// True while the player is inside a door trigger; the door input only works while it is set.
    /// </summary>
    private bool atSwitcher;

    /// <summary>
    /// Supplied by InitializeScene; read through the linked door by NotifyLinkedOfIncomingSwitch.
    /// </summary>
    private UnloadScene scene;
    #endregion

    /// <summary>
    /// Records one object's instance ID with the time it was moved, so the same object can be
    /// refused for a short time afterwards.
    /// </summary>
    private class User
    {
        private static float CurrentTime => Time.time;

        private readonly int id;
        private readonly float timeStamp;

        /// <summary>
        /// An entry counts for 0.1 s of game time. Example: stamped at 5.00, it is valid at 5.05
        /// and stale at 5.12.
        /// </summary>
        public bool IsValid => CurrentTime - timeStamp < 0.1f;

        public User(Object reference)
        {
            id = reference.GetInstanceID();
            timeStamp = CurrentTime;
        }

        /// <summary>
        /// Returns false only when this entry is still valid and belongs to the same object; any
        /// other object, or any object once the entry is stale, is allowed.
        /// </summary>
        public bool IsAllowed(Object reference)
        {
            if (IsValid && reference.GetInstanceID() == id)
            {
                return false;
            }

            return true;
        }
    }

    #region Properties

    private bool IsScene => switchType == SwitchType.Scene;
    private bool IsDoor => switchType == SwitchType.RegularDoor;
    private bool IsInstantDoor => switchType == SwitchType.InstantDoor;
    private bool IsDoubleSwitch => doubleSwitch == true;

    /// <summary>
    /// All five conditions must hold: the switch is enabled, no door cycle is running, the player
    /// is in the trigger, alive, and allowed to act by the player script.
    /// </summary>
    private bool IsDoorInteractable => allowed && switchCooled && atSwitcher && GameInfo.playerAlive && GameInfo.playerScript.IsAllowed == true;

    #endregion

    #region Unity Event Functions

    protected void Awake()
    {
        // Every SwitchScene in the loaded scenes subscribes, so each one receives every UseDoor
        // press; IsDoorInteractable filters out those the player is not standing at.
        InputManager.Player.Actions.UseDoor.performed += OnUseDoorInputDown;
    }

    private void Start()
    {
        // Pads both ambient lists to four entries, because SwitchNormal and SwitchDouble read
        // indexes 0 to 3 directly. Empty slots are null, and entries past the fourth are never
        // read.
        while (newAmbient.Count < 4)
        {
            newAmbient.Add(null);
        }

        while (newAmbientDouble.Count < 4)
        {
            newAmbientDouble.Add(null);
        }

        // Falls back to an Animator on this object, then on the parent, when none is assigned in
        // the inspector.
        if (animator == null)
        {
            animator = GetComponent<Animator>();

            if (animator == null && transform.parent != null)
                animator = transform.parent.GetComponent<Animator>();
        }

        AudioSource tempSound = GetComponent<AudioSource>();

        if (tempSound != null)
            audioSource = tempSound;
    }

    protected void OnDestroy()
    {
        // Unsubscribes the handler added in Awake so the shared input action no longer calls into
        // a destroyed component.
        InputManager.Player.Actions.UseDoor.performed -= OnUseDoorInputDown;
    }

    #endregion

    #region Input Events

    protected void OnUseDoorInputDown(InputAction.CallbackContext obj)
    {
        if (IsDoorInteractable)
        {
            UseDoor();
        }
    }

    #endregion

    public void InitializeScene(UnloadScene scene)
    {
        this.scene = scene;
    }

    /// <summary>
    /// For a regular door the switch is scheduled at 0.9 s, the linked area is activated now and
    /// the door opens at 0.1 s, so the opening plays before the player is moved. An instant door
    /// switches at once. The Scene type is not handled here; it switches on trigger entry.
    /// </summary>
    private void UseDoor()
    {
        switch (switchType)
        {
            case SwitchType.RegularDoor:
                //Switch is invoked so that the player doesn't get halted at the switch to be at the new scene itself, and so the switch still works.
                Invoke("Switch", 0.9f);
                NotifyLinkedOfIncomingSwitch(true);
                Invoke("OpenDoor", 0.1f);
                break;
            case SwitchType.InstantDoor:
                Switch();
                break;
        }
    }

    /// <summary>
    /// Opens the door for an object other than the player; that object is moved after the same 0.9
    /// s delay, to newPlayerPosition, through TrySwitch.
    /// </summary>
    public void OpenDoor(GameObject doorUser)
    {
        if (switchType == SwitchType.RegularDoor)
        {
            MoveObject(doorUser);
            OpenDoor();
        }
    }

    /// <summary>
    /// Starts one door cycle: the door closes and the cooldown clears 0.9 s after this call, and
    /// switchCooled stays false until then.
    /// </summary>
    public void OpenDoor()
    {
        if (switchType == SwitchType.RegularDoor)
        {

            Invoke("ResetDoor", 0.9f);

            SetDoorAnimatorValue(true, true);

            // An AudioSource on this object takes precedence; without one, EasyAudio plays either
            // the "door-wood-open" clip or the assigned clip at the door's position.
            if (audioSource == null)
            {
                if (useDefaultAudioClip == true)
                {
                    EasyAudioCore.PlayClip("door-wood-open", unityTransformPosition: transform.position, minDist: 5, maxDist: 25);
                }
                else
                {
                    EasyAudioCore.PlayClip(useDoorAudioClip, volume: useDoorAudioClipVolume, unityTransformPosition: transform.position, minDist: 5, maxDist: 25);
                }
            }
            else
            {
                audioSource.Play();
            }

            switchCooled = false;
        }
    }

    /// <summary>
    /// The linked door is called with setLinked false, so the change goes at most one door further
    /// even if the two doors link to each other.
    /// </summary>
    public void SetDoorAnimatorValue(bool openValue, bool setLinked = false)
    {
        if (animator != null)
        {
            animator.SetBool("DoorOpen", openValue);
        }

        if (setLinked && linked != null)
        {
            linked.SetDoorAnimatorValue(openValue);
        }
    }

    public void ResetDoor()
    {
        SetDoorAnimatorValue(false, true);
        switchCooled = true;
    }

    /// <summary>
    /// Allows an object to be moved unless it was moved in the last 0.1 s. Stale entries are
    /// removed on the way. On success a fresh entry is added, so a second call for the same object
    /// right after is refused. A null reference is treated as the player.
    /// </summary>
    private bool IsMoveAllowed(Object reference)
    {
        if (reference == null)
        {
            reference = Player.GameObject;
        }
        if (recentUsers == null)
        {
            recentUsers = new List<User>();
        }
        // Cleanup and allow test
        var allowed = true;
        // Walks backwards so RemoveAt does not skip the next entry; the loop keeps going after a
        // refusal so every stale entry is still pruned.
        for (var i = recentUsers.Count - 1; i >= 0; i--)
        {
            if (recentUsers[i] == null || (recentUsers[i] != null && !recentUsers[i].IsValid))
            {
                recentUsers.RemoveAt(i);
            }
            else if (!recentUsers[i].IsAllowed(reference))
            {
                allowed = false;
            }
        }
        // Add to list, if allowed
        if (allowed)
        {
            recentUsers.Add(new User(reference));
            return true;
        }

        return false;
    }

    private void MoveObject(GameObject gameObject, float delayTime = 0.9f)
    {
        Timing.RunCoroutine(MoveObjectWork(gameObject, delayTime));
    }

    /// <summary>
    /// Runs as a MEC coroutine; the float yield is the wait before TrySwitch is attempted.
    /// </summary>
    private IEnumerator<float> MoveObjectWork(GameObject obj, float delayTime)
    {
        yield return Timing.WaitForSeconds(delayTime);
        TrySwitch(obj);
    }

    /// <summary>
    /// fullLoad true activates everything in the linked door's scene; false activates only its
    /// colliders. Nothing happens when there is no link or it has no UnloadScene.
    /// </summary>
    private void NotifyLinkedOfIncomingSwitch(bool fullLoad)
    {
        if (linked != null && linked.scene != null)
        {
            if (fullLoad)
                linked.scene.ForceSetAllActive(true);
            else
                linked.scene.ForceSetCollidersActive(true);
        }
    }

    protected void SceneManagementOnSwitch()
    {
        SceneManager.LoadInGameScene(loadScene, true);
    }

    /// <summary>
    /// The explicit position wins over the configured newPlayerPosition. The move goes through the
    /// two-argument SwitchWork overload, which changes only the object's position and then signals
    /// the scene change.
    /// </summary>
    private void TrySwitch(GameObject reference, Vector2? newPlayerPosition = null)
    {
        if (IsMoveAllowed(reference))
        {
            Vector2 _newPlayerPosition = (newPlayerPosition.HasValue) ? newPlayerPosition.Value : this.newPlayerPosition;
            SwitchWork.SwitchScene(reference, _newPlayerPosition);
        }
    }

    #region Collision Events
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (debugTriggerEnterNames == true)
        {
            Debug.Log(other.gameObject.name, other.gameObject);
        }

        // The player takes the full Switch path; other objects are only carried along by Scene
        // triggers, with movePlayer on, and only when AllowedToSwitchScenes says so.
        if (other.gameObject == GameInfo.player)
        {
            switch (switchType)
            {
                case SwitchType.Scene:
                    Switch();
                    break;
                case SwitchType.RegularDoor:
                    atSwitcher = true;
                    break;
                case SwitchType.InstantDoor:
                    atSwitcher = true;
                    break;
                default:
                    break;
            }
        }
        else if (other.gameObject.AllowedToSwitchScenes() && movePlayer == true && switchType == SwitchType.Scene)
        {
            Vector2 position = newPlayerPosition;
            // The owned, following dog is placed lower than the player position by this fixed
            // offset.
            if (other.gameObject.name.Contains("Dog") && Dog.instance.playerOwns == true && Dog.instance.followPlayer == true && other.gameObject.GetComponent<Dog>() != null)
            {
                position.y -= 1.93979f;
            }
            // Side test as in Switch. On the left, the whole position is replaced by
            // newPlayerPositionDouble. At exactly the trigger's x, nothing is moved.
            if (doubleSwitch == true)
            {
                if(other.transform.position.x < transform.position.x)
                {
                    position = newPlayerPositionDouble;
                    TrySwitch(other.gameObject, position);
                } else if (other.transform.position.x > transform.position.x)
                {
                    TrySwitch(other.gameObject, position);
                }
            }
            else
            {
                TrySwitch(other.gameObject, position);
            }
        }
    }

    /// <summary>
    /// Only door types track presence; for the Scene type atSwitcher is left as it is.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            switch (switchType)
            {
                case SwitchType.RegularDoor:
                    atSwitcher = false;
                    break;
                case SwitchType.InstantDoor:
                    atSwitcher = false;
                    break;
                default:
                    break;
            }
        }
    }
    #endregion

    private void Switch()
    {
        if (allowed == false)
            return;

        // Player left of the trigger uses the Double settings, right uses the normal ones. A
        // player at exactly the trigger's x switches nowhere.
        if (doubleSwitch == true)
        {
            Vector2 playerPos = Player.Position;
            Vector2 switchPos = transform.position;
            if (playerPos.x < switchPos.x)
            {
                SwitchDouble();
            }
            else if (playerPos.x > switchPos.x)
            {
                SwitchNormal();
            }
        }
        else
        {
            SwitchNormal();
        }
    }

    private void SwitchNormal()
    {
        // Camera follow is turned off for the whole switch; the SwitchWork call below passes false
        // so that it does not turn follow back on midway.
        CameraFollowPlayer.instance.FollowAllowed(false);
        if (useTag == true)
        {
            // An empty or null tag leaves newTarget as configured. A tag that finds no object sets
            // it to null; IsMoveAllowed then checks the player, and SwitchWork keeps the current
            // camera target.
            if (newTargetTag != null && newTargetTag != "")
            {
                if (newTargetTag.ToLower() == "player")
                {
                    newTarget = Player.GameObject;
                }
                else
                {
                    GameObject NULLERCHECKER = GameObject.FindGameObjectWithTag(newTargetTag);
                    newTarget = NULLERCHECKER;
                }
            }
        }

        #region Input modifications
        // Turns disabled options into the values DoTheWork skips: the shared null vector for
        // positions and this size constant for the player scale.
        if (movePlayer == false)
        {
            newPlayerPosition = GameInfo.nullVector;
        }

        if (changePlayerSize == false)
        {
            newPlayerSize = -1.010101e+09f;
        }

        if (moveCamera == false)
        {
            newCameraPosition = GameInfo.nullVector;
        }
        #endregion

        #region Object Movement
        // Each listed object is moved to its own position. With objectsNearPlayer on, only objects
        // within howNear of the player are moved. Each move still goes through the 0.1 s guard.
        if (moveObjectsToo == true)
        {
            foreach (CustomGameObject x in moveTheseToo)
            {
                if (x != null)
                {
                    if (objectsNearPlayer == true && ExtraFunctions.Overlap(x.gameobject.transform.position, GameInfo.player.transform.position, howNear))
                    {
                        TrySwitch(x.gameobject, x.position);
                    }
                    else if (objectsNearPlayer == false)
                    {
                        TrySwitch(x.gameobject, x.position);
                    }
                }
            }
        }

        if (setObjectsState == true)
        {
            foreach (CustomGameObject2 x in setObjectsStateObjects)
            {
                if (x != null)
                {
                    x.gameObject.SetActiveSafe(x.activeSelf);
                }
            }
        }
        #endregion

        if (changeSunOn == true)
        {
            Sun.SetActive(newSunOn);
        }

        // The guard is checked against the camera target (or the player when it is null). If that
        // object was moved in the last 0.1 s, neither the scene load nor the main switch happens,
        // but the steps below still run.
        if (IsMoveAllowed(newTarget) == true)
        {
            SceneManagementOnSwitch();
            SwitchWork.SwitchScene(newTarget, newPlayerPosition, newPlayerSize,
                newCameraPosition, newCameraSize, newMusic,
                newAmbient[0], newAmbient[1], newAmbient[2], newAmbient[3],
                changeMusic, changeAmbient, false);
        }

        if (extraForceOnSwitch == true)
        {
            // The extra force is smaller in water. Example: y = 11 subtracts 11 / 1.4 ≈ 7.86 when
            // semiInWater, else 11 / 2.2 = 5.
            if (GameInfo.playerScript.semiInWater == true)
            {
                GameInfo.playerScript.currentJumpForceAdded -= extraForceAmount.y / 1.4f;
            }
            else
            {
                GameInfo.playerScript.currentJumpForceAdded -= extraForceAmount.y / 2.2f;
            }
        }

        atSwitcher = false;
        // After a double switch, camera follow resumes one second later through FollowIsAllowed;
        // otherwise it resumes now.
        if (doubleSwitch == true)
        {
            CameraFollowPlayer.instance.Invoke("FollowIsAllowed", 1f);
        }
        else
        {
            CameraFollowPlayer.instance.FollowAllowed(true);
        }

        // After a door switch, an owned dog that follows the player, or one below y = -200, is
        // placed under the player's new position by the same offset used on trigger entry.
        if (Dog.instance.playerOwns == true)
        {
            if (Dog.instance.followPlayer == true || Dog.instance.transform.position.y < -200f)
            {
                if (switchType == SwitchType.InstantDoor || switchType == SwitchType.RegularDoor)
                {
                    Dog.instance.transform.position = new Vector2(GameInfo.playerPos.x, GameInfo.playerPos.y - 1.93979f);
                }
            }
        }

        if (changePlayerFallTime)
        {
            GameInfo.playerScript.fallAmount = newPlayerFallTime;
        }
    }

    /// <summary>
    /// The left-hand counterpart of SwitchNormal, using every Double setting. It also closes this
    /// door's animator first and clears the door cooldown. It does not reposition the dog.
    /// </summary>
    private void SwitchDouble()
    {
        CameraFollowPlayer.instance.FollowAllowed(false);

        if (animator != null)
        {
            animator.SetBool("DoorOpen", false);
        }

        if (useTagDouble == true)
        {
            if (newTargetTagDouble != null && newTargetTagDouble != "")
            {
                if (newTargetTagDouble.ToLower() == "player")
                {
                    newTargetDouble = Player.GameObject;
                }
                else
                {
                    GameObject NULLERCHECKER = GameObject.FindGameObjectWithTag(newTargetTagDouble);
                    newTargetDouble = NULLERCHECKER;
                }
            }
        }

        #region Input modifications
        if (movePlayerDouble == false)
        {
            newPlayerPositionDouble = GameInfo.nullVector;
        }

        if (changePlayerSizeDouble == false)
        {
            newPlayerSizeDouble = -1.010101e+09f;
        }

        if (moveCameraDouble == false)
        {
            newCameraPositionDouble = GameInfo.nullVector;
        }
        #endregion

        #region Object Movement
        if (moveObjectsTooDouble == true)
        {
            foreach (CustomGameObject x in moveTheseTooDouble)
            {
                if (x != null)
                {
                    if (objectsNearPlayerDouble == true && ExtraFunctions.Overlap(x.gameobject.transform.position, GameInfo.player.transform.position, howNearDouble))
                    {
                        TrySwitch(x.gameobject, x.position);
                    }
                    else if (objectsNearPlayerDouble == false)
                    {
                        TrySwitch(x.gameobject, x.position);
                    }
                }
            }
        }

        if (setObjectsStateDouble == true)
        {
            foreach (CustomGameObject2 x in setObjectsStateObjectsDouble)
            {
                if (x != null)
                {
                    x.gameObject.SetActiveSafe(x.activeSelf);
                }
            }
        }
        #endregion

        if (changeSunOnDouble == true)
        {
            Sun.SetActive(newSunOnDouble);
        }

        if (IsMoveAllowed(newTargetDouble) == true)
        {
            SceneManagementOnSwitch();
            SwitchWork.SwitchScene(newTargetDouble, newPlayerPositionDouble, newPlayerSizeDouble,
                newCameraPositionDouble, newCameraSizeDouble, newMusicDouble,
                newAmbientDouble[0], newAmbientDouble[1], newAmbientDouble[2], newAmbientDouble[3],
                changeMusicDouble, changeAmbientDouble, false);
        }

        if (extraForceOnSwitchDouble == true)
        {
            if (GameInfo.playerScript.semiInWater == true)
            {
                GameInfo.playerScript.currentJumpForceAdded -= extraForceAmountDouble.y / 1.4f;
            }
            else
            {
                GameInfo.playerScript.currentJumpForceAdded -= extraForceAmountDouble.y / 2.2f;
            }
        }

        switchCooled = true;
        atSwitcher = false;
        if (doubleSwitch == true)
        {
            CameraFollowPlayer.instance.Invoke("FollowIsAllowed", 1f);
        }
        else
        {
            CameraFollowPlayer.instance.FollowAllowed(true);
        }

        if (changePlayerFallTimeDouble)
        {
            GameInfo.playerScript.fallAmount = newPlayerFallTimeDouble;
        }
    }

    #region Development Gizmos
    /// <summary>
    /// Editor aid: shows a 2.5 by 6 box at the configured arrival point while this object is
    /// selected.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        if (movePlayer == true)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawCube(newPlayerPosition, new Vector3(2.5f, 6, 0));
        }
    }
    #endregion
}
