using System.Collections.Generic;
using VelsaVel.EasyAudio;
using VelsaVel.Utilities;
using MEC;
using UnityEngine;

namespace VelsaVel.EasyDialogue
{
	/// <summary>
	/// Object in the overworld scene that follows a dialogue tree, containing a base interactable and a <see cref="UniqueIdentifier"/>.
	/// </summary>
	[RequireComponent(typeof(UniqueIdentifier))]
    public class DialogueTreeInstance : InteractableObject
	{
		/// <summary>
		/// Whether or not player movement is disabled while <see langword="this"/> dialogue is active.
		/// </summary>
		[Space(6f)]
		[SerializeField] [Tooltip(
			"Disable the player movement when this dialogue is active (while 'talking')?")]
		protected bool disablePlayerMovement = true;

		/// <summary>
		/// Cached reference to the <see cref="UniqueIdentifier"/> component, required to read and write save-data for this dialogue.<br />
		/// Set in <see cref="SafeUniqueIdentifier"/>.
		/// </summary>
		protected UniqueIdentifier cachedUniqueIdentifier;
			
		/// <summary>
		/// Unique structure containing this instances' elements.<br />
		/// Can't be null ('none') within the editor.
		/// </summary>
		[SerializeField] protected DialogueTree dialogueTree;

		/// <summary>
		/// Cached duplicate of the quests entry within <see cref="dialogueTree"/>s' contents.<br />
		/// Used directly in <see cref="SafeQuests"/>.
		/// </summary>
		protected DialogueQuest[] cachedQuests;

		/// <summary>
		/// Identifier for the current display element within <see cref="dialogueTree"/>s' contents.
		/// <remarks>
		/// Directly used by <see cref="ActiveElement"/> when reading the element, returning
		/// <see cref="dialogueTree"/>s' <see cref="DialogueTree.GetElement(int)"/> method.
		/// </remarks>
		/// </summary>
		protected int currentElementID;

		/// <summary>
		/// Cached <see cref="DialogueDynamicElement"/> for <see cref="ActiveElement"/>.
		/// </summary>
		protected DialogueDynamicElement cachedActiveElement;

		/// <summary>
		/// Whether or not the dialogue of <see langword="this"/> is currently visible ('talking').
		/// </summary>
		protected bool discussionActive;

		/// <summary>
		/// Handle to the coroutine started in <see cref="UpdateDialogueContent"/>.
		/// </summary>
		protected CoroutineHandle cycleDialogueHandle;

		/// <summary>
		/// Whether or not <see langword="this"/> has a <see cref="Collider2D"/> that is a trigger.
		/// </summary>
		protected bool EditorHasCollider
			=> GetComponent<Collider2D>() != null && GetComponent<Collider2D>().isTrigger;

		/// <summary>
		/// Whether or not <see langword="this"/> has a <see cref="QuickSaveEntity"/> that saves dialogue tree instances.
		/// </summary>
		protected bool EditorHasSave
			=> GetComponent<QuickSaveEntity>() != null && GetComponent<QuickSaveEntity>().SavesDialogueTreeInstance;
		
		/// <param name="identifier">
		/// Expected identifier within <see cref="DialogueShopDefinition"/>s stored byre <see cref="dialogueTree"/>.
		/// </param>
		/// <returns>The first <see cref="DialogueShopDefinition"/>, from <see cref="dialogueTree"/>s' content, with a matching <paramref name="identifier"/></returns>
		internal DialogueShopDefinition GetShop(int identifier)
		{
			// Null entries are skipped and the first match in array order wins, so a later shop
			// with a duplicate ID is never returned. Null or empty shop definitions give null.
			if (!dialogueTree.ShopDefinitions.IsNullOrEmpty())
			{
				foreach (var shopDefinition in dialogueTree.ShopDefinitions)
				{
					if (shopDefinition != null && shopDefinition.ID == identifier)
						return shopDefinition;
				}
			}
			return null;
		}

		/// <param name="identifier">
		/// Expected identifier within <see cref="DialogueQuest"/>s stored byre <see cref="dialogueTree"/>.
		/// </param>
		/// <returns>The first <see cref="DialogueQuest"/>, from <see cref="dialogueTree"/>s' content, with a matching <paramref name="identifier"/></returns>
		internal DialogueQuest GetQuest(int identifier)
		{
			// Searches the cached SafeQuests array, not the tree's own array, so it sees quest
			// state changed at runtime on this instance.
			if (!SafeQuests.IsNullOrEmpty())
			{
				foreach (var quest in SafeQuests)
				{
					if (quest != null && quest.ID == identifier)
						return quest;
				}
			}
			return null;
		}

		/// <returns>
		/// List of all <see cref="DialogueQuest"/>s, within <see cref="dialogueTree"/>s' content, <c>that
		/// <see cref="DialogueQuest.IsActive">are marked as active</see></c>.
		/// </returns>
		internal List<DialogueQuest> GetActiveQuests()
		{
			// Each non-null active quest is collected in array order.
			var quests = new List<DialogueQuest>();
			if (!SafeQuests.IsNullOrEmpty())
			{
				foreach (var quest in SafeQuests)
				{
					if (quest != null && quest.IsActive)
						quests.Add(quest);
				}
			}
			// Returns null rather than an empty list when no quest is active, so callers must
			// null-check.
			return quests.IsNullOrEmpty() ? null : quests;
		}

		/// <param name="identifiers">
		/// One or multiple identifiers within <see cref="DialogueQuest"/>s, on <see cref="dialogueTree"/>s' content.
		/// </param>
		/// <returns>
		/// Random <see cref="DialogueQuest"/> from <see cref="dialogueTree"/>s' content, <c>with a matching value in
		/// <paramref name="identifiers"/>, that is <see cref="DialogueQuest.IsFinished">not already marked as complete</see></c>.
		/// </returns>
		internal DialogueQuest TryGetRandomUnfinishedQuest(params int[] identifiers)
		{
			var quests = new List<DialogueQuest>();
			if (!SafeQuests.IsNullOrEmpty())
			{
				foreach (var quest in SafeQuests)
				{
					// Each quest is tested once, so an ID listed twice in identifiers does not
					// make that quest more likely to be picked.
					if (quest != null && !quest.IsFinished && quest.ID.EqualsAny(identifiers))
						quests.Add(quest);
				}
			}
			// Null when no unfinished quest matches.
			return quests.IsNullOrEmpty() ? null : quests.RandomItem();
		}
		
		/// <summary>
		/// Convenient reference to a <see cref="UniqueIdentifier"/> component, on <see cref="MonoBehaviour.gameObject">this game-object</see>.<br />
		/// Set when read for the first time.<br />
		/// Required to read and write save-data for this dialogue.
		/// </summary>
		protected UniqueIdentifier SafeUniqueIdentifier
		{
			get
			{
				// Unity's == null is also true for a destroyed component, so the lookup is
				// repeated in that case.
				if (cachedUniqueIdentifier == null)
					cachedUniqueIdentifier = GetComponent<UniqueIdentifier>();
				return cachedUniqueIdentifier;
			}
		}

		/// <summary>
		/// Cached quests for <see cref="dialogueTree"/> (if there is any).<br />
		/// Set when read for the first time.
		/// </summary>
		internal DialogueQuest[] SafeQuests
		{
			get
			{
				// The test is IsNullOrEmpty, so a tree with no quests is queried again on every
				// read. Once the array is non-empty, the same array is returned every time, and
				// quest state held on its entries stays with this instance.
				if (cachedQuests.IsNullOrEmpty())
					cachedQuests = dialogueTree.QuestsDuplicate;
				return cachedQuests;
			}
		}

		/// <summary>
		/// Current display element within <see cref="dialogueTree"/>s' contents.<br />
		/// Set when read for the first time, or while <see cref="cachedActiveElement"/> has a different
		/// <see cref="DialogueDynamicElement.ID"/> than <see cref="currentElementID"/>.<br />
		/// Read from <see cref="dialogueTree"/>s' <see cref="DialogueTree.GetElement(int)"/> method.
		/// </summary>
		protected DialogueDynamicElement ActiveElement
		{
			get
			{
				// The element is fetched again whenever currentElementID changes, so assigning
				// currentElementID is enough to switch elements. A null tree gives null.
				if (cachedActiveElement == null || cachedActiveElement.ID != currentElementID)
					cachedActiveElement = dialogueTree?.GetElement(currentElementID);
				return cachedActiveElement;
			}
		}
		
		/// <summary>
		/// Whether or not the player is currently within the interaction area.<br />
		/// Always returns <see langword="true"/> while the dialogue is visible.
		/// </summary>
		public override bool IsAtPlayer => base.IsAtPlayer || discussionActive;
		
		/// <summary>
		/// Interaction is refused while the inventory or any shop is visible, so a dialogue cannot
		/// advance underneath them.
		/// </summary>
		protected override bool IsInteractable
			=> base.IsInteractable && !PlayerInventory.IsActiveAndVisible && !ShopsManager.IsAnyVisible;

		/// <summary>
		/// Convenient access to the first <see cref="DialogueQuest"/>, from <see cref="dialogueTree"/>s' content, that is
		/// <see cref="DialogueQuest.IsCurrentlyActive">marked as 'active'</see>.
		/// </summary>
		public IQuestDetails ActiveQuest
		{
			get
			{
				// The tree is checked first because SafeQuests dereferences dialogueTree when its
				// cache is empty.
				if (dialogueTree != null && !SafeQuests.IsNullOrEmpty())
				{
					foreach (IQuestDetails quest in SafeQuests)
					{
						if (quest != null && quest.IsCurrentlyActive())
							return quest;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Initialization for <see langword="this"/>, setting up <see cref="SafeQuests">quests</see> within
		/// <see cref="QuestsManager"/>, and subscribing to <see cref="ShopsManager.onHide">events from the shops system</see>.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			// Registers the same cached array that save data later reads and writes, so
			// QuestsManager and this instance share quest objects.
			QuestsManager.RegisterPossibleQuests(SafeQuests);
			// The event is static. Without the matching unsubscribe in OnDestroy it would keep
			// calling into a destroyed instance.
			ShopsManager.onHide += OnShopHide;
		}

		/// <summary>
		/// Handling <see langword="this"/> being destroyed (within a scene), unsubscribing from <see cref="ShopsManager.onHide">events from the shops system</see>.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
			ShopsManager.onHide -= OnShopHide;
		}

		/// <summary>
		/// 'Receiving end' of events from <see cref="ShopsManager.onHide">the shops system</see>, causing
		/// <see cref="dialogueTree"/> to open if having <see cref="DialogueTree.ShopDefinitions"/> and being <see cref="InteractableObject.IsAtPlayer">within reach of the player</see>.
		/// </summary>
		protected void OnShopHide()
		{
			// The ?. gives a bool?, so a null tree compares unequal to false and counts as having
			// no shops. Because IsAtPlayer is also true while discussionActive is set, a dialogue
			// left open behind a shop reopens here.
			if (IsAtPlayer && dialogueTree?.ShopDefinitions.IsNullOrEmpty() == false)
				OnValidInteract();
		}
		
		/// <summary>
		/// Setting focus on <see cref="ActiveQuest"/> (if there is any), and updating the content within the dialogue, when the player
		/// interacts with <see langword="this"/>.
		/// </summary>
		protected override void OnValidInteract()
		{
			base.OnValidInteract();
			// The quest is focused before the content is cycled.
			FocusQuestCheck();
			CycleContentCheck();
		}

		/// <summary>
		/// Focuses on <see cref="ActiveQuest"/> (if there is any).
		/// </summary>
		protected void FocusQuestCheck()
		{
			if (ActiveQuest != null)
				QuestsManager.SetFocusedQuest(ActiveQuest);
		}

		/// <summary>
		/// Updating the content within the dialogue, if the currently <see cref="ActiveElement">active element's</see> content is finished.<br />
		/// Hides the dialogue if content has no more linked elements, while <paramref name="isInput"/> is <see langword="false"/>.
		/// </summary>
		/// <param name="isInput">
		/// Whether or not the dialogue is 'currently progressing' due to player <see cref="OnValidInteract">input</see>.<br />
		/// If so, the progression will be ignored while awaiting the next upgrade.
		/// </param>
		protected void CycleContentCheck(bool isInput = true)
		{
			if (ActiveElement != null)
			{
				// Evaluated for this instance, so the element may choose its content from this
				// instance's state.
				var content = ActiveElement.GetCurrentElement(this);
				// While the bar is hidden, an interaction shows the current element instead of
				// advancing past it.
				if (!DialogueDisplay.IsBarActive)
				{
					// UpdateDialogueContent uses SingletonBehavior.Wait, so this request queues
					// behind any update still running, including a time-limited wait.
					UpdateDialogueContent(ActiveElement);
					return;
				}
				// Progress by plain input is blocked while buttons are shown; buttons advance
				// through OnDialogueButtonPressed instead. Calls from the timer (isInput false)
				// always pass the time-limit part of this test.
				if (!DialogueDisplay.IsAnyButtonActive
					&& (!isInput || !content.IsTimeLimited || !content.IsPlayerInputIgnoredWhenTimeLimited))
				{
					// Linked behaviours other than these two leave the dialogue as it is.
					switch (content.LinkedIDBehaviour)
					{
						case DialogueElement.LinkedIdentifierBehaviour.DisplayLinked:
							UpdateDialogueContent(dialogueTree.GetElement(content.NextID));
							break;
						case DialogueElement.LinkedIdentifierBehaviour.CloseDialogue:
							// Hidden before currentElementID changes, so OnElementHide runs on the
							// element being closed. The next interaction then opens at NextID.
							SetDialogueVisible(false);
							currentElementID = content.NextID;
							break;
					}
				}
			}
		}
		
		/// <summary>
		/// Toggling various 'visibility' systems in the overworld scene, as well as setting <see cref="ActiveElement">the active element</see>'s
		/// <see cref="DialogueElement.CurrentEvent(DialogueTreeInstance)">event</see>.
		/// </summary>
		/// <param name="visible">
		/// Whether or not the dialogue is active, and is expected to be updated accordingly.
		/// </param>
		/// <seealso cref="SetDialogueVisibleRaw(bool)"/>
		protected void SetDialogueVisible(bool visible)
		{
			SetDialogueVisibleRaw(visible);
			// Movement stays allowed unless both the setting is on and the dialogue is visible.
			DialogueManager.PlayerMovementAllowed = !disablePlayerMovement || !visible;
			discussionActive = visible;
			if (!visible)
				dialogueTree.GetElement(currentElementID)?.OnElementHide(this);
		}

		/// <summary>
		/// Raw visibility toggle, which does <b>not</b> set <see cref="discussionActive"/> or read events from <see cref="dialogueTree"/>,
		/// unlike the non-raw <see cref="SetDialogueVisible(bool)"/> variant.
		/// </summary>
		/// <param name="visible">
		/// Whether or not the dialogue is active, and is expected to be updated accordingly.
		/// </param>
		/// <seealso cref="SetDialogueVisible(bool)"/>
		protected void SetDialogueVisibleRaw(bool visible)
			=> DialogueDisplay.SetBarActive(visible);
		
		/// <summary>
		/// Method used to update the content, anchored on <see cref="UpdateDialogueContentWork"/>.
		/// </summary>
		/// <param name="content">
		/// The new element content the dialogue should display.
		/// </param>
		/// <returns>A <see cref="MEC"/>-yield-handle.</returns>
		/// <seealso cref="UpdateDialogueContentWork"/>
		protected CoroutineHandle UpdateDialogueContent(DialogueDynamicElement content)
			=> cycleDialogueHandle = Timing.RunCoroutineSingleton(UpdateDialogueContentWork(content),
				cycleDialogueHandle, Segment.Update, SingletonBehavior.Wait);
		
		/// <summary>
		/// <see cref="cycleDialogueHandle"/>-bound coroutine(-work), which updates the dialogue content, and applies
		/// new details from <see cref="dialogueTree"/>s' structure.
		/// </summary>
		/// <param name="content">
		/// The new element content the dialogue should display.
		/// </param>
		/// <returns>A <see cref="IEnumerator{T}"/> using <see cref="float"/>, for <see cref="MEC.Timing"/>.</returns>
		/// <seealso cref="UpdateDialogueContent"/>
		protected IEnumerator<float> UpdateDialogueContentWork(DialogueDynamicElement content)
		{
			// When the bar is already open, only the outgoing element gets its hide event. When it
			// is closed, the bar is opened, and that fires no hide because visible is true.
			if (DialogueDisplay.IsBarActive)
				dialogueTree.GetElement(currentElementID)?.OnElementHide(this);
			else
				SetDialogueVisible(true);
			// Set before content is read, so ActiveElement resolves to this element from here on
			// and in any later CycleContentCheck.
			currentElementID = content.ID;
			var contentElement = content.GetCurrentElement(this);
			var buttons = contentElement.Buttons;
			DialogueDisplay.Button[] converted = null;
			if (!buttons.IsNullOrEmpty())
			{
				// Keeps the same length and order as buttons. A null source button leaves a null
				// slot, so a pressed index still maps back to the same entry in Buttons.
				converted = new DialogueDisplay.Button[buttons.Length];
				for (var i = 0; i < buttons.Length; i++)
				{
					if (buttons[i] != null)
						converted[i] = buttons[i].StyleType == DialogueElement.Button.Type.Icon ? new DialogueDisplay.Button(buttons[i].Icon, buttons[i].IconRotationRange, buttons[i].IconScale) : new DialogueDisplay.Button(buttons[i].Text);
				}
			}
			// No ButtonGroup is passed when the element has no buttons.
			DialogueDisplay.SetBarDisplay(contentElement.Announcer.Icon, contentElement.Announcer.ID == 0, contentElement.Text,
				converted != null
					? new DialogueDisplay.ButtonGroup(OnDialogueButtonPressed, converted)
					: null, contentElement.Announcer.audioPitch);
			// Set here as well because, when the bar was already open, SetDialogueVisible was not
			// called on this path.
			DialogueManager.PlayerMovementAllowed = !disablePlayerMovement;
			discussionActive = true;
			content?.OnElementShow(this);

			// Waits TimeLimitedAmount seconds of scaled time, one frame per yield; for example, 2
			// seconds at 60 fps is about 120 frames. It then advances as non-input, so
			// IsPlayerInputIgnoredWhenTimeLimited does not block it.
			if (contentElement.IsTimeLimited)
			{
				var timer = 0f;
				while (timer < contentElement.TimeLimitedAmount)
				{
					timer += Time.deltaTime;
					yield return float.NegativeInfinity;
				};
				CycleContentCheck(false);
			}
			// A shop opened meanwhile hides only the bar. discussionActive stays true, so
			// IsAtPlayer holds and OnShopHide can reopen the dialogue.
			if (ShopsManager.IsAnyVisible) 
				SetDialogueVisibleRaw(false);
		}

		/// <summary>
		/// <seealso cref="DialogueDisplay.ButtonGroup"/>-bound method, with <paramref name="pressedIndex"/> used
		/// to determine which element is next in the chain.
		/// </summary>
		/// <param name="pressedIndex">
		/// Index value for a <see cref="DialogueElement.Button"/> (or one within the <see cref="DialogueDisplay"/>), to fetch
		/// a new <see cref="DialogueDynamicElement"/> from <see cref="dialogueTree"/>s' <see cref="DialogueTree.GetElement(int)"/>.
		/// </param>
		protected void OnDialogueButtonPressed(int pressedIndex)
		{
			// Resolves the same current element whose Buttons built the displayed group, so
			// pressedIndex lines up with that array.
			var activeElement = ActiveElement?.GetCurrentElement(this);
			if (activeElement != null && !activeElement.Buttons.IsNullOrEmpty() && pressedIndex < activeElement.Buttons.Length)
				UpdateDialogueContent(dialogueTree.GetElement(activeElement.Buttons[pressedIndex].LinkedElementIdentifier));
		}

		/// <summary>
		/// <returns>
		/// New <see cref="Data"/>, containing a unique identifier for this dialogue, as well as
		/// <see cref="currentElementID"/> and all dialogue <see cref="SafeQuests">quests</see>
		/// </returns>
		/// </summary>
		public Data GetSaveData()
			=> new Data(this);

		/// <summary>
		/// Method used to apply save-data, anchored on <see cref="Data"/>'s
		/// <see cref="Data.TryApply(DialogueTreeInstance)"/>, with <paramref name="data"/> being
		/// received from external save-loaded-logic.
		/// </summary>
		/// <param name="data">
		/// Optional <see cref="Data"/>-block to attempt to load into <see langword="this"/>.
		/// </param>
		internal void TryApplySaveData(Data data)
			=> data?.TryApply(this);

		/// <summary>
		/// Single save-block for <see cref="DialogueTreeInstance"/>
		/// </summary>
		[System.Serializable]
		public class Data
		{
			/// <summary>
			/// Unique child-path, for a unique save-location.<br />
			/// No two instances should share the same identifier value, in the same scene.
			/// </summary>
			private string identifier;
			
			/// <summary>
			/// Exact value from <see cref="DialogueTreeInstance.currentElementID"/>.
			/// </summary>
			private int currentElementID;

			/// <summary>
			/// Array of save-blocks for <see cref="DialogueTreeInstance.SafeQuests"/>.
			/// </summary>
			private DialogueQuest.Data[] quests;
			
			/// <summary>
			/// Constructor for a new instance of <see langword="this"/>,
			/// which assigns <see cref="identifier"/> from <see cref="DialogueTreeInstance.SafeUniqueIdentifier"/>,
			/// sets <see cref="currentElementID"/> using <see cref="DialogueTreeInstance.currentElementID"/>, and
			/// creates neutral-save blocks from <see cref="DialogueTreeInstance.SafeQuests"/>, in <see cref="quests"/>.
			/// </summary>
			/// <param name="instance">
			/// Optional reference to a instance to retrieve block details from.
			/// </param>
			public Data(DialogueTreeInstance instance)
			{
				// A null instance yields a block with a null identifier, element 0 and no quests.
				if (instance != null)
				{
					identifier = instance.SafeUniqueIdentifier.Value;
					currentElementID = instance.currentElementID;
					// SafeQuests returns the same cached array on each read here, so the length
					// and the entries agree.
					quests = instance.SafeQuests != null ? new DialogueQuest.Data[instance.SafeQuests.Length] : null;
					if (quests != null)
					{
						for (var i = 0; i < instance.SafeQuests.Length; i++)
						{
							quests[i] = instance.SafeQuests[i].GetSaveData();
						}
					}
				}
			}

			/// <summary>
			/// Attempts to apply <see langword="this"/>' save-entities onto <paramref name="instance"/>, if
			/// <see cref="DialogueTreeInstance.SafeUniqueIdentifier"/>'s value and <see cref="identifier"/> matches,
			/// and if calls to <see cref="DialogueQuest.Data.TryApply">each individual <see cref="quests"/> block</see>.
			/// </summary>
			/// <param name="instance">
			/// <inheritdoc cref="DialogueTreeInstance.TryApplySaveData" path="/param[@name='data']"/>
			/// </param>
			public void TryApply(DialogueTreeInstance instance)
			{
				// A block saved for another object, or for a different identifier, is ignored
				// entirely.
				if (instance != null && instance.SafeUniqueIdentifier.Value == identifier)
				{
					// ActiveElement fetches again on its next read because the ID no longer
					// matches its cache.
					instance.currentElementID = currentElementID;
					// Quest blocks are applied by index, so the tree's quest order must match the
					// order at save time.
					if (!VelsaVel.Utilities.ArrayExtensions.IsNullOrEmpty(quests) && !instance.SafeQuests.IsNullOrEmpty())
					{
						for (var i = 0; i < instance.SafeQuests.Length; i++) 
							instance.SafeQuests[i].TryApplySaveData(quests[i]);
					}
				}
			}
		}
	}
}
