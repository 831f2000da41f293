/*
 * Builds eight named action maps in code and binds each action to keyboard or mouse paths in the
 * constructor; Enable then switches all maps on at once. Callers reach an action through a per-map
 * struct property such as Player or UI, which wraps this object and returns the InputAction
 * instances held in its readonly fields. Listeners added through one copy of a struct are
 * therefore seen through any other. Several maps share controls, so with every map enabled one key
 * or button can trigger actions in more than one map.
 */
using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions, as the Input System generates them from the game's input asset:
/// one map per <see cref="InputManager"/> sub-API, with keyboard and mouse bindings.
/// </summary>
public class InputActions
{
    // Maps
    // ...................................................................................................
    private readonly InputActionMap m_Mouse = new InputActionMap("Mouse");
    /// <summary>
    /// The VirtualMouse map gets no actions in the constructor, so enabling it binds nothing, and
    /// its struct exposes only the map itself.
    /// </summary>
    private readonly InputActionMap m_VirtualMouse = new InputActionMap("VirtualMouse");
    private readonly InputActionMap m_System = new InputActionMap("System");
    private readonly InputActionMap m_DevelopmentConsole = new InputActionMap("DevelopmentConsole");
    private readonly InputActionMap m_Player = new InputActionMap("Player");
    private readonly InputActionMap m_UI = new InputActionMap("UI");
    private readonly InputActionMap m_Camera = new InputActionMap("Camera");
    private readonly InputActionMap m_Inventory = new InputActionMap("Inventory");

    /// <summary>
    /// Every action is added while its map is still disabled; nothing here enables a map, so no
    /// action reports input until Enable, or a map's own Enable, is called.
    /// </summary>
    public InputActions()
    {
        // Mouse
        m_Mouse_LeftButton = m_Mouse.AddAction("LeftButton", InputActionType.Button, "<Mouse>/leftButton");
        m_Mouse_MiddleButton = m_Mouse.AddAction("MiddleButton", InputActionType.Button, "<Mouse>/middleButton");
        m_Mouse_RightButton = m_Mouse.AddAction("RightButton", InputActionType.Button, "<Mouse>/rightButton");
        // PassThrough skips the Button press-and-release logic: performed fires on every change of
        // the mouse's scroll Vector2. The same scroll also drives Camera.ZoomIn and ZoomOut
        // through their scroll/up and scroll/down bindings.
        m_Mouse_Scroll = m_Mouse.AddAction("Scroll", InputActionType.PassThrough, "<Mouse>/scroll");

        // System
        m_System_Accept = m_System.AddAction("Accept", InputActionType.Button, "<Keyboard>/enter");
        m_System_Decline = m_System.AddAction("Decline", InputActionType.Button, "<Keyboard>/backspace");
        // Escape is bound here, in DevelopmentConsole.Exit and in UI.PauseMenu; with all three
        // maps enabled, one press triggers each of these actions.
        m_System_Exit = m_System.AddAction("Exit", InputActionType.Button, "<Keyboard>/escape");
        m_System_Screenshot = m_System.AddAction("Screenshot", InputActionType.Button, "<Keyboard>/f12");

        // DevelopmentConsole
        m_DevelopmentConsole_Exit = m_DevelopmentConsole.AddAction("Exit", InputActionType.Button, "<Keyboard>/escape");
        // Backquote is ToggleState's only binding. The arrow keys below are also Player.Movement's
        // arrow composite, so with both maps enabled, pressing up both triggers PreviousCommand
        // and changes Movement's value.
        m_DevelopmentConsole_ToggleState = m_DevelopmentConsole.AddAction("ToggleState", InputActionType.Button, "<Keyboard>/backquote");
        m_DevelopmentConsole_PreviousCommand = m_DevelopmentConsole.AddAction("PreviousCommand", InputActionType.Button, "<Keyboard>/upArrow");
        m_DevelopmentConsole_NextCommand = m_DevelopmentConsole.AddAction("NextCommand", InputActionType.Button, "<Keyboard>/downArrow");

        // Player
        m_Player_Movement = m_Player.AddAction("Movement", InputActionType.Value);
        // A 2DVector composite turns four keys into one Vector2. In the default DigitalNormalized
        // mode, W alone gives (0, 1), W plus D gives about (0.71, 0.71) rather than (1, 1), and W
        // plus S cancels to (0, 0).
        m_Player_Movement.AddCompositeBinding("2DVector")
            .With("Up", "<Keyboard>/w")
            .With("Down", "<Keyboard>/s")
            .With("Left", "<Keyboard>/a")
            .With("Right", "<Keyboard>/d");
        // A second composite on the same Value action, so the arrow keys feed Movement alongside
        // WASD rather than through a separate action.
        m_Player_Movement.AddCompositeBinding("2DVector")
            .With("Up", "<Keyboard>/upArrow")
            .With("Down", "<Keyboard>/downArrow")
            .With("Left", "<Keyboard>/leftArrow")
            .With("Right", "<Keyboard>/rightArrow");
        m_Player_Sprint = m_Player.AddAction("Sprint", InputActionType.Button, "<Keyboard>/leftShift");
        m_Player_Jump = m_Player.AddAction("Jump", InputActionType.Button, "<Keyboard>/space");
        m_Player_Interact = m_Player.AddAction("Interact", InputActionType.Button, "<Keyboard>/e");
        m_Player_UseDoor = m_Player.AddAction("UseDoor", InputActionType.Button, "<Keyboard>/f");
        // The left mouse button is also Mouse.LeftButton, so with both maps enabled a click
        // triggers both actions; J gives Attack a keyboard-only route.
        m_Player_Attack = m_Player.AddAction("Attack", InputActionType.Button, "<Mouse>/leftButton");
        m_Player_Attack.AddBinding("<Keyboard>/j");
        m_Player_Sleep = m_Player.AddAction("Sleep", InputActionType.Button, "<Keyboard>/z");

        // UI
        m_UI_PauseMenu = m_UI.AddAction("PauseMenu", InputActionType.Button, "<Keyboard>/escape");
        m_UI_StatisticsMenu = m_UI.AddAction("StatisticsMenu", InputActionType.Button, "<Keyboard>/c");
        m_UI_Inventory = m_UI.AddAction("Inventory", InputActionType.Button, "<Keyboard>/tab");
        m_UI_Inventory.AddBinding("<Keyboard>/i");
        m_UI_Map = m_UI.AddAction("Map", InputActionType.Button, "<Keyboard>/m");
        m_UI_HelpMenu = m_UI.AddAction("HelpMenu", InputActionType.Button, "<Keyboard>/h");
        m_UI_QuestMenu = m_UI.AddAction("QuestMenu", InputActionType.Button, "<Keyboard>/q");
        m_UI_SwitchVisibleQuest = m_UI.AddAction("SwitchVisibleQuest", InputActionType.Button, "<Keyboard>/r");

        // Camera
        m_Camera_Activator = m_Camera.AddAction("Activator", InputActionType.Button, "<Keyboard>/leftCtrl");
        m_Camera_Multiplier = m_Camera.AddAction("Multiplier", InputActionType.Button, "<Keyboard>/leftAlt");
        m_Camera_ZoomIn = m_Camera.AddAction("ZoomIn", InputActionType.Button, "<Keyboard>/equals");
        // Read as a Button, the scroll's up axis counts as pressed once its value passes the press
        // point, so a wheel step up acts like a press of the equals key.
        m_Camera_ZoomIn.AddBinding("<Mouse>/scroll/up");
        m_Camera_ZoomOut = m_Camera.AddAction("ZoomOut", InputActionType.Button, "<Keyboard>/minus");
        m_Camera_ZoomOut.AddBinding("<Mouse>/scroll/down");

        // Inventory
        m_Inventory_Use = m_Inventory.AddAction("Use", InputActionType.Button, "<Mouse>/rightButton");
        // The right mouse button is shared with Mouse.RightButton, in the same way the left button
        // is shared between Mouse.LeftButton and Player.Attack.
        m_Inventory_Use.AddBinding("<Keyboard>/u");
        m_Inventory_Split = m_Inventory.AddAction("Split", InputActionType.Button, "<Keyboard>/x");
        m_Inventory_Discard = m_Inventory.AddAction("Discard", InputActionType.Button, "<Keyboard>/g");
    }

    /// <summary>
    /// Turns on all eight maps in declaration order. To leave one group off, call Get() on its
    /// struct and disable that map afterwards, since calling this again turns every map back on.
    /// </summary>
    public void Enable()
    {
        m_Mouse.Enable();
        m_VirtualMouse.Enable();
        m_System.Enable();
        m_DevelopmentConsole.Enable();
        m_Player.Enable();
        m_UI.Enable();
        m_Camera.Enable();
        m_Inventory.Enable();
    }

    // Mouse
    private readonly InputAction m_Mouse_LeftButton;
    private readonly InputAction m_Mouse_MiddleButton;
    private readonly InputAction m_Mouse_RightButton;
    private readonly InputAction m_Mouse_Scroll;
    /// <summary>
    /// Each per-map struct holds only a reference to the owning InputActions, so copying it is
    /// cheap and every property reads the wrapper's field at the moment of the call.
    /// </summary>
    public struct MouseActions
    {
        private InputActions m_Wrapper;
        public MouseActions(InputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction LeftButton => m_Wrapper.m_Mouse_LeftButton;
        public InputAction MiddleButton => m_Wrapper.m_Mouse_MiddleButton;
        public InputAction RightButton => m_Wrapper.m_Mouse_RightButton;
        public InputAction Scroll => m_Wrapper.m_Mouse_Scroll;
        /// <summary>
        /// Returns the whole map, so a caller can enable, disable or subscribe to one group without
        /// touching the other maps.
        /// </summary>
        public InputActionMap Get() { return m_Wrapper.m_Mouse; }
    }
    /// <summary>
    /// A new struct is made on each access, but it only forwards to this object's fields, so
    /// repeated calls such as Mouse.LeftButton return the same InputAction.
    /// </summary>
    public MouseActions Mouse => new MouseActions(this);

    // VirtualMouse
    public struct VirtualMouseActions
    {
        private InputActions m_Wrapper;
        public VirtualMouseActions(InputActions wrapper) { m_Wrapper = wrapper; }
        public InputActionMap Get() { return m_Wrapper.m_VirtualMouse; }
    }
    public VirtualMouseActions VirtualMouse => new VirtualMouseActions(this);

    // System
    private readonly InputAction m_System_Accept;
    private readonly InputAction m_System_Decline;
    private readonly InputAction m_System_Exit;
    private readonly InputAction m_System_Screenshot;
    public struct SystemActions
    {
        private InputActions m_Wrapper;
        public SystemActions(InputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction Accept => m_Wrapper.m_System_Accept;
        public InputAction Decline => m_Wrapper.m_System_Decline;
        public InputAction Exit => m_Wrapper.m_System_Exit;
        public InputAction Screenshot => m_Wrapper.m_System_Screenshot;
        public InputActionMap Get() { return m_Wrapper.m_System; }
    }
    public SystemActions System => new SystemActions(this);

    // DevelopmentConsole
    private readonly InputAction m_DevelopmentConsole_Exit;
    private readonly InputAction m_DevelopmentConsole_ToggleState;
    private readonly InputAction m_DevelopmentConsole_PreviousCommand;
    private readonly InputAction m_DevelopmentConsole_NextCommand;
    public struct DevelopmentConsoleActions
    {
        private InputActions m_Wrapper;
        public DevelopmentConsoleActions(InputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction Exit => m_Wrapper.m_DevelopmentConsole_Exit;
        public InputAction ToggleState => m_Wrapper.m_DevelopmentConsole_ToggleState;
        public InputAction PreviousCommand => m_Wrapper.m_DevelopmentConsole_PreviousCommand;
        public InputAction NextCommand => m_Wrapper.m_DevelopmentConsole_NextCommand;
        public InputActionMap Get() { return m_Wrapper.m_DevelopmentConsole; }
    }
    public DevelopmentConsoleActions DevelopmentConsole => new DevelopmentConsoleActions(this);

    // Player
    private readonly InputAction m_Player_Movement;
    private readonly InputAction m_Player_Sprint;
    private readonly InputAction m_Player_Jump;
    private readonly InputAction m_Player_Interact;
    private readonly InputAction m_Player_UseDoor;
    private readonly InputAction m_Player_Attack;
    private readonly InputAction m_Player_Sleep;
    public struct PlayerActions
    {
        private InputActions m_Wrapper;
        public PlayerActions(InputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction Movement => m_Wrapper.m_Player_Movement;
        public InputAction Sprint => m_Wrapper.m_Player_Sprint;
        public InputAction Jump => m_Wrapper.m_Player_Jump;
        public InputAction Interact => m_Wrapper.m_Player_Interact;
        public InputAction UseDoor => m_Wrapper.m_Player_UseDoor;
        public InputAction Attack => m_Wrapper.m_Player_Attack;
        public InputAction Sleep => m_Wrapper.m_Player_Sleep;
        public InputActionMap Get() { return m_Wrapper.m_Player; }
    }
    public PlayerActions Player => new PlayerActions(this);

    // UI
    private readonly InputAction m_UI_PauseMenu;
    private readonly InputAction m_UI_StatisticsMenu;
    private readonly InputAction m_UI_Inventory;
    private readonly InputAction m_UI_Map;
    private readonly InputAction m_UI_HelpMenu;
    private readonly InputAction m_UI_QuestMenu;
    private readonly InputAction m_UI_SwitchVisibleQuest;
    public struct UIActions
    {
        private InputActions m_Wrapper;
        public UIActions(InputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction PauseMenu => m_Wrapper.m_UI_PauseMenu;
        public InputAction StatisticsMenu => m_Wrapper.m_UI_StatisticsMenu;
        public InputAction Inventory => m_Wrapper.m_UI_Inventory;
        public InputAction Map => m_Wrapper.m_UI_Map;
        public InputAction HelpMenu => m_Wrapper.m_UI_HelpMenu;
        public InputAction QuestMenu => m_Wrapper.m_UI_QuestMenu;
        public InputAction SwitchVisibleQuest => m_Wrapper.m_UI_SwitchVisibleQuest;
        public InputActionMap Get() { return m_Wrapper.m_UI; }
    }
    public UIActions UI => new UIActions(this);

    // Camera
    private readonly InputAction m_Camera_Activator;
    private readonly InputAction m_Camera_Multiplier;
    private readonly InputAction m_Camera_ZoomIn;
    private readonly InputAction m_Camera_ZoomOut;
    public struct CameraActions
    {
        private InputActions m_Wrapper;
        public CameraActions(InputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction Activator => m_Wrapper.m_Camera_Activator;
        public InputAction Multiplier => m_Wrapper.m_Camera_Multiplier;
        public InputAction ZoomIn => m_Wrapper.m_Camera_ZoomIn;
        public InputAction ZoomOut => m_Wrapper.m_Camera_ZoomOut;
        public InputActionMap Get() { return m_Wrapper.m_Camera; }
    }
    public CameraActions Camera => new CameraActions(this);

    // Inventory
    private readonly InputAction m_Inventory_Use;
    private readonly InputAction m_Inventory_Split;
    private readonly InputAction m_Inventory_Discard;
    public struct InventoryActions
    {
        private InputActions m_Wrapper;
        public InventoryActions(InputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction Use => m_Wrapper.m_Inventory_Use;
        public InputAction Split => m_Wrapper.m_Inventory_Split;
        public InputAction Discard => m_Wrapper.m_Inventory_Discard;
        public InputActionMap Get() { return m_Wrapper.m_Inventory; }
    }
    public InventoryActions Inventory => new InventoryActions(this);
}
