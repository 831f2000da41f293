/*
 * Runs a cowboy NPC who sells a hint to a three-digit code. Three random digits are drawn once in
 * Awake and exposed through the static RandomNumbers. Each interaction reads step D, shows a line
 * and names the next step, and the yes/no prompt at step 11 passes control to OnBuyCodeButtons,
 * which branches on Cash. After payment, UpdateDialogueNumberValues writes the digits into the
 * hint lines before the first one is shown. Later visits loop through steps 60 to 62, repeating
 * the first and last digit.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class PasscodeCowboy : Dialogue
{
	#region Dialogue
	public DContent talkD1 = new DContent("Hey there, you looking for treasure?", Speaker.PasscodeCowboy);
	public DContent talkD2 = new DContent("Vast riches for me? For sure!", Speaker.Tree);
	public DContent talkD3 = new DContent("Well I heard of a legend that there’s a cave somewhere around here.", Speaker.PasscodeCowboy);
	public DContent talkD4 = new DContent("Inside this cave is untold riches.", Speaker.PasscodeCowboy);
	public DContent talkD5 = new DContent("Where can I find this cave?", Speaker.Tree);
	public DContent talkD6 = new DContent("I don’t know, then again I don’t get around much either.", Speaker.PasscodeCowboy);
	public DContent talkD7 = new DContent("The Legend says that the entrance to the cave is locked with a secret three number code.", Speaker.PasscodeCowboy);
	public DContent talkD8 = new DContent("What is it?", Speaker.Tree);
	public DContent talkD9 = new DContent("Well now hold on. If I’m going to give you a code to untold riches, you better pay!", Speaker.PasscodeCowboy);
	public DContent talkD10 = new DContent("How much?", Speaker.Tree);
	public DContent talkD11 = new DContent("I think 20 gold coins should cover it.", Speaker.PasscodeCowboy);
	public DContent talkD12 = new DContent("Buy the code?", Speaker.Tree);

	public DContent denyD1 = new DContent("This is such a scam, I’m outta here.", Speaker.Tree);
	public DContent denyD2 = new DContent("Come back if you change your mind.", Speaker.PasscodeCowboy);

	public DContent acceptNoMoneyD1 = new DContent("Sorry I don’t have enough.", Speaker.Tree);
	public DContent acceptNoMoneyD2 = new DContent("Well come back later then.", Speaker.PasscodeCowboy);

	public DContent acceptD1 = new DContent("Fine, here’s the money, now tell me the code.", Speaker.Tree);
	public DContent acceptD2 = new DContent("Well I can’t recall the whole code but I do know this;", Speaker.PasscodeCowboy);
	public DContent acceptD3 = new DContent("The first number is #1.", Speaker.PasscodeCowboy);
	public DContent acceptD4 = new DContent("The second number is an #2 number.", Speaker.PasscodeCowboy);
	public DContent acceptD5 = new DContent("And the final number is #3, I think...", Speaker.PasscodeCowboy);
	public DContent acceptD6 = new DContent("That tiny bit of info isn’t worth 20 bucks!", Speaker.Tree);
	public DContent acceptD7 = new DContent("Well you get what you paid for, that’s all I know.", Speaker.PasscodeCowboy);

	public DContent doneD1 = new DContent("Find that treasure yet? I still remember the first number is #1 and the last number is #3.", Speaker.PasscodeCowboy);
	public DContent doneD2 = new DContent("That’s none of your concern...", Speaker.Tree);
	#endregion

	public static PasscodeCowboy Instance { get; private set; }

	/// <summary>
	/// Holds the three digits drawn in Awake: index 0 is the first digit, 1 the second and 2 the
	/// last.
	/// </summary>
	internal int[] randomNumbers;
	/// <summary>
	/// Gives {-1, -1, -1} when no cowboy has run Awake, so callers get a fixed answer instead of a
	/// null reference.
	/// </summary>
	internal static int[] RandomNumbers => Instance != null ? Instance.randomNumbers : new int[] { -1, -1, -1 };

	protected override void Awake()
	{
		Instance = this;
		base.Awake();

		InitializeRandomNumbers();
	}

	void InitializeRandomNumbers()
	{
		// Called only from Awake, so the digits stay the same for the life of this instance.
		randomNumbers = new int [3];

		for (int i = 0; i < 3; i++)
		{
			// Each digit is drawn with the bounds 1 and 9 as passed to CRandom.RangeS.
			randomNumbers[i] = CRandom.RangeS(1, 9);
		}
	}

	/// <summary>
	/// Swaps the #1, #2 and #3 placeholders for the digits. Replace finds nothing once a
	/// placeholder is gone, so calling this again at step 16 or 60 leaves the text as it is. The
	/// second digit is given only as the word from ToOddEvenString, not as the digit.
	/// </summary>
	void UpdateDialogueNumberValues()
	{
		acceptD3.content = acceptD3.content.Replace("#1", randomNumbers[0].ToString());
		acceptD4.content = acceptD4.content.Replace("#2", randomNumbers[1].ToOddEvenString());
		acceptD5.content = acceptD5.content.Replace("#3", randomNumbers[2].ToString());

		doneD1.content = doneD1.content.Replace("#1", randomNumbers[0].ToString()).Replace("#3", randomNumbers[2].ToString());
	}

	protected override void OnInteract()
	{
		base.OnInteract();

		switch (D)
		{
			// Step 12 has no case, so interacting while the buy buttons are up does nothing.
			default: return;

			case 0: ChangeDialogue(1, talkD1); return;
			case 1: ChangeDialogue(2, talkD2); return;
			case 2: ChangeDialogue(3, talkD3); return;
			case 3: ChangeDialogue(4, talkD4); return;
			case 4: ChangeDialogue(5, talkD5); return;
			case 5: ChangeDialogue(6, talkD6); return;
			case 6: ChangeDialogue(7, talkD7); return;
			case 7: ChangeDialogue(8, talkD8); return;
			case 8: ChangeDialogue(9, talkD9); return;
			case 9: ChangeDialogue(10, talkD10); return;
			case 10: ChangeDialogue(11, talkD11); return;
			case 11: ChangeDialogueYesNoButtons(12, talkD12, OnBuyCodeButtons); return;

			case -15: ChangeDialogue(-16, denyD2); return;
			case -16: EnableBar(0, false); return;

			// The no-money path rejoins the refusal ending at -16, which closes the bar with 0, so
			// the whole pitch plays again on the next visit.
			case -20: ChangeDialogue(-16, acceptNoMoneyD2); return;
			case 15: ChangeDialogue(16, acceptD2); return;
			case 16: UpdateDialogueNumberValues(); ChangeDialogue(17, acceptD3); return;
			case 17: ChangeDialogue(18, acceptD4); return;
			case 18: ChangeDialogue(19, acceptD5); return;
			case 19: ChangeDialogue(20, acceptD6); return;
			case 20: ChangeDialogue(21, acceptD7); return;
            // Closes with 60 instead of 0, so later visits go to the short reminder at case 60
            // rather than the sales pitch.
            case 21: EnableBar(60, false); return;

			case 60: UpdateDialogueNumberValues(); ChangeDialogue(61, doneD1); return;
			case 61: ChangeDialogue(62, doneD2); return;
			case 62: EnableBar(60, false);  return;
		}
	}

    void OnBuyCodeButtons(int pressedIndex)
    {
        if (pressedIndex == 0)
        {
            // Example: with 25 coins the player pays 20 and hears the hint; with 19 the player
            // gets the come-back-later path and keeps the coins.
            if (Cash >= 20)
            {
                ChangeDialogue(15, acceptD1);
                ChangeMoney(-20);
            }
            else
            {
                ChangeDialogue(-20, acceptNoMoneyD1);
            }
        }
        else
        {
            ChangeDialogue(-15, denyD1);
        }
    }
}
