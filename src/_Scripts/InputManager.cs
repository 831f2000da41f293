using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

using MEC;

/// <summary>
/// A layer of normalcy over <see cref="InputSystem"/> to reestablish (what I call it) the "normal" Input APIs.<br/>
/// This "normal" exemplifies that this layer will resemble <see cref="UnityEngine.Input"/> the closest.<br/>
/// This will manage <see cref="Input"/> between <see cref="Keyboard"/>, <see cref="Mouse"/>, and <see cref="DualShock4GamepadHID"/>.
/// </summary>
public static class InputManager
{
    // Properties
    // ...................................................................................................
    public static InputActions inputActions { get; internal set; }

    /// <summary>
    /// Runs on first use of InputManager, and every action map stays enabled from then on.
    /// </summary>
    static InputManager()
    {
        inputActions = new InputActions();
        inputActions.Enable();
    }

    // Backend
    // ...................................................................................................
    internal static void OnAnyMainInputDown(InputAction.CallbackContext obj)
    {
        onAnyMainInputDown?.Invoke(obj);
    }

    /// <summary>
    /// Polling counterpart of onAnyMainInputDown over the same actions. triggered is true only in
    /// the frame an action performed.
    /// </summary>
    public static bool OnAnyMainInputDownLegacy
    {
        get
        {
            return UI.Actions.PauseMenu.triggered ||
                   UI.Actions.StatisticsMenu.triggered ||
                   UI.Actions.Inventory.triggered ||
                   UI.Actions.Map.triggered ||
                   UI.Actions.HelpMenu.triggered ||
                   Player.Actions.Interact.triggered ||
                   Player.Actions.UseDoor.triggered;
        }
    }
    /// <summary>
    /// Player and UI actions are wired into this only by their static constructors. Those run on
    /// first access to InputManager.Player or InputManager.UI, and until then this event does not
    /// fire for those actions.
    /// </summary>
    public static Action<InputAction.CallbackContext> onAnyMainInputDown;

    // INPUT SUBAPIs
    // ...................................................................................................
    /// <summary>
    /// Mimics <see cref="Mouse"/>.
    /// </summary>
    public static class Mouse
    {
        static Mouse()
        {
        }

        public static InputActions.MouseActions Actions { get => inputActions.Mouse; }

        /// <summary>
        /// Returns true when the user presses the primary mouse button (typically the left-hand button) during the frame.
        /// </summary>
        public static bool LeftDown
        {
            get { return Actions.LeftButton.triggered; }
        }

        /// <summary>
        /// Returns true when the user releases the primary mouse button (normally the left mouse button) during the frame.
        /// </summary>
        public static bool LeftUp
        {
            // Uses the legacy Input class, which throws unless the old input handling is enabled
            // alongside the Input System.
            get { return UnityEngine.Input.GetMouseButtonUp(0); }
        }

        /// <summary>
        /// Returns true when the user presses the middle mouse button during the frame.
        /// </summary>
        public static bool MiddleDown
        {
            get { return Actions.MiddleButton.triggered; }
        }

        /// <summary>
        /// Returns true when the user presses the secondary mouse button (typically the right-hand button) during the frame.
        /// </summary>
        public static bool RightDown
        {
            get { return Actions.RightButton.triggered; }
        }

        /// <summary>
        /// Returns true when the user releases the secondary mouse button (normally the right mouse button) during the frame.
        /// </summary>
        public static bool RightUp
        {
            get { return UnityEngine.Input.GetMouseButtonUp(1); }
        }

        /// <summary>
        /// The Scroll value returned through the Mouse API is a sum of mouse scroll values in this frame. 
        /// In macOS/Unity Editor and Windows, the scroll wheel returns repeated value multiple times with one physical mouse scroll event. 
        /// Thus, we must divide the value by 120 (historically the scroll wheel returns 120 value when it's rotated by 15 degree).
        /// </summary>
        public static int Scroll
        {
            // The cast applies before the division, so this is integer division truncating toward
            // zero. 240 gives 2, -120 gives -1, and 60 gives 0.
            get { return (int)Actions.Scroll.ReadValue<Vector2>().y / 120; }
        }
        
        public static class Virtual
        {
            public static InputActions.VirtualMouseActions Actions { get => inputActions.VirtualMouse; }
        }
    }

    /// <summary>
    /// Addresses the needs of <see cref="UnityEngine.Input"/> system frame-related, and universal events from a centralized hub.
    /// </summary>
    public static class System
    {
        static System()
        {
        }

        public static InputActions.SystemActions Actions { get => inputActions.System; }
    }

    /// <summary>
    /// Delivers events for <see cref="DevelopmentConsole"/> w/ <see cref="InputSystem"/>.<br/>
    /// To help address in <see cref="InputEvent"/> what was already done in <see cref="System"/>.
    /// </summary>
    public static class DevelopmentConsole
    {
        static DevelopmentConsole()
        {
        }

        public static InputActions.DevelopmentConsoleActions Actions { get => inputActions.DevelopmentConsole; }
    }

    /// <summary>
    /// Mimics <see cref="EasyInput.Player"/>.
    /// </summary>
    public static class Player
    {
        static Player()
        {
            // These handlers are attached only once Player is first accessed.
            Actions.Interact.performed += InputManager.OnAnyMainInputDown;
            Actions.UseDoor.performed += InputManager.OnAnyMainInputDown;
        }

        public static InputActions.PlayerActions Actions { get => inputActions.Player; }

        /// <summary>
        /// Returns the two axis values of the left joystick, as a Vector2 (representing x, y).
        /// </summary>
        public static Vector2 Movement
        {
            get { return Actions.Movement.ReadValue<Vector2>(); }
        }

        internal static float SprintRaw
        {
            get { return Actions.Sprint.ReadValue<float>(); }
        }

        /// <summary>
        /// Returns if the sprint button was triggered.
        /// </summary>
        public static bool Sprint
        {
            get { return SprintRaw > 0; }
        }

        internal static float JumpRaw
        {
            get { return Actions.Jump.ReadValue<float>(); }
        }

        /// <summary>
        /// Returns if the jump button was triggered, is for jumping upwards.
        /// </summary>
        public static bool Jump
        {
            // The -0.5 split separates Jump from DropJump, and at exactly -0.5 neither is true.
            get { return JumpRaw > 0 && Movement.y > -0.5f; }
        }
        
        /// <summary>
        /// Returns if the jump + the down <see cref="Movement"/> is pressed/held.<br/>
        /// Is for dropping below. <br/>
        /// When moving down, it can conflict with <see cref="Jump"/>.
        /// </summary>
        public static bool DropJump
        {
            get { return JumpRaw > 0 && Movement.y < -0.5f; }
        }
        
        /// <summary>
        /// Pressing one time meaning down <see cref="Player.Actions.Interact"/> w/o delay, not holding,
        /// Start of a button press
        /// Similar to <see cref="Input.GetKeyDown"/>
        /// </summary>
        public static bool LegacyOnInteractDown
        {
            get { return Actions.Interact.triggered; }
        }
        public static bool LegacyOnInteractHold
        {
            // Counts as held once the value exceeds 0.4.
            get { return Actions.Interact.ReadValue<float>() > 0.4f; }
        }
        public static bool LegacyOnUseDoorDown
        {
            get { return Actions.UseDoor.triggered; }
        }
    }

    public static class UI
    {
        private static CoroutineHandle useInputHandle;

        static UI()
        {
            Actions.PauseMenu.performed += InputManager.OnAnyMainInputDown;
            Actions.StatisticsMenu.performed += InputManager.OnAnyMainInputDown;
            Actions.Inventory.performed += InputManager.OnAnyMainInputDown;
            Actions.Map.performed += InputManager.OnAnyMainInputDown;
            Actions.HelpMenu.performed += InputManager.OnAnyMainInputDown;
        }

        public static InputActions.UIActions Actions { get => inputActions.UI; }

        public static bool MoveItem
        {
            get { return Player.Sprint; }
        }

        /// <summary>
        /// False during the frame after UseInputEvent, so handlers can skip an input that was
        /// already consumed.
        /// </summary>
        public static bool IsInputEventValid => !useInputHandle.IsRunning;

        public static void UseInputEvent()
        {
            // Delay queues a new one-frame wait behind a running one instead of replacing it, so
            // repeated calls extend the blocked window.
            useInputHandle = Timing.RunCoroutineSingleton(UseInputEventWork(), useInputHandle, Segment.Update, SingletonBehavior.Delay);
        }
        private static IEnumerator<float> UseInputEventWork()
        {
            yield return Timing.WaitForOneFrame;
        }
    }

    public static class Camera
    {
        public static InputActions.CameraActions Actions { get => inputActions.Camera; }

        public static bool Activator
        {
            // Any positive value counts as held.
            get { return Actions.Activator.ReadValue<float>() > 0f; }
        }
        public static bool Multiplier
        {
            get { return Actions.Multiplier.ReadValue<float>() > 0f; }
        }
    }

    public static class Inventory
    {
        public static InputActions.InventoryActions Actions { get => inputActions.Inventory; }
    }
}
