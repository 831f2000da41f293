/*
 * Player melee and bow attack controller, kept as a static single instance for other scripts. The
 * attack input passes through the IsAllowed gate into TriggerAttack, which sets the animator's
 * "attacking" flag and playback speed from the equipped weapon. Named callbacks such as
 * attackTrue, attackFalse, the cooldown setters, ThowItem and SetBowStringFollowHand then drive
 * weapon damage windows, throws and bow string tracking. Update and StopAttack reset the flags and
 * animator whenever sprinting starts or the animator flag is cleared. A 0.05 s repeating cycle
 * swaps the generic weapon to the equipped item when no dedicated weapon matches it.
 */
using System;
using System.Collections.Generic;
using VelsaVel.EasyAudio;
using VelsaVel.EasyInventory;
using VelsaVel.Utilities;
using MEC;
using UnityEngine;

public class PlayerAttack : MonoBehaviour
{
    /// <summary>
    /// Reads the instance with no null check, so it needs an instance that has already run Awake.
    /// DamageValue, by contrast, returns 0 when there is none.
    /// </summary>
    public static bool IsAttacking => instance.attacking;
    public static int DamageValue => instance != null ? instance.attackDamage : 0;

    public static bool IsFlamableWeaponActive => PlayerItemsManager.IsAnyItemActive(ItemNameID.FlamingSword, ItemNameID.LitFireArrow);
    
    [SerializeField]
    protected PlayerWeapon genericWeapon;
    private PlayerWeapon[] allWeapons;
    private PlayerWeaponBow[] allBowWeapons;

    [Space(4)]
    protected int attackDamage = 10;
    /// <summary>
    /// True means a new attack may begin, and IsAllowed requires it. attackCooldownFalse clears it
    /// while an attack plays, and StopAttack and attackCooldownTrue set it again.
    /// </summary>
    protected bool attackCooldown = true;

    [Space(10)]
    [SerializeField]
    protected PlayerAttack.AudioGroup[] audioGroups = new PlayerAttack.AudioGroup[0];
    
    
    private static PlayerAttack instance;
    /// <summary>
    /// Shared with PlayerArrow, which reads it and increments it once per arrow for sprite sorting.
    /// </summary>
    internal static int currentProjectileOrder = 0;
    public static Action onAttackImpact;

    [Space(10)]
    [SerializeField]
    protected Transform hand;

    protected bool attacking;

    protected CoroutineHandle bowUpdateHandle;

    /// <summary>
    /// Searches children including inactive ones, because the true argument is passed. The search
    /// repeats on each access while the cached array is null or empty.
    /// </summary>
    private PlayerWeapon[] SafeAllWeapons
    {
        get
        {
            if(allWeapons.IsNullOrEmpty())
                allWeapons = GetComponentsInChildren<PlayerWeapon>(true);
            return allWeapons;
        }
    }

    private PlayerWeaponBow[] SafeAllBowWeapons 
    {
        get
        {
            if(allBowWeapons.IsNullOrEmpty())
                allBowWeapons = GetComponentsInChildren<PlayerWeaponBow>(true);
            return allBowWeapons;
        }
    }

    /// <summary>
    /// Every condition must hold. No UI or tooltip is open, the player is alive, allowed to act and
    /// not sprinting, some weapon can attack, the cooldown flag is set and no attack is in
    /// progress.
    /// </summary>
    private bool IsAllowed => !UIManager.IsAnyUIActive && GameInfo.playerAlive && GameInfo.playerScript.IsAllowed 
                            && !GameInfo.playerScript.sprinting && this.SafeAllWeapons.IsAnyAbleToAttack() && this.attackCooldown 
                                                                                                           && !this.attacking && !TooltipManager.IsVisible;

    /// <summary>
    /// Becomes the animator speed during an attack. A UseSpeed of 1.5 plays the attack 1.5 times
    /// faster, while 0, a negative value or no equipped weapon falls back to 1.
    /// </summary>
    protected float EquipedWeaponItemUseSpeed
    {
        get
        {
            Item equipedWeaponItem = PlayerInventory.EquipedWeaponItem;
            if (equipedWeaponItem != null)
            {
                float itemUseSpeed = equipedWeaponItem.Details.GetValue(ItemValueType.UseSpeed);
                if (itemUseSpeed > 0)
                {
                    return itemUseSpeed;
                }
            }
            
            return 1;
        }
    }

    protected void Awake()
    {
        instance = this;
        // Runs the weapon check 20 times a second instead of every frame.
        InvokeRepeating("CustomUpdateCycle", 0.05f, 0.05f);
        InputManager.Player.Actions.Attack.performed += OnAttackInputDown;
    }

    protected void OnDestroy()
    {
        // Unsubscribes from the input event so a destroyed instance is not called later.
        InputManager.Player.Actions.Attack.performed -= OnAttackInputDown;
    }
    
    protected void OnAttackInputDown(UnityEngine.InputSystem.InputAction.CallbackContext obj)
    {
        if (IsAllowed)
        {
            TriggerAttack();
        }
    }

    protected void Start()
    {
        CheckWeapon();
    }
    
    private void CheckWeapon()
    {
        ItemDetails itemDetails = PlayerInventory.EquipedWeaponItem?.Details;
        
        float attackDamage = itemDetails?.GetValue(ItemValueType.AttackDamage) ?? 0;
        this.attackDamage = (int)attackDamage; 
    }

    protected void CustomUpdateCycle()
    {
        GenericWeaponCheck();
    }

    protected void GenericWeaponCheck()
    {
        // If no PlayerWeapon child handles the equipped item's name ID, the generic weapon takes
        // that item instead.
        ItemNameID equippedWeaponItemNameID = PlayerInventory.EquipedWeaponItem.TryGetItemNameID();
        if (!SafeAllWeapons.IsAnyOfNameID(equippedWeaponItemNameID))
        {
            genericWeapon.ChangeItem(equippedWeaponItemNameID);
        }
    }

    protected void Update()
    {
        if (GameInfo.playerScript.sprinting)
        {
            StopAttack();
        }
        
        // Handles the case where the animator's flag was cleared while the script still thinks an
        // attack or cooldown is active. The state is reset so the next attack is not blocked.
        if ((this.attacking || !this.attackCooldown) && !GameInfo.playerAnimator.GetBool("attacking"))
        {
            StopAttack();
        }
    }

    protected void TriggerAttack()
    {
        // Refreshes damage from the currently equipped weapon before every swing.
        CheckWeapon();

        GameInfo.playerAnimator.speed = EquipedWeaponItemUseSpeed;
        GameInfo.playerAnimator.SetBool("attacking", true);
    }

    public void StopAttack()
    {
        this.attacking = false;
        this.attackCooldown = true;

        GameInfo.playerAnimator.speed = 1;
        GameInfo.playerAnimator.SetBool("attacking", false);
    }

    protected void attackTrue()
    {
        // A sprinting player never opens a damage window. Otherwise every weapon, active or not,
        // is told to start dealing damage.
        if (!GameInfo.playerScript.sprinting)
        {
            foreach (PlayerWeapon playerWeapon in SafeAllWeapons)
            {
                if (playerWeapon != null)
                {
                    playerWeapon.TriggerDamageStart();
                }
            }

            this.attacking = true;
            
            AchievmentCheck();
        }
    }

    protected void AchievmentCheck()
    {
        if (PlayerItemsManager.IsItemActive(ItemNameID.Crowbar))
        {
            StatsAndAchievements.getInstance.usedCrowBar = true;
        }
    }
    
    [Serializable]
    public class AudioGroup
    {
        /// <summary>
        /// Custom is -1, and the other values run from 0 to 11.
        /// </summary>
        public enum Type
        {
            Custom = -1,
            Generic = 0,
            Hatchet = 1,
            Sword = 2,
            Falchion = 3,
            WarAxe = 4,
            WoodenSword = 5,
            Pickaxe = 6,
            Net = 7,
            Scythe = 8,
            Tomahawk = 9,
            Slice = 10,
            Bamboo = 11,
        }
        
        [Space(4)]
        [SerializeField]
        protected float volume = 0.7f;

        [SerializeField]
        protected Type type;
        
        [SerializeField]
        protected AudioClip[] clips = new AudioClip[0];

        public string Name => type.ToString();
        
        public bool IsType(Type type)
        {
            return this.type == type;
        }

        public void PlayRandomClip()
        {
            EasyAudioCore.PlayClip(clips.RandomItem(), volume, VelsaVel.EasyAudio.AudioType.Default, 1f, true, false, "");
        }

        public void PlayRandomClip(Vector3 position)
        {
            EasyAudioCore.PlayClip(clips.RandomItem(), volume, atPosition: position);
        }
        
        public void PlayRandomClip(Transform transform)
        {
            EasyAudioCore.PlayClip(clips.RandomItem(), volume, parent: transform);
        }
    }
    
    protected void PlayAttackAudio()
    {
    }

    /// <summary>
    /// Forwards to TriggerAction on every weapon, skipping null entries.
    /// </summary>
    internal void ThowItem()
    {
        foreach (PlayerWeapon playerWeapon in SafeAllWeapons)
        {
            if (playerWeapon != null)
            {
                playerWeapon.TriggerAction();
            }
        }
    }

    protected void attackFalse()
    {
        foreach (PlayerWeapon playerWeapon in SafeAllWeapons)
        {
            if (playerWeapon != null)
            {
                playerWeapon.TriggerDamageEnd();
            }
        }

        this.attacking = false;
    }

    /// <summary>
    /// Clearing this flag blocks IsAllowed until attackCooldownTrue or StopAttack sets it again.
    /// </summary>
    private void attackCooldownFalse()
    {
        attackCooldown = false;
    }

    /// <summary>
    /// Ends the animation state too, resetting the animator speed to 1 and clearing the flag.
    /// </summary>
    private void attackCooldownTrue()
    {
        attackCooldown = true;

        GameInfo.playerAnimator.speed = 1;
        GameInfo.playerAnimator.SetBool("attacking", false);
    }
    
    /// <summary>
    /// A positive value starts the string tracking, and zero or a negative value stops it.
    /// </summary>
    protected void SetBowStringFollowHand(int value)
    {
        if (value > 0)
        {
            StartBowUpdate();
        }
        else
        {
            StopBowUpdate();
        }
    }

    protected void StartBowUpdate()
    {
        // Overwrite kills any BowUpdate already running under this handle, so only one copy tracks
        // the hand.
        bowUpdateHandle = Timing.RunCoroutineSingleton(BowUpdate(), bowUpdateHandle, Segment.Update, SingletonBehavior.Overwrite);
    }

    protected void StopBowUpdate()
    {
        // After the coroutine is killed, each bow string returns to its center position.
        Timing.KillCoroutines(bowUpdateHandle);
        foreach (PlayerWeaponBow playerWeaponBow in SafeAllBowWeapons)
        {
            if (playerWeaponBow != null)
            {
                playerWeaponBow.ResetStringCenterPosition();
            }
        }
    }

    /// <summary>
    /// Each frame, moves the string center of every bow to the hand's world position. It runs until
    /// StopBowUpdate kills it.
    /// </summary>
    protected IEnumerator<float> BowUpdate()
    {
        while (true)
        {
            foreach (PlayerWeaponBow playerWeaponBow in SafeAllBowWeapons)
            {
                if (playerWeaponBow != null)
                {
                    playerWeaponBow.SetStringCenterPosition(hand.position);
                }
            }
            yield return Timing.WaitForOneFrame;
        }
    }
    
    internal static void StopAttacking()
    {
        instance?.StopAttack();
    }

    /// <summary>
    /// Plays a random clip from every group of the given type, so two groups of one type both play.
    /// Nothing happens without an instance or groups.
    /// </summary>
    internal static void PlayAudio(AudioGroup.Type type, Transform transform = null)
    {
        if (instance != null && !instance.audioGroups.IsNullOrEmpty())
        {
            foreach (AudioGroup audioGroup in instance.audioGroups)
            {
                if (audioGroup != null && audioGroup.IsType(type))
                {
                    audioGroup.PlayRandomClip(transform);
                }
            }
        }
    }
}
