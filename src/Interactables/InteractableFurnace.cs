/*
 * Runs an interactable processor with input and output inventories. Awake builds FurnaceSlot
 * objects from prefabs under each inventory and gives each one this furnace. LateUpdate then ticks
 * every slot. Slot events arrive through OnSlotStartProcessing and
 * OnSlotFinishOrInterruptProcessing, which drive audio, animator speed, particles and linked
 * output items. Interacting toggles the shared furnace interface through FurnacesManager with
 * delayed open and close steps, and the nested Data class snapshots slot state and reapplies it
 * only to the furnace whose UniqueIdentifier value matches.
 */
using VelsaVel.EasyInventory;
using VelsaVel.EasyAudio;
using VelsaVel.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

public class InteractableFurnace : InteractableObject
{
    [SerializeField] protected string displayName = "Processor";
    [SerializeField] protected float delayTime = 0.1f;
    [SerializeField] protected bool pauseWhenNotProcessing = true;
    [SerializeField] protected bool pauseParticlesWhenNotProcessing = true;
    [Space(6)]
    [SerializeField] protected bool useNewSceneBasedSaveLoadSystem = false;

    [Space(6)]
    [SerializeField] protected FurnacesManager.Style style;
    [Space(6)]
    [SerializeField] protected bool animated = false;
    [SerializeField] protected Animator animator;
    [Space(6)]
    [SerializeField] protected bool particles = false;
    [SerializeField] protected ParticleSystem particleSystem;
    [Space(6)]
    [SerializeField] protected int inputSlotsCount = 1;
    [SerializeField] protected Inventory inputInventory;
    /// <summary>
    /// Read from the input slot prefab rather than from a spawned slot, so it reflects the prefab's
    /// Slot settings.
    /// </summary>
    internal ItemType[] InputSlotSupportedTypes => inputSlotPrefab.GetComponentInChildren<Slot>().SupportedTypes;
    [SerializeField] protected GameObject inputSlotPrefab;
    [Space(4)]
    [SerializeField] protected int outputSlotsCount = 1;
    [SerializeField] protected Inventory outputInventory;
    [SerializeField] protected GameObject outputSlotPrefab;

    [Space(6)]
    [SerializeField] protected AudioDefinition openAudioDefinition;
    [SerializeField] protected AudioDefinition closeAudioDefinition;

    #region INVENTORY

    private UniqueIdentifier uniqueID;

    /// <summary>
    /// Does nothing without a UniqueIdentifier. Otherwise it renames both inventories from the new
    /// GUID, so a value G gives "G-input" and "G-output".
    /// </summary>
    private void GenerateNewInstanceValues()
    {
        UniqueIdentifier guid = GetComponent<UniqueIdentifier>();
        if (guid != null)
        {
            guid.GenerateNewValue();
            EditorUndo.RecordUndo($"Generated new inventory names on {name}", InputInventory, OutputInventory);
            InputInventory.UniqueNameIdentifier = guid.Value + "-input";
            OutputInventory.UniqueNameIdentifier = guid.Value + "-output";
        }
    }

    /// <summary>
    /// The setter records undo and writes only when the name actually differs. With no inventory,
    /// the getter returns placeholder text and the setter does nothing.
    /// </summary>
    protected string InputInventorySaveName
    {
        get
        {
            return inputInventory == null ? "NO INVENTORY FOUND!" : inputInventory.UniqueNameIdentifier;
        }
        set
        {
            if (inputInventory != null && inputInventory.UniqueNameIdentifier != value)
            {
                EditorUndo.RecordUndo(inputInventory, $"Changed inventory name ID");
                inputInventory.UniqueNameIdentifier = value;
            }
        }
    }

    protected string OutputInventorySaveName
    {
        get
        {
            return outputInventory == null ? "NO INVENTORY FOUND!" : outputInventory.UniqueNameIdentifier;
        }
        set
        {
            if (outputInventory != null && outputInventory.UniqueNameIdentifier != value)
            {
                EditorUndo.RecordUndo(outputInventory, $"Changed inventory name ID");
                outputInventory.UniqueNameIdentifier = value;
            }
        }
    }

    #endregion

    #region PROPERTIES

    public string DisplayName => displayName;

    public Inventory InputInventory => inputInventory;

    public Inventory OutputInventory => outputInventory;

    public Vector2 ActiveProgress => allSlots.GetProgressFromFirstActive();

    /// <summary> Whether or not the scene has been fully loaded for more than a second. </summary>
    private bool IsInitialized => TimeManager.TimeSinceSceneFullyLoaded > 1f;

    /// <summary>
    /// True only when the player is at this furnace and some furnace interface is currently shown.
    /// </summary>
    private bool IsFocusedAndViewing => IsAtPlayer && FurnacesManager.IsAnyVisible;

    /// <summary>
    /// Caches the component on first use. Both this and Data require a UniqueIdentifier on the same
    /// GameObject.
    /// </summary>
    private string UniqueID
    {
        get
        {
            if (uniqueID == null)
            {
                uniqueID = GetComponent<UniqueIdentifier>();
            }

            return uniqueID.Value;
        }
    }

    #endregion

    #region MONOBEHAVIOUR

    // REGISTRATION

    List<FurnaceSlot> inputSlots = new();
    List<FurnaceSlot> outputSlots = new();
    List<FurnaceSlot> allSlots = new(); /// Both input and output combined.

    /// <summary>
    /// Slots must exist before LateStart runs 0.1 seconds later and before LateUpdate starts
    /// ticking them.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        InitializeRegistration();
        InitializeSlots();
        Invoke(nameof(LateStart), 0.1f);
    }

    protected void InitializeRegistration()
    {
        if (useNewSceneBasedSaveLoadSystem)
        {
            // When the flag is off, or no base scene is found (the null-conditional), no scene
            // registration happens.
            gameObject.TryGetBaseScene()?.RegisterProcessor(this);
        }
    }

    protected void InitializeSlots()
    {
        for (int i = 0; i < inputSlotsCount; i++)
        {
            // Both prefabs must carry a FurnaceSlot. allSlots ends up with inputs first, then
            // outputs, and LateUpdate and StopAllAudio walk it in that order.
            GameObject newSlot = Instantiate(inputSlotPrefab, inputInventory.transform, true);
            FurnaceSlot s = newSlot.GetComponent<FurnaceSlot>();
            s.Initialize(this);
            inputSlots.Add(s);
            allSlots.Add(s);
        }

        for (int i = 0; i < outputSlotsCount; i++)
        {
            GameObject newSlot = Instantiate(outputSlotPrefab, outputInventory.transform, true);
            FurnaceSlot s = newSlot.GetComponent<FurnaceSlot>();
            s.Initialize(this);
            outputSlots.Add(s);
            allSlots.Add(s);
        }
    }

    protected void Start()
    {
        FurnacesManager.Register(this);
    }

    /// <summary>
    /// Closing schedules LateClose, so cancelling it right away skips the close sound at startup.
    /// </summary>
    protected void LateStart()
    {
        SetActive(false);
        CancelInvoke(nameof(LateClose));
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        StopAllAudio();
    }

    /// <summary>
    /// Slots are ticked from here in allSlots order instead of through their own update loops.
    /// </summary>
    protected void LateUpdate()
    {
        if (!allSlots.NullOrEmpty())
        {
            foreach (FurnaceSlot s in allSlots)
            {
                if (s != null)
                {
                    s.CustomUpdate();
                }
            }
        }
    }

    #endregion

    #region CONTROL METHODS

    /// <param name="speed"> Use of speed controls is allowed, but not necessary. This will determine which appears on the animator. </param>
    protected void SetAnimatorSpeed(float speed)
    {
        if (animated && animator != null)
        {
            animator.speed = speed;
        }
    }

    /// <summary>
    /// Only emission is toggled, so particles already emitted finish their lifetime.
    /// </summary>
    protected void SetParticlesActive(bool active)
    {
        if (particles && particleSystem != null)
        {
            ParticleSystem.EmissionModule eM = particleSystem.emission;
            eM.enabled = active;
        }
    }

    #endregion

    #region INTERACTABLE OBJECT

    /// <summary>
    /// Acts as a toggle: if any furnace interface is open it closes this one, otherwise it opens
    /// this one.
    /// </summary>
    protected override void OnValidInteract()
    {
        base.OnValidInteract();

        // Check if the processor is visible anywhere right now.
        // If it's closed, open the current, otherwise close all.

        SetActive(!FurnacesManager.IsAnyVisible);
    }

    /// <summary>
    /// Leaving the trigger closes the interface so it cannot stay open away from the furnace.
    /// </summary>
    protected override void OnPlayerExit()
    {
        base.OnPlayerExit();

        // If it's visible, don't allow the object to wander too far away.
        if (FurnacesManager.IsAnyVisible)
        {
            SetActive(false);
        }
    }

    #endregion

    #region AUDIO/VISUAL METHODS

    /// <summary> Runs when a slot begins to process. Controls audio and animations. </summary>
    internal void OnSlotStartProcessing(FurnaceSlot slot)
    {
        TryPlayAudio(slot);
        SetAnimatorSpeed(1f);
        SetParticlesActive(true);
    }

    /// <summary> Runs when a slot stops or finishes processing, in order to cut off processing audio and, for example, return slot animation to an idle state. </summary>
    internal void OnSlotFinishOrInterruptProcessing(FurnaceSlot slot)
    {
        if (!slot.IsNullOrEmpty())
        {
            // Each valid linked item usable by the input slot types adds its ID and Value to the
            // output inventory at the furnace position.
            foreach (ItemDetails.LinkedItem link in slot.Item.Details.Linked)
            {
                if (link.IsValid() && link.IsAnyDependantTypeSupported(InputSlotSupportedTypes))
                {
                    // When the player is watching and the output slots have no room for the
                    // result, the first output slot's stack is moved to the player inventory and
                    // cleared to make space.
                    if (IsFocusedAndViewing && outputSlots.CapacityForIgnoreSupported(link.ID) <= 0)
                    {
                        PlayerInventory.Add(outputSlots[0].Item.ID, outputSlots[0].Item.Count);
                        outputSlots[0].Clear();
                    }

                    outputInventory.ForceAdd(link.ID, link.Value, transform.position);
                }
            }

            int count = 1;
            // Consumes one unit per call. For example, a slot of 3 drops to 2, and processing
            // effects keep running until it is empty.
            slot.RemoveCount(ref count);
        }

        // Effects stop only once the slot holds nothing, including when it was already empty on
        // entry.
        if (slot.IsNullOrEmpty())
        {
            StopAudio(slot);
            SetAnimatorSpeed(0f);
            SetParticlesActive(false);
        }
    }

    protected void TryPlayAudio(FurnaceSlot slot)
    {
        if (slot != null)
        {
            // Sound is played under the slot's own audio tag, so StopAudio can cut off that slot
            // alone.
            ItemSettingsManager.TryPlayProcessItemAudio(slot.Item.Details, slot.GetAudioTag(), transform.position);
        }
    }

    protected void StopAudio(FurnaceSlot slot)
    {
        EasyAudioCore.Stop(slot.GetAudioTag());
    }

    /// <summary>
    /// Called from OnDestroy so that no slot sound outlives the furnace.
    /// </summary>
    protected void StopAllAudio()
    {
        foreach (var s in allSlots)
        {
            StopAudio(s);
        }
    }

    #endregion

    #region OPEN/CLOSE METHODS

    /// <summary>
    /// Opening plays the open sound now and shows the interface after delayTime. Closing hides it
    /// now and plays the close sound after delayTime.
    /// </summary>
    public void SetActive(bool value)
    {
        if (value)
        {
            openAudioDefinition.Play(transform.position);
            Invoke(nameof(LateOpen), delayTime);
            return;
        }

        // Slots are put back under their own inventories before hiding.
        InputInventory.SetAllSlotsParent(InputInventory.transform);
        OutputInventory.SetAllSlotsParent(OutputInventory.transform);

        SetUserInterfaceActive(false);
        Invoke(nameof(LateClose), delayTime);
    }

    void LateOpen()
    {
        SetUserInterfaceActive(true);
    }

    void LateClose()
    {
        closeAudioDefinition.Play(transform.position);
    }

    void SetUserInterfaceActive(bool value)
    {
        SetInventoriesEnabled(value);

        // During the first second after the scene finishes loading, such as the close from
        // LateStart, only slots and inventories change and FurnacesManager is not told.
        if (IsInitialized)
        {
            FurnacesManager.SetActive(value, this, style);
        }
    }

    void SetInventoriesEnabled(bool value)
    {
        foreach (FurnaceSlot s in allSlots)
        {
            if (s != null)
            {
                s.gameObject.SetActiveSafe(value); 
            }
        }

        InputInventory.enabled = value;
        OutputInventory.enabled = value;
    }

    #endregion

    public void DiscardAllItems()
    {
        // Both inventories drop their contents at the furnace position.
        InputInventory.DiscardAll(transform.position);
        OutputInventory.DiscardAll(transform.position);
    }

    #region SAVE/LOAD

    /// <summary> For value storage during LoadingController.Transition calls. This MUST be re-created every time the processor is validly interacted with. </summary>
    [Serializable]
    public class Data
    {
        /// <summary>
        /// A null instance leaves every field null, and TryApply then does nothing.
        /// </summary>
        public Data(InteractableFurnace instance)
        {
            if (instance != null)
            {
                this.uniqueID = instance.UniqueID;
                this.slotsData = instance.allSlots.GetData();
                // Scenes on the legacy path share one constant ID instead of a per-scene one.
                this.uniqueSceneID = instance.useNewSceneBasedSaveLoadSystem ? instance.gameObject.GetBaseSceneUniqueID() : legacyUniqueSceneID;
            }
        }

        private string uniqueID;
        private List<FurnaceSlot.Data> slotsData;

        private string uniqueSceneID;
        const string legacyUniqueSceneID = "legacy-system";

        public void TryApply(InteractableFurnace instance)
        {
            // The slotsData null check comes first, which also keeps a null uniqueID from being
            // dereferenced.
            if (slotsData != null && uniqueID.Equals(instance.UniqueID))
            {
                instance.allSlots.ApplyData(slotsData);
            }
        }

        /// <summary>
        /// Same match rule, but the seconds since the previous unload are passed to the slots along
        /// with the data.
        /// </summary>
        public void TryApply(InteractableFurnace instance, float secondsSincePreviousUnload)
        {
            if (slotsData != null && uniqueID.Equals(instance.UniqueID))
            {
                instance.allSlots.ApplyData(slotsData, secondsSincePreviousUnload);
            }
        }
    }

    #endregion
}
