/*
 * Keeps a registry of possible quests and tracks which active quest is focused, by its index in
 * the active subset. The active list is rebuilt from the registry on each query, so the stored
 * index is wrapped back into range whenever the focused quest is read. A UI input, subscribed for
 * the object's lifetime, moves the focus forward, and SetFocusedQuest jumps to a given active
 * quest.
 */
using System.Collections.Generic;
using VelsaVel.EasyAudio;
using VelsaVel.EasyDialogue;
using VelsaVel.Utilities;


using UnityEngine;
using UnityEngine.InputSystem;

// ----- Quests Manager ----- (QuestsManager.cs)
// Manages the registered quests and which active quest is focused.
public class QuestsManager : MonoBehaviour
{
    // ----- Runtime -----
    private static QuestsManager instance;
    private static QuestsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("quests-manager").AddComponent<QuestsManager>();
            }
            return instance;
        }
    }

    protected List<IQuestDetails> possibleQuestsDatabase = new List<IQuestDetails>();
    private int focusedQuestIndex;
    public static IQuestDetails FocusedActiveQuest => Instance.GetFocusedActiveQuest();


    // ----- Life-cycle ----- 
    private void Awake()
    {
        // Subscribing in Awake and unsubscribing in OnDestroy ties the input handler to this
        // object's lifetime.
        InputManager.UI.Actions.SwitchVisibleQuest.performed += OnSwitchVisibleQuestInputDown;
    }
    protected void OnDestroy()
    {
        InputManager.UI.Actions.SwitchVisibleQuest.performed -= OnSwitchVisibleQuestInputDown;
    }

    // ----- Input -----
    private void OnSwitchVisibleQuestInputDown(InputAction.CallbackContext obj)
    {
        SwitchFocusedQuest();
    }

    // ----- Input streamlines -----
    private void SwitchFocusedQuest()
    {
        // Check for any valid active quests to switch between
        int count = GetActiveQuests().Count;
        // Switching needs at least two active quests and is blocked while the player is dreaming.
        // With one quest there is nothing to switch to.
        if (count > 1 && !Player.IsDreaming)
        {
            // Sound
            EasyAudioCore.PlayClip(EasyAudioCore.ClipTag.UIFastTransition, null, null, 1, true);

            // Swap focus
            focusedQuestIndex++;
            LoopIndexCheck(ref focusedQuestIndex, count);
        }
    }

    /// <summary>
    /// Corrects only by wrapping to an end, not by modulo. With count 3, index 3 becomes 0 and -1
    /// becomes 2, but index 5 also becomes 0.
    /// </summary>
    private void LoopIndexCheck(ref int index, int count)
    {
        if (index >= count) index = 0;
        if (index < 0) index = count - 1;
    }

    // ----- Callables -----
    private IQuestDetails GetFocusedActiveQuest()
    {
        // Transfer value
        List<IQuestDetails> activeQuests = GetActiveQuests();

        // Significant members
        if (activeQuests.Count > 0)
        {
            // The active set may have shrunk since the index was set. With index 2 and two active
            // quests, the focus wraps to the first.
            LoopIndexCheck(ref focusedQuestIndex, activeQuests.Count);
            return activeQuests[focusedQuestIndex];
        }

        // None
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Deactivation leaves focusedQuestIndex as it is; the index is wrapped again on the next read.
    /// </summary>
    public static void DeactivateAllQuests()
    {
        foreach (IQuestDetails item in Instance.possibleQuestsDatabase)
        {
            if (item != null) item.Deactivate();
        }
    }

    public static List<IQuestDetails> GetActiveQuests() => Instance.GetActiveQuestsWork();
    private List<IQuestDetails> GetActiveQuestsWork()
    {
        // A new list is built on every call, in registration order, holding only non-null quests
        // that report themselves active.
        List<IQuestDetails> result = new List<IQuestDetails>();

        // Cycle
        foreach (IQuestDetails item in possibleQuestsDatabase)
        {
            // Significant members
            if (item != null && item.IsCurrentlyActive())
            {
                result.Add(item);
            }
        }

        return result;
    }

    /// <summary>
    /// Null arrays, null entries and quests already registered are skipped.
    /// </summary>
    public static void RegisterPossibleQuests(params IQuestDetails[] values) => Instance.RegisterPossibleQuestsWork(values);
    private void RegisterPossibleQuestsWork(IQuestDetails[] values)
    {
        // Ignore unsafe
        if (values != null && !values.IsNullOrEmpty())
        {
            // Cycle
            foreach (IQuestDetails item in values)
            {
                // Ignore null
                if (item == null) continue;

                // Ignore duplicates
                if (possibleQuestsDatabase.Contains(item)) continue;

                // Register
                possibleQuestsDatabase.Add(item);
            }
        }
    }

    public static void SetFocusedQuest(IQuestDetails value) => Instance.SetFocusedQuestWork(value);
    /// <summary>
    /// Stores the quest's position in the current active list. If the quest is not active, the
    /// focus stays as it was.
    /// </summary>
    private void SetFocusedQuestWork(IQuestDetails value)
    {
        List<IQuestDetails> query = GetActiveQuests();

        for (int i = 0; i < query.Count; i++)
        {
            // Ignore null
            if (query[i] == null) continue;

            // Match
            if (query[i].Equals(value))
            {
                focusedQuestIndex = i;
                return;
            }
        }
    }
}
