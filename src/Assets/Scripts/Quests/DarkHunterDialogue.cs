/*
 * Runs the dark hunter's cleanup quest as a dialogue state machine on D, and reports whether the
 * nests it references are cleared. Accepting sets quest to 1, and DarkHunterHelper's once-a-second
 * SlowUpdate then pushes the clean/not-clean state into that quest. Delivery at state 20 pays 600
 * and moves to state 30. IsApartmentReady, which needs D of at least 30, is what lets the helper
 * relocate.
 */
using VelsaVel.EasyInventory;
using UnityEngine;

public class DarkHunterDialogue : QuestDialogue
{
	public static DarkHunterDialogue Instance { get; private set; }

	[Space(8f)]
	[SerializeField]
	private BaseCreature[] infestedNests;

	public bool IsApartmentClean
	{
		// Null slots count as cleared, so an empty array or destroyed nests report clean.
		get
		{
			BaseCreature[] array = infestedNests;
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i] != null && !array[i].IsDead)
				{
					return false;
				}
			}
			return true;
		}
		set
		{
			// Only true does anything: it destroys every remaining nest, and false leaves them.
			if (value)
			{
				BaseCreature[] array = infestedNests;
				foreach (BaseCreature baseCreature in array)
				{
					if (baseCreature != null)
					{
						Object.Destroy(baseCreature.gameObject);
					}
				}
			}
		}
	}

	public bool IsApartmentReady => IsApartmentClean && !(D < 30);

	protected override void Awake()
	{
		// Instance is set before base.Awake so other objects can find this dialogue as early as
		// possible.
		Instance = this;
		base.Awake();
	}

	public void SlowUpdate()
	{
		UpdateQuestVisuals();
	}

	private void UpdateQuestVisuals()
	{
		// Quest 1 receives the clean state as an int, presumably 1 for clean and 0 for not clean,
		// so the quest can complete once every nest is gone.
		if (ActiveQuestIndex == 1 && ActiveQuest != null)
		{
			ActiveQuest.SetValue(IsApartmentClean.ToInt());
		}
	}

	protected override void OnInteract()
	{
		base.OnInteract();
		switch (D)
		{
		default:
			return;
		case 0:
			// Players at level 15 or above who find the apartment already clean skip the job offer
			// entirely.
			if (ExperienceManager.Level < 15)
			{
				ChangeDialogue(-1, "Keep moving along, I don't do business with little shrubs...", Speaker.DarkHunter);
			}
			else if (IsApartmentClean)
			{
				ChangeDialogue(-10, "Thanks for getting rid of the infestation; now I can rest in my beautiful home.", Speaker.DarkHunter);
			}
			else
			{
				ChangeDialogue(1, "Psssst... Hey, you looking for work?", Speaker.DarkHunter);
			}
			return;
		case -1:
			ChangeDialogue(-2, "Well that was rude.", Speaker.Tree);
			return;
		case -2:
			ChangeDialogue(-10, "Scram kid.", Speaker.DarkHunter);
			return;
		case 1:
			// Index 0 of the yes/no buttons means yes, and each callback picks the next state.
			ChangeDialogueYesNoButtons(2, "Looking for work?", Speaker.Tree, OnButtons1Result);
			return;
		case -5:
			ChangeDialogue(-10, "Suit yourself, if you ever want a challenge I'll be here.", Speaker.DarkHunter);
			return;
		case 5:
			ChangeDialogue(6, "Don't jump to conclusions based on my looks boy - that's racist...", Speaker.DarkHunter);
			return;
		case 6:
			ChangeDialogue(7, "Oh.. Okay sorry.", Speaker.Tree);
			return;
		case 7:
			ChangeDialogue(8, "I need someone to clean up my.... Accident...", Speaker.DarkHunter);
			return;
		case 8:
			ChangeDialogue(9, "Uhhh, I don't want to clean up your poop bro.", Speaker.Tree);
			return;
		case 9:
			ChangeDialogue(10, "No, no, no, it's nothing like that... It's just a... Failed experiment...", Speaker.DarkHunter);
			return;
		case 10:
			ChangeDialogue(11, "Oh, okay. Well fine then; what's in it for me?", Speaker.Tree);
			return;
		case 11:
			ChangeDialogue(12, "I'll pay you... Well...", Speaker.DarkHunter);
			return;
		case 12:
			ChangeDialogueYesNoButtons(13, "Accept this quest?", Speaker.Tree, OnButtons2Result);
			return;
		case -15:
			ChangeDialogue(-10, "Okay then...", Speaker.DarkHunter);
			return;
		case 15:
			ChangeDialogue(16, "Great, here's the key. It's apartment A1 at the B&B.", Speaker.DarkHunter);
			// Hands over one of item 389 alongside the line.
			ChangeItems(389, 1);
			return;
		case 16:
			ChangeDialogue(17, "Wait where?", Speaker.Tree);
			return;
		case 17:
			ChangeDialogue(18, "I just told you, now be off before someone sees us together.", Speaker.DarkHunter);
			return;
		case 18:
			// Parks the bar at state 20, so each later interaction re-checks quest completion.
			EnableBar(20, isMovable: false, instant: true);
			return;
		case 20:
			if (ActiveQuest.IsComplete)
			{
				ChangeDialogue(25, "Alrighty, it's all cleaned up!", Speaker.Tree);
				CompleteQuest1();
			}
			else
			{
				ChangeDialogue(21, "Hurry up, clean my Apartment at the B&B.", Speaker.DarkHunter);
			}
			return;
		case 21:
			EnableBar(20, isMovable: false, instant: true);
			return;
		case 25:
			ChangeDialogue(26, "Awesome! I knew I could count on you.", Speaker.DarkHunter);
			return;
		case 26:
			ChangeDialogue(27, "Here's some compensation for your work.", Speaker.DarkHunter);
			// Payment happens on the transition out of state 26, so it is granted once per pass
			// through this state.
			Dialogue.ChangeMoney(600);
			return;
		case 27:
			ChangeDialogue(28, "Oh yeah!", Speaker.Tree);
			return;
		case 28:
			EnableBar(30, isMovable: false, instant: true);
			return;
		case 30:
			// Until the helper stands in room A1, state 30 does nothing and the bar stays put.
			if (DarkHunterHelper.Instance != null && DarkHunterHelper.Instance.IsInApartment)
			{
				ChangeDialogue(31, "Thanks for getting rid of the infestation; now I can rest in my beautiful home.", Speaker.DarkHunter);
			}
			return;
		case 31:
			EnableBar(30, isMovable: false, instant: true);
			return;
		case -10:
			break;
		}
		EnableBar(0, isMovable: false, instant: true);
	}

	private void OnButtons1Result(int pressedIndex)
	{
		if (pressedIndex == 0)
		{
			ChangeDialogue(5, "Sure, who are we killing?", Speaker.Tree);
		}
		else
		{
			ChangeDialogue(-5, "Sorry bro, you look a little shady...", Speaker.Tree);
		}
	}

	private void OnButtons2Result(int pressedIndex)
	{
		if (pressedIndex == 0)
		{
			// UpdateQuestVisuals runs right away so the quest shows its progress before the next
			// SlowUpdate.
			quest = 1;
			UpdateQuestVisuals();
			ChangeDialogue(15, "Sounds easy enough, I'm in.", Speaker.Tree);
		}
		else
		{
			ChangeDialogue(-15, "Sorry man, I've just got too much to do.", Speaker.Tree);
		}
	}

	private void CompleteQuest1()
	{
		quest = 0;
	}
}
