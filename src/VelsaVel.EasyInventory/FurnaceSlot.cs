/*
 * Times item processing in a furnace input slot and reports starts and finishes to the owning
 * InteractableFurnace. The furnace calls Initialize once, then CustomUpdate every frame;
 * processingTimer grows while an item is present and, on reaching the item's processing time, the
 * remainder carries over and the furnace is notified. Data saves the timer and can add time spent
 * unloaded when restoring. The extensions provide audio tags, the progress of the first visible
 * slot, and save data matched to slots by index.
 */
using VelsaVel.EasyInventory;
using VelsaVel.Utilities;
using UnityEngine;
using System.Collections.Generic;

public class FurnaceSlot : Slot
{
    private InteractableFurnace baseObject;
    private float processingTimer;

    [SerializeField] protected bool isInputSlot = false;

    internal float ProcessingTimer
    {
        get { return processingTimer; }
    }

    internal float RequiredProcessingTime
    {
        get
        {
            if (!Item.IsNullOrEmpty())
            {
                // An empty slot has a required time of 0.
                return Item.Details.GetValue(ItemValueType.ProcessingTime);
            }
            else
            {
                return 0f;
            }
        }
    }

    public void Initialize(InteractableFurnace baseObject)
    {
        this.baseObject = baseObject;
        // The check is deferred so progress restored by Data.Apply in the meantime is seen; a
        // positive restored timer re-announces the start to the furnace.
        Invoke("LateInitialize", 0.1f);
    }

    protected void LateInitialize()
    {
        if (processingTimer > 0f)
        {
            baseObject.OnSlotStartProcessing(this);
        }
    }

    internal void CustomUpdate()
    {
        // Output slots never time anything.
        if (isInputSlot)
        {
            if (!this.IsNullOrEmpty())
            {
                // The start is reported when an item is present and the timer is zero or below,
                // that is on the first frame after an empty or just-finished slot.
                if (processingTimer <= 0f)
                {
                    baseObject.OnSlotStartProcessing(this);
                }
                processingTimer += Time.deltaTime;
            }
            else
            {
                processingTimer = 0f;
            }

            // For an empty slot both values are 0, so the furnace is notified of an interrupt on
            // each update while the slot stays empty.
            if (processingTimer >= RequiredProcessingTime)
            {
                OnFinishOrInterruptProcessing();
            }
        }        
    }

    protected void OnFinishOrInterruptProcessing()
    {
        if (RequiredProcessingTime > 0f)
        {
            // Keeps the overshoot. For example, with a required time of 5 and the timer at 5.3,
            // the next cycle starts at 0.3.
            processingTimer -= RequiredProcessingTime;
        }
        else
        {
            processingTimer = 0f;
        }
        baseObject.OnSlotFinishOrInterruptProcessing(this);
    }

    /// <summary>
    /// Do not modify this clas or the order that the data is saved, else saves will break.
    /// </summary>
    [System.Serializable]
    public class Data
    {
        /// <summary>
        /// The only saved field; its type and position define the save format.
        /// </summary>
        float progress;

        public Data(FurnaceSlot instance)
        {
            progress = instance.processingTimer;
        }

        public Data(float processingTimer)
        {
            this.progress = processingTimer;
        }

        public void Apply(FurnaceSlot instance)
        {
            instance.processingTimer = progress;
        }

        public void Apply(FurnaceSlot instance, float secondsSincePreviousUnload)
        {
            // Adds offline time. For example, 2 saved seconds plus 10 unloaded seconds restores
            // 12; a finish is then reported on the next CustomUpdate once that reaches the
            // required time.
            instance.processingTimer = progress + secondsSincePreviousUnload;
        }
    }
}

public static class FurnaceSlotExtensions
{
    /// <summary>
    /// Returns null if the slot is null;
    /// </summary>
    public static string GetAudioTag(this FurnaceSlot slot)
    {
        if (slot != null)
        {
            // The instance id gives each slot a separate tag for as long as the object exists.
            return slot.GetInstanceID().ToString();
        }
        return null;
    }

    public static Vector2 GetProgressFromFirstActive(this List<FurnaceSlot> slots)
    {
        if (!slots.IsNullOrEmpty())
        {
            foreach (var slot in slots)
            {
                if (slot != null && slot.IsVisible)
                {
                    // x is the elapsed time and y the required time; both are 0 when no slot is
                    // visible.
                    return new Vector2(slot.ProcessingTimer, slot.RequiredProcessingTime);
                }
            }
        }
        return new Vector2(0, 0);
    }

    public static List<FurnaceSlot.Data> GetData(this List<FurnaceSlot> slots)
    {
        var data = new List<FurnaceSlot.Data>();

        foreach (var slot in slots)
        {
            // One entry per slot in list order, so ApplyData can pair them by index.
            data.Add(new FurnaceSlot.Data(slot));
        }
        return data;
    }

    public static void ApplyData(this List<FurnaceSlot> slots, List<FurnaceSlot.Data> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            // Entries beyond the slot count and null slots or entries are skipped.
            if (data[i] != null && i < slots.Count && slots[i] != null)
            {
                data[i].Apply(slots[i]);
            }
        }
    }

    public static void ApplyData(this List<FurnaceSlot> slots, List<FurnaceSlot.Data> data, float secondsSincePreviousUnload)
    {
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] != null && i < slots.Count && slots[i] != null)
            {
                data[i].Apply(slots[i], secondsSincePreviousUnload);
            }
        }
    }
}
