/*
 * Drives the miner's single lever quest as a state machine on D, keeps the lever object's
 * visibility in step with that state, and exposes IsQuestCompleted for other code. The talk runs
 * 0→7 to a yes/no prompt. Yes sets ActiveQuestIndex to 1 and goes to 10; no goes to -10 and ends
 * back at 0. From 12 on, ActiveQuest decides between the reminder loop 13→14→11→12 and the hand-in
 * at 15, after which 16 and 20 alternate for the thank-you line.
 */
using UnityEngine;

public class Miner : QuestDialogue
{
	#region Dialogue
	public DContent talk1D1 = new("Hey there mate, can I bother you with something?", Speaker.Miner);
	public DContent talk1D2 = new("Sure, what do you need?", Speaker.Tree);
	public DContent talk1D3 = new("Well you see, the lever to operate the elevator broke off.", Speaker.Miner);
	public DContent talk1D4 = new("And this elevator is the only way to the top of the mountain.", Speaker.Miner);
	public DContent talk1D5 = new("Ahh, so you need a new lever...", Speaker.Tree);
	public DContent talk1D6 = new("Yes, if I could get one, I'd have this fixed in no time.", Speaker.Miner);
	public DContent talk1D7 = new("Could you find one for me?", Speaker.Miner);
	public DContent talk1D8 = new("Accept this quest?", Speaker.Tree);
	public DContent deny1D1 = new("Sorry, I don't have time.", Speaker.Tree);
	public DContent deny1D2 = new("Well I never! The disrespect of this generation is unbelievable...", Speaker.Miner);
	public DContent accept1D1 = new("You bet, I'll be back as soon as I find one.", Speaker.Tree);
	public DContent accept1D2 = new("Thanks mate, hurry on back now.", Speaker.Miner);
	public DContent midquest1D1 = new("Still haven't found the lever?", Speaker.Miner);
	public DContent midquest1D2 = new("Nope, not yet.", Speaker.Tree);
	public DContent midquest1D3 = new("Try looking in the watermill, I hear they keep an extra one there.", Speaker.Miner);
	public DContent complete1D1 = new("Alright, here's the lever.", Speaker.Tree);
	public DContent complete1D2 = new("Awesome! Now we can use the elevator.", Speaker.Miner);
	public DContent doneD1 = new("Thanks again for all your help!", Speaker.Miner);
	#endregion Dialogue
	#region References
	public static Miner instance { get; private set; }
	/// <summary>
	/// True for 12, 13 and 14: the states after acceptance and before the hand-in at 15.
	/// </summary>
	private bool IsMiddleOfQuest => D >= 12 && !IsQuestCompleted;
	public bool IsQuestCompleted => D >= 15;
	protected override void Awake()
	{
		base.Awake();
		instance = this;
	}
	#endregion References
	[SerializeField] private GameObject lever;
	protected override void LoadDataCheck()
	{
		base.LoadDataCheck();
		// Restores the lever from the saved state, since case 15 is the only place in play that
		// turns it on.
		lever.SetActiveSafe(IsQuestCompleted);
		// States 10 and 11 also follow acceptance but are not covered by IsMiddleOfQuest, so only
		// a save at 12 to 14 restores quest 1 here.
		if (IsMiddleOfQuest && ActiveQuestIndex != 1) { ActiveQuestIndex = 1; }
	}
	protected override void OnInteract()
	{
		base.OnInteract();
		switch (D)
		{
			case 0: ChangeDialogue(1, talk1D1); break;
			case 1: ChangeDialogue(2, talk1D2); break;
			case 2: ChangeDialogue(3, talk1D3); break;
			case 3: ChangeDialogue(4, talk1D4); break;
			case 4: ChangeDialogue(5, talk1D5); break;
			case 5: ChangeDialogue(6, talk1D6); break;
			case 6: ChangeDialogue(7, talk1D7); break;
			// State 8 has no case; OnQuest1Buttons replaces it with 10 or -10 when a button is
			// pressed.
			case 7: ChangeDialogue(8, talk1D8, new DialogueDisplay.ButtonGroup(OnQuest1Buttons, new[] { "Yes", "No" })); break;
			case -10: ChangeDialogue(-11, deny1D2); break;
			case -11: EnableBar(0, false); break;
			case 10: ChangeDialogue(11, accept1D2); break;
			case 11: EnableBar(12, false); break;
			case 12:
				if (ActiveQuest.IsComplete)
				{
					ActiveQuestIndex = 0;
					ChangeDialogue(15, complete1D1);
					// Hand-in clears the quest index and takes one unit of item 26 with
					// Actions.Take in the same step, before the reply at 15.
					ChangeItems(26, 1, Actions.Take);
				}
				else { ChangeDialogue(13, midquest1D1); }
				break;
			case 13: ChangeDialogue(14, midquest1D2); break;
			case 14: ChangeDialogue(11, midquest1D3); break;
			// The lever appears as the hand-in conversation advances, which matches what
			// LoadDataCheck restores for any D of 15 or more.
			case 15: lever.SetActive(true); ChangeDialogue(16, complete1D2); break;
			case 16: EnableBar(20, false); break;
			case 20: ChangeDialogue(16, doneD1); break;
		}
	}
	//Button Callbacks
	private void OnQuest1Buttons(int pressedIndex)
	{
		if (pressedIndex == 0) { ActiveQuestIndex = 1; ChangeDialogue(10, accept1D1); }
		else { ChangeDialogue(-10, deny1D1); }
	}
}
