/*
 * Tracks pointer movement and the most recently used input device for global static queries. The
 * static getters go through SafeInstance, which creates a hidden host GameObject on first use. Its
 * Awake subscribes to Input System action changes to record the device of each performed action.
 * LateUpdate samples the legacy mouse position every frame to update the moving flag and idle
 * timer. PointerPosition reads the mouse directly and never creates the host.
 */
using VelsaVel.Utilities;
using UnityEngine;
using UnityEngine.InputSystem;

public class InputInfo : MonoBehaviour
{
    static InputInfo instance;
    private static InputInfo SafeInstance
    {
        get
        {
            // Unity's overloaded == makes a destroyed instance, for example after a scene unload,
            // compare as null, so a fresh host is created then.
            if (instance == null) instance = new GameObject("input-information").AddComponent<InputInfo>();
            return instance;
        }
    }

    private Vector3 lastPointerPosition = Vector2.zero;

    public static Vector3 PointerPosition => Input.mousePosition;

    private bool isPointerMoving;
    public static bool IsPointerMoving
    {
        get
        {
            return SafeInstance.isPointerMoving;
        }
    }

    private float timeSinceLastPointerMovement;
    public static float TimeSinceLastPointerMovement
    {
        get
        {
            return SafeInstance.timeSinceLastPointerMovement;
        }
    }

    /// <summary>
    /// With no device recorded yet, LastUsedDeviceWasMouse is true, so this is true as well. A
    /// gamepad user who last moved the mouse 5 seconds ago gets false.
    /// </summary>
    public static bool IsPointerActive => TimeSinceLastPointerMovement <= 3f || LastUsedDeviceWasMouse;

    private InputDevice lastUsedDevice;
    public static InputDevice LastUsedDevice
    {
        get
        {
            return SafeInstance.lastUsedDevice;
        }
    }
    public static bool LastUsedDeviceWasMouseOrKeyboard
    {
        get
        {
            // Matching is by lowercase substring of the display name. With no device recorded, the
            // three mouse/keyboard checks return true and the gamepad check returns false.
            return LastUsedDevice == null || (LastUsedDevice != null && LastUsedDevice.displayName.ToLower().ContainsAny("mouse", "keyboard"));
        }
    }
    public static bool LastUsedDeviceWasMouse
    {
        get
        {
            return LastUsedDevice == null || (LastUsedDevice != null && LastUsedDevice.displayName.ToLower().ContainsAny("mouse"));
        }
    }
    public static bool LastUsedDeviceWasKeyboard
    {
        get
        {
            return LastUsedDevice == null || (LastUsedDevice != null && LastUsedDevice.displayName.ToLower().ContainsAny("keyboard"));
        }
    }
    public static bool LastUsedDeviceWasGamepad
    {
        get
        {
            return LastUsedDevice != null && LastUsedDevice.displayName.ToLower().ContainsAny("controller", "game", "pad", "xbox");
        }
    }

    #region MONOBEHAVIOUR METHODS

    void Awake()
    {
        InputSystem.onActionChange += OnInputDeviceChange;
    }

    void OnDestroy()
    {
        InputSystem.onActionChange -= OnInputDeviceChange;
    }

    void OnInputDeviceChange(object obj, InputActionChange change)
    {
        if (change == InputActionChange.ActionPerformed)
        {
            // For ActionPerformed the sender is the InputAction itself, so its active control
            // gives the device that triggered it.
            InputDevice d = ((InputAction)obj).activeControl.device;
            lastUsedDevice = d;
        }
    }

    void LateUpdate()
    {
        PointerUpdate();
    }

    #endregion

    #region METHODS

    void PointerUpdate()
    {
        // The threshold is 0.1 screen pixels. Since lastPointerPosition starts at zero, the first
        // frame counts as moving whenever the pointer is away from the origin.
        isPointerMoving = Vector3.Distance(lastPointerPosition, PointerPosition) > 0.1f;
        lastPointerPosition = PointerPosition;
        // Unscaled time keeps the idle timer running while timeScale is zero.
        if (isPointerMoving) timeSinceLastPointerMovement = 0f;
        else timeSinceLastPointerMovement += Time.unscaledDeltaTime;
    }

    #endregion
}
