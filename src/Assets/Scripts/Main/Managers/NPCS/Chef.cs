/*
 * Runs a chef who hands out four delivery quests in random order, tracked through the step number
 * D and the questsComplete array. On a fresh conversation (D == 0), GetRandomQuest picks an
 * unfinished quest and returns its starting step, a multiple of 15. Each quest's block runs its
 * intro lines, Yes/No buttons, a completion check, item removal and a 20-coin payment, then
 * returns D to 0 so the next talk draws again. Once every quest is done, the conversation settles
 * into a two-line loop starting at 75. The achievement is set from both AchievementCheck and
 * GetRandomQuest.
 */
using UnityEngine;
using System.Collections.Generic;

public class Chef : QuestDialogue {
	/// <summary>
	/// Each DContent holds one line plus its speaker; the denial, accept and completion lines are
	/// shared by all four quests.
	/// </summary>
	public DContent talk1D1 = new DContent( "Hello there young man! Can you help me with something?", Speaker.ElfrankoChef );
	public DContent talk1D2 = new DContent( "What is it?", Speaker.Tree );
	public DContent talk1D3 = new DContent( "I need you to find me some red hot peppers.", Speaker.ElfrankoChef );
	public DContent talk1D4 = new DContent( "I'll pay you a fair wage for your time.", Speaker.ElfrankoChef );
	public DContent talk1D5 = new DContent( "Accept this quest?", Speaker.Tree );

	public DContent midquest1D1 = new DContent( "Have you got those peppers yet?", Speaker.ElfrankoChef );
	public DContent midquest1D2 = new DContent( "Nope, still looking...", Speaker.Tree );
	public DContent midquest1D3 = new DContent( "Try looking in grassy places, they grow like weeds there...", Speaker.ElfrankoChef );

	public DContent talk2D1 = new DContent( "Hello there! Can I ask a favor of you?", Speaker.ElfrankoChef );
	public DContent talk2D2 = new DContent( "Maybe, what's the favor?", Speaker.Tree );
	public DContent talk2D3 = new DContent( "I need some fresh galic for my recipe.", Speaker.ElfrankoChef );
	public DContent talk2D4 = new DContent( "Accept this quest?", Speaker.Tree );

	public DContent midquest2D1 = new DContent( "Well? Go get me some garlic.", Speaker.ElfrankoChef );

	public DContent talk3D1 = new DContent( "Hello! I'm looking for some help, you up for it?", Speaker.ElfrankoChef );
	public DContent talk3D2 = new DContent( "What kind of help?", Speaker.Tree );
	public DContent talk3D3 = new DContent( "I'm out of onions, and I only need a few more to finish my soup.", Speaker.ElfrankoChef );
	public DContent talk3D4 = new DContent( "Could you go run and get some for me?", Speaker.ElfrankoChef );
	public DContent talk3D5 = new DContent( "Accept this quest?", Speaker.Tree );

	public DContent midquest3D1 = new DContent( "Where are those onions?", Speaker.ElfrankoChef );

	public DContent talk4D1 = new DContent( "Hello there! Can you run a quick errand for me?", Speaker.ElfrankoChef );
	public DContent talk4D2 = new DContent( "What errand?", Speaker.Tree );
	public DContent talk4D3 = new DContent( "My friend up at the Fishing Village grows corn.", Speaker.ElfrankoChef );
	public DContent talk4D4 = new DContent( "I need you to go ask for corn for me, we're good friends.", Speaker.ElfrankoChef );
	public DContent talk4D5 = new DContent( "Accept this quest?", Speaker.Tree );

	public DContent midquest4D1 = new DContent( "Can you hurry with that corn?", Speaker.ElfrankoChef );
	public DContent midquest4D2 = new DContent( "Sure, where's your friend again?", Speaker.Tree );
	public DContent midquest4D3 = new DContent( "Of course, he's to the West.", Speaker.ElfrankoChef );

	public DContent denyD1 = new DContent ( "I don't have time for that...", Speaker.Tree );
	public DContent denyD2 = new DContent( "Shame... Come back later then.", Speaker.ElfrankoChef );

	public DContent acceptD1 = new DContent( "Sure, I'll be right back.", Speaker.Tree );
	public DContent acceptD2 = new DContent( "Great!", Speaker.ElfrankoChef );

	public DContent completeD1 = new DContent( "Here you are.", Speaker.Tree );
	public DContent completeD2 = new DContent( "Thank you so much! Here is your pay.", Speaker.ElfrankoChef );
	public DContent doneD1 = new DContent( "Need any more help?", Speaker.Tree );
	public DContent doneD2 = new DContent( "No, thanks to you, I have everything I need!", Speaker.ElfrankoChef );

	/// <summary>
	/// Index q-1 marks quest q done; EndQuest writes it, and GetRandomQuest and AchievementCheck
	/// read it.
	/// </summary>
	public bool[] questsComplete = new bool[4];

	public static Chef instance { get; private set; }

	protected override void Awake() {
		base.Awake();
		instance = this;
	}

	protected override void OnInteract() {
		base.OnInteract();

		// The random draw happens before the switch, so the same interaction already shows the
		// first line of the chosen quest.
		if ( D == 0 ) { // first time interacting. Get a random quest number (multiples of 15 mark the quest to start)
			D = GetRandomQuest();
		}

		switch ( D ) {
		case -10:
			ChangeDialogue( -11, denyD2 );
			break;
		case -11:
			// Closing on step 0 means a refusal or a finished quest leads to a fresh random draw
			// next time.
			EnableBar( 0, false );
			break;
		// "Go find me red hot peppers"
		case 15:
			ChangeDialogue( 16, talk1D1 );
			break;
		case 16:
			ChangeDialogue( 17, talk1D2 );
			break;
		case 17:
			ChangeDialogue( 18, talk1D3 );
			break;
		case 18:
			ChangeDialogue( 19, talk1D4 );
			break;
		case 19:
			// -99 is passed while buttons are shown; OnQuest1Buttons picks the next step.
			ChangeDialogue( -99, talk1D5, new DialogueDisplay.ButtonGroup( OnQuest1Buttons, "Yes", "No" ) );
			break;
		case 20:
			ChangeDialogue( 21, acceptD2 );
			break;
		case 21:
			EnableBar( 22, false );
			break;
		case 22:
			if ( ActiveQuest.IsComplete ) {
				// EndQuest must run while quest still names the active quest, because it uses
				// quest - 1 as the index before clearing it.
				EndQuest();
				ChangeDialogue( 25, completeD1 );
				ChangeItems( ItemList.RedHotPepper, 3, Actions.Take );
			} else {
				// Not-done loop: 22 → 23 → 24 → 21 (close bar) → 22.
				ChangeDialogue( 23, midquest1D1 );
			}
			break;
		case 23:
			ChangeDialogue( 24, midquest1D2 );
			break;
		case 24:
			ChangeDialogue( 21, midquest1D3 );
			break;
		case 25:
			ChangeDialogue( -11, completeD2 );
			// Each quest pays 20 on its final line and then jumps to -11 to close the bar and
			// reset.
			Dialogue.ChangeMoney( 20 );
			break;
		// "Go find me garlic"
		case 30:
			ChangeDialogue( 31, talk2D1 );
			break;
		case 31:
			ChangeDialogue( 32, talk2D2 );
			break;
		case 32:
			ChangeDialogue( 33, talk2D3 );
			break;
		case 33:
			ChangeDialogue( -99, talk2D4, new DialogueDisplay.ButtonGroup( OnQuest2Buttons, "Yes", "No" ) );
			break;
		case 34:
			// Garlic accept lands on 34 directly after the buttons at 33, since this intro has
			// four lines instead of five.
			ChangeDialogue( 35, acceptD2 );
			break;
		case 35:
			EnableBar( 36, false );
			break;
		case 36:
			if ( ActiveQuest.IsComplete ) {
				EndQuest();
				ChangeDialogue( 37, completeD1 );
				// Items taken per quest are 3 peppers, 2 garlic, 4 onions and 3 corn, removed on
				// the same step as EndQuest.
				ChangeItems( ItemList.Galic, 2, Actions.Take );
			} else {
				ChangeDialogue( 35, midquest2D1 );
			}
			break;
		case 37:
			ChangeDialogue( -11, completeD2 );
			Dialogue.ChangeMoney( 20 );
			break;
		// "Go find me onions"
		case 45:
			ChangeDialogue( 46, talk3D1 );
			break;
		case 46:
			ChangeDialogue( 47, talk3D2 );
			break;
		case 47:
			ChangeDialogue( 48, talk3D3 );
			break;
		case 48:
			ChangeDialogue( 49, talk3D4 );
			break;
		case 49:
			ChangeDialogue( -99, talk3D5, new DialogueDisplay.ButtonGroup( OnQuest3Buttons, "Yes", "No" ) );
			break;
		case 50:
			ChangeDialogue( 51, acceptD2 );
			break;
		case 51:
			EnableBar( 52, false );
			break;
		case 52:
			if ( ActiveQuest.IsComplete ) {
				EndQuest();
				ChangeDialogue( 53, completeD1 );
				ChangeItems( ItemList.Onion, 4, Actions.Take );
			} else {
				ChangeDialogue( 51, midquest3D1 );
			}
			break;
		case 53:
			ChangeDialogue( -11, completeD2 );
			Dialogue.ChangeMoney( 20 );
			break;
		// "Go find me corn"
		case 60:
			ChangeDialogue( 61, talk4D1 );
			break;
		case 61:
			ChangeDialogue( 62, talk4D2 );
			break;
		case 62:
			ChangeDialogue( 63, talk4D3 );
			break;
		case 63:
			ChangeDialogue( 64, talk4D4 );
			break;
		case 64:
			ChangeDialogue( -99, talk4D5, new DialogueDisplay.ButtonGroup( OnQuest4Buttons, "Yes", "No" ) );
			break;
		case 65:
			ChangeDialogue( 66, acceptD2 );
			break;
		case 66:
			EnableBar( 67, false );
			break;
		case 67:
			// Corn uses the three-line reminder loop like the peppers: 67 → 68 → 69 → 66 → 67.
			if ( ActiveQuest.IsComplete ) {
				EndQuest();
				ChangeDialogue( 70, completeD1 );
				ChangeItems( ItemList.Corn, 3, Actions.Take );
			} else {
				ChangeDialogue( 68, midquest4D1 );
			}
			break;
		case 68:
			ChangeDialogue( 69, midquest4D2 );
			break;
		case 69:
			ChangeDialogue( 66, midquest4D3 );
			break;
		case 70:
			ChangeDialogue( -11, completeD2 );
			Dialogue.ChangeMoney( 20 );
			break;
		// Done
		case 75:
			ChangeDialogue( 76, doneD1 );
			break;
		case 76:
			ChangeDialogue( 77, doneD2 );
			break;
		case 77:
			// Steps 75–77 loop forever once all quests are done, since GetRandomQuest keeps
			// returning 75.
			EnableBar( 75, false );
			break;
		}
		// Runs after each interaction; it sets the flag once questsComplete.AllTrue() holds.
		AchievementCheck();
	}

	private void AchievementCheck() {
		if ( questsComplete.AllTrue() ) {
			StatsAndAchievements.getInstance.doneAllChefQuests = true;
		}
	}

	private void OnQuest1Buttons( int pressedIndex ) {
		// Button 0 is "Yes". The last argument is the accept step of that quest's block: 20, 34,
		// 50 or 65.
		QuestWork( 1, pressedIndex.Equals( 0 ), 20 );
	}

	private void OnQuest2Buttons( int pressedIndex ) {
		QuestWork( 2, pressedIndex.Equals( 0 ), 34 );
	}

	private void OnQuest3Buttons( int pressedIndex ) {
		QuestWork( 3, pressedIndex.Equals( 0 ), 50 );
	}

	private void OnQuest4Buttons( int pressedIndex ) {
		QuestWork( 4, pressedIndex.Equals( 0 ), 65 );
	}

	/// <summary>
	/// Accepting sets quest before any line changes, so the completion check later reads the right
	/// quest.
	/// </summary>
	private void QuestWork( int q, bool accept, int acceptD ) {
		if ( accept ) {
			StartQuest( q );
			ChangeDialogue( acceptD, acceptD1 );
		} else {
			ChangeDialogue( -10, denyD1 );
		}
	}

	private void StartQuest( int q ) {
		quest = q;
	}
	 
	private void EndQuest() {
		// Throws if quest is 0 or above 4, because the array has exactly four slots.
		questsComplete[quest - 1] = true;
		quest = 0;
	}

	/// <summary>
	/// Builds the start steps of the unfinished quests as (i + 1) * 15, then picks one of them.
	/// </summary>
	private int GetRandomQuest() {
		var quests = new List<int>();
		for (int i = 0; i < questsComplete.Length; i++ ) {
			if ( !questsComplete[i] ) {
				// For example, with quests 1 and 3 done, the list is [30, 60], so garlic or corn
				// is chosen.
				quests.Add( ( i + 1 ) * 15 );
			}
		}
		if ( quests.Count > 0 ) {
			return quests.RandomItem();
		  } else {
			 // With no quests left, the achievement is set here too and the finished loop at 75 is
			 // used.
			 StatsAndAchievements.getInstance.doneAllChefQuests = true;
			return 75;
		}    
	}
}
