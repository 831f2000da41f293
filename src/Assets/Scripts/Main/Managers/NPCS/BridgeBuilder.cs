/*
 * Runs the bridge builder's conversation as a step machine driven by the integer D, walking the
 * player through three supply quests in order before the bridge is built. OnInteract advances one
 * step per interaction, and OnQuest1Buttons picks between the accept and refuse branches.
 * CompleteQuest takes the delivered items, shows the matching supply pile and sets a quest flag.
 * Once all three flags are set, a once-per-second BuildTick counts up build time. When the time is
 * reached and the player is away, it shows the bridge and jumps the dialogue to its final loop.
 */
using UnityEngine;

public class BridgeBuilder : QuestDialogue {
	/// <summary>
	/// One inspector-set line per dialogue step; the letter groups follow the switch blocks in
	/// OnInteract, not any numbering inside the text.
	/// </summary>
	public string firstTalkD1;
	public string firstTalkD2;
	public string firstTalkD3;
	public string firstTalkD4;
	public string firstTalkD5;
	public string firstTalkD6;
	public string firstTalkD7;
	public string firstTalkD8;

	public string acceptD1;
	public string acceptD2;
	public string acceptD3;
	public string acceptD4;

	public string denyD1;
	public string denyD2;
	public string denyD3;
	public string denyD4;

	public string midquest1D1;
	public string complete1D1;
	public string complete1D2;
	public string complete1D3;

	public string midquest2D1;
	public string midquest2D2;

	public string complete2D1;
	public string complete2D2;
	public string complete2D3;
	public string complete2D4;
	public string complete2D5;
	public string complete2D6;

	public string midquest3D1;
	public string midquest3D2;

	public string complete3D1;
	public string complete3D2;
	public string complete3D3;
	public string complete3D4;

	public string midbuildD1;
	public string midbuildD2;
	public string midbuildD3;

	public string doneEverythingD1;

	/// <summary>
	/// Assigned in Awake, so a later-awakened BridgeBuilder replaces an earlier one.
	/// </summary>
	public static BridgeBuilder instance { get; private set; }

	/// <summary>
	/// Gates both the build countdown and the achievement flag; all three quests must be done, in
	/// any order the flags happen to be set.
	/// </summary>
	private bool AreAllQuestsComplete => quest1Complete && quest2Complete && quest3Complete;

	public Vector2 newPosition;
	public GameObject builder;
	public SpriteRenderer scene;
	/// <summary>
	/// Leftover pile removed when the bridge appears; BuildTick checks it for null so the jump to
	/// step 100 and the move happen only while it still exists.
	/// </summary>
	public GameObject supplies;
	public GameObject supplies1;
	public GameObject supplies2;
	public GameObject supplies3;
	public GameObject bridge;

	public bool quest1Complete;
	public bool quest2Complete;
	public bool quest3Complete;

	/// <summary>
	/// Counts seconds of building, one per BuildTick, and starts only once all quests are complete.
	/// </summary>
	public float buildTime;

	protected override void Awake() {
		base.Awake();
		instance = this;
		// Invoked by method name, so renaming BuildTick silently stops the countdown; the first
		// tick is one second after Awake.
		InvokeRepeating( "BuildTick", 1f, 1f );
	}

	private void BuildTick() {
		if ( AreAllQuestsComplete ) {
			buildTime ++;
			if ( buildTime >= 180 ) {
				// The bridge only appears while the player is outside the scene sprite's bounds;
				// otherwise the tick keeps retrying each second and buildTime keeps growing past
				// 180.
				if ( !scene.bounds.Contains( GameInfo.playerPos ) ) {
					bridge.SetActiveSafe( true );
					if ( supplies != null ) {
						// Forces the conversation to the finished block, whatever step it was on,
						// so the next interaction shows doneEverythingD1.
						D = 100;
						builder.transform.localPosition = newPosition;
						Destroy( supplies );
					}
					// Stops the repeating tick after the bridge is shown, so this branch runs at
					// most once per instance.
					CancelInvoke( "BuildTick" );
				}
			}
		}
		AchievementCheck();
	}

	protected override void OnInteract() {
		base.OnInteract();

		// D is the current step. Positive blocks follow the quest line (0–7 intro, 10–13 accept,
		// 15–53 quests, 100–101 done), and negative values are the refusal path back to 0.
		switch ( D ) {
		// Initial quest 1 start
		case 0:
			ChangeDialogue( firstTalkD1, Speaker.BridgeBuilder );
			D = 1;
			break;
		case 1:
			ChangeDialogue( firstTalkD2, Speaker.Tree );
			D = 2;
			break;
		case 2:
			ChangeDialogue( firstTalkD3, Speaker.BridgeBuilder );
			D = 3;
			break;
		case 3:
			ChangeDialogue( firstTalkD4, Speaker.Tree );
			D = 4;
			break;
		case 4:
			ChangeDialogue( firstTalkD5, Speaker.BridgeBuilder );
			D = 5;
			break;
		case 5:
			ChangeDialogue( firstTalkD6, Speaker.BridgeBuilder );
			D = 6;
			break;
		case 6:
			ChangeDialogue( firstTalkD7, Speaker.BridgeBuilder );
			D = 7;
			break;
		case 7:
			// The leading number and the Yes/No buttons replace the usual D assignment;
			// OnQuest1Buttons picks 10 or -10 as the next step.
			ChangeDialogue( 8, firstTalkD8, Speaker.Tree, new DialogueDisplay.ButtonGroup( OnQuest1Buttons, "Yes", "No" ) );
			break;
		// 1 Accept Yes
		case 10:
			ChangeDialogue( acceptD2, Speaker.BridgeBuilder );
			D = 11;
			break;
		case 11:
			ChangeDialogue( acceptD3, Speaker.BridgeBuilder );
			D = 12;
			break;
		case 12:
			ChangeDialogue( acceptD4, Speaker.BridgeBuilder );
			D = 13;
			break;
		case 13:
			// Closes the bar and parks the conversation on the quest check, so the next
			// interaction tests quest 1.
			EnableBar( false );
			D = 15;
			break;
		// 1 Deny No
		case -10:
			ChangeDialogue( denyD2, Speaker.Tree );
			D = -11;
			break;
		case -11:
			ChangeDialogue( denyD3, Speaker.BridgeBuilder );
			D = -12;
			break;
		case -12:
			ChangeDialogue( denyD4, Speaker.BridgeBuilder );
			D = -13;
			break;
		case -13:
			EnableBar( false );
			D = 0;
			break;
		// 1 quest continue
		case 15:
			if ( ActiveQuest.IsComplete ) {
				CompleteQuest( 1 );
				ChangeDialogue( complete1D1, Speaker.Tree );
				D = 20;
			} else {
				ChangeDialogue( midquest1D1, Speaker.BridgeBuilder );
				// Returns to 13, so the following interaction closes the bar and lands back on the
				// check at 15.
				D = 13;
			}
			break;
		// 1 quest complete
		case 20:
			ChangeDialogue( complete1D2, Speaker.BridgeBuilder );
			D = 21;
			break;
		case 21:
			// The second quest is started partway through the completion lines, before the bar is
			// closed at 22.
			Quest = 2;
			ChangeDialogue( complete1D3, Speaker.BridgeBuilder );
			D = 22;
			break;
		case 22:
			EnableBar( false );
			D = 25;
			break;
		// 2 quest continue
		case 25:
			if ( ActiveQuest.IsComplete ) {
				CompleteQuest( 2 );
				ChangeDialogue( complete2D1, Speaker.Tree );
				D = 30;
			} else {
				ChangeDialogue( midquest2D1, Speaker.BridgeBuilder );
				// Not-yet-complete loop: 25 → 26 → 22 (close bar) → 25 again.
				D = 26;
			}
			break;
		case 26:
			ChangeDialogue( midquest2D2, Speaker.BridgeBuilder );
			D = 22;
			break;
		// 2 quest complete
		case 30:
			ChangeDialogue( complete2D2, Speaker.BridgeBuilder );
			D = 31;
			break;
		case 31:
			// Quest 3 starts here, with three more lines still to show before the bar closes at
			// 35.
			Quest = 3;
			ChangeDialogue( complete2D3, Speaker.BridgeBuilder );
			D = 32;
			break;
		case 32:
			ChangeDialogue( complete2D4, Speaker.Tree );
			D = 33;
			break;
		case 33:
			ChangeDialogue( complete2D5, Speaker.BridgeBuilder );
			D = 34;
			break;
		case 34:
			ChangeDialogue( complete2D6, Speaker.Tree );
			D = 35;
			break;
		case 35:
			EnableBar( false );
			D = 40;
			break;			
		// 3 quest continue
		case 40:
			if ( ActiveQuest.IsComplete ) {
				CompleteQuest( 3 );
				ChangeDialogue( complete3D1, Speaker.Tree );
				D = 45;
			} else {
				ChangeDialogue( midquest3D1, Speaker.BridgeBuilder );
				// Same loop shape as quest 2: 40 → 41 → 35 (close bar) → 40.
				D = 41;
			}
			break;
		case 41:
			ChangeDialogue( midquest3D2, Speaker.BridgeBuilder );
			D = 35;
			break;
		// complete quest 3
		case 45:
			ChangeDialogue( complete3D2, Speaker.BridgeBuilder );
			D = 46;
			break;
		case 46:
			ChangeDialogue( complete3D3, Speaker.BridgeBuilder );
			D = 47;
			break;
		case 47:
			ChangeDialogue( complete3D4, Speaker.BridgeBuilder );
			D = 48;
			break;
		case 48:
			EnableBar( false );
			// Steps 50–53 repeat "still building" lines until BuildTick moves D to 100.
			D = 50;
			break;
		// All quests complete
		case 50:
			ChangeDialogue( midbuildD1, Speaker.BridgeBuilder );
			D = 51;
			break;
		case 51:
			ChangeDialogue( midbuildD2, Speaker.BridgeBuilder );
			D = 52;
			break;
		case 52:
			ChangeDialogue( midbuildD3, Speaker.BridgeBuilder );
			D = 53;
			break;
		case 53:
			EnableBar( false );
			D = 50;
			break;
		// All quests complete and bridge built
		case 100:
			ChangeDialogue( doneEverythingD1, Speaker.BridgeBuilder );
			D = 101;
			break;
		case 101:
			EnableBar( false );
			// Steps 100 and 101 alternate forever: one line, then the bar is closed.
			D = 100;
			break;
		}
		// Runs after every interaction as well as every tick, so the achievement is set as soon as
		// the third quest completes.
		AchievementCheck();
	}

	private void AchievementCheck() {
		if ( AreAllQuestsComplete ) {
			StatsAndAchievements.getInstance.builtBridge = true;
		}
	}

	/// <summary>
	/// Quest = 0 clears the active quest before the flag is set. Deliveries taken are 10, 7 and 2
	/// of the matching supply item; any other number does nothing beyond clearing the quest.
	/// </summary>
	private void CompleteQuest( int quest ) {
		Quest = 0;
		if ( quest == 1 ) {
			quest1Complete = true;
			supplies1.SetActive( true );
			ChangeItems( ItemList.BridgeSupply1, 10, Actions.Take );
		} else if ( quest == 2 ) {
			quest2Complete = true;
			supplies2.SetActive( true );
			ChangeItems( ItemList.BridgeSupply2, 7, Actions.Take );
		} else if ( quest == 3 ) {
			quest3Complete = true;
			supplies3.SetActive( true );
			ChangeItems( ItemList.BridgeSupply3, 2, Actions.Take );
		}
	}

	/// <summary>
	/// Index 0 is "Yes" and starts quest 1; index 1 is "No". Any other index leaves the dialogue
	/// unchanged.
	/// </summary>
	private void OnQuest1Buttons( int pressedIndex ) {
		switch ( pressedIndex ) {
		case 0:
			Quest = 1;
			ChangeDialogue( 10, acceptD1, Speaker.Tree );
			break;
		case 1:
			ChangeDialogue( -10, denyD1, Speaker.Tree );
			break;
		}
	}
}
