/// <summary>
/// Runs one NPC's fetch-quest conversation as a state machine on D, where each interaction shows
/// one line and passes the next state. A yes/no prompt branches into the accept states (10 and up)
/// or the deny states (negative). State 12 checks ActiveQuest to either finish the quest or loop
/// back. Awake publishes the component as Instance, and LoadDataCheck reactivates quest 1 when a
/// saved D falls in the accepted but unfinished range.
/// </summary>
public class MentalCowboy : QuestDialogue
{
	#region Dialogue
	public DContent talk1D1 = new("Hello, hello! Welcome! What can I do for you?", Speaker.MentalCowboy);
	public DContent talk1D2 = new("Have any work for me?", Speaker.Tree);
	public DContent talk1D3 = new("As a matter of a fact I do.", Speaker.MentalCowboy);
	public DContent talk1D4 = new("You see I’m needing some spider furs to make a furry spider hat.", Speaker.MentalCowboy);
	public DContent talk1D5 = new("My doctor says it’s healthy for me to work with my hands and make things.", Speaker.MentalCowboy);
	public DContent talk1D6 = new("If you can bring some to me, I’ll make you a spider hat.", Speaker.MentalCowboy);
	public DContent talk1D7 = new("Accept this quest?", Speaker.Tree);
	public DContent deny1D1 = new("Sorry I’m too busy at the moment.", Speaker.Tree);
	public DContent deny1D2 = new("Come back later then.", Speaker.MentalCowboy);
	public DContent accept1D1 = new("Ok, that sounds easy enough.", Speaker.Tree);
	public DContent accept1D2 = new("Great, let me know once you get them.", Speaker.MentalCowboy);
	public DContent midquest1D1 = new("Where are the spider furs?", Speaker.MentalCowboy);
	public DContent complete1D1 = new("Here are your spider furs.", Speaker.Tree);
	public DContent complete1D2 = new("Thank you so much, here is your hat.", Speaker.MentalCowboy);
	public DContent doneD1 = new("Thank you so much for your help!", Speaker.MentalCowboy);
	public DContent doneD2 = new("I’m doing much better psychologically since making that hat!", Speaker.MentalCowboy);
	public DContent doneD3 = new("Uh... You’re welcome?", Speaker.Tree);
	#endregion
	#region References
	public static MentalCowboy Instance { get; private set; }
	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}
	#endregion
	protected override void LoadDataCheck()
	{
		base.LoadDataCheck();
		// States 10, 11 and 12 are reachable only after the yes button, so loading into one of
		// them sets ActiveQuestIndex back to 1, the same value the yes callback sets.
		if (D.EqualsAny(10, 11, 12)) { ActiveQuestIndex = 1; }
	}
	protected override void OnInteract()
	{
		base.OnInteract();
		switch (D)
		{
			// End of the deny branch: closing with 0 makes the next talk replay the whole intro
			// from the first line.
			case -11: EnableBar(0, false); break;
			case -10: ChangeDialogue(-11, deny1D2); break;
			case 0: ChangeDialogue(1, talk1D1); break;
			case 1: ChangeDialogue(2, talk1D2); break;
			case 2: ChangeDialogue(3, talk1D3); break;
			case 3: ChangeDialogue(4, talk1D4); break;
			case 4: ChangeDialogue(5, talk1D5); break;
			case 5: ChangeDialogue(6, talk1D6); break;
			// State 7 has no case of its own; OnQuest1Buttons replaces it with 10 or -10 when a
			// button is pressed.
			case 6: ChangeDialogueYesNoButtons(7, talk1D7, OnQuest1Buttons); break;
			case 10: ChangeDialogue(11, accept1D2); break;
			case 11: EnableBar(12, false); break;
			case 12:
				// On completion the quest index is cleared before ChangeItems runs with a count of
				// -7. Until then the midquest line returns to 11, which closes the bar at 12 so
				// this check runs again on the next talk.
				if (ActiveQuest.IsComplete)
				{
					ActiveQuestIndex = 0;
					ChangeDialogue(15, complete1D1);
					ChangeItems(295, -7);
				}
				else { ChangeDialogue(11, midquest1D1); }
				break;
			case 15: ChangeDialogue(16, complete1D2); ChangeItems(383, 1); break;   // FurSpiderHat
			// After the hat, 16 closes at 20, and 20→21→22 leads back to 16, so every later visit
			// replays the thank-you lines.
			case 16: EnableBar(20, false); break;
			case 20: ChangeDialogue(21, doneD1); break;
			case 21: ChangeDialogue(22, doneD2); break;
			case 22: ChangeDialogue(16, doneD3); break;
		}
	}
	//Button Callbacks
	private void OnQuest1Buttons(int pressedIndex)
	{
		if (pressedIndex == 0) { ActiveQuestIndex = 1; ChangeDialogue(10, accept1D1); }
		else { ChangeDialogue(-10, deny1D1); }
	}
}
