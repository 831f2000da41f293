/*
 * Runs an NPC conversation as a state machine on D, the step number from QuestDialogue, moving one
 * step per interaction. At D == -100 it draws a random unfinished quest whose intro starts at a
 * multiple of 15, or 90 once all five are done. Each quest shows two intro lines, then yes/no
 * buttons whose callback goes through QuestWork to the accept step or its negative deny step;
 * accepting then waits at a step that checks ActiveQuest.IsComplete on each visit. Finishing marks
 * questsComplete, calls ChangeItems and pays money on the next step, and both deny and payment end
 * at -21, which leads back to -100.
 */
using System.Collections.Generic;
using UnityEngine;

public class WinterViking : QuestDialogue
{
	/// <summary>
	/// Set in Awake, so it refers to whichever instance woke last.
	/// </summary>
	public static WinterViking Instance { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	protected override void OnInteract()
	{
		base.OnInteract();

		// -100 is the idle step; drawing here means the chosen quest's intro is shown on this same
		// interaction.
		if (D == -100)
		{
			D = GetRandomQuest();
		}

		switch (D)
		{
			// Steps 0 to 2 are an opening talk that ends at -100, so the interaction after it
			// draws a quest.
			case 0:
				ChangeDialogue(1, talk1D1);
				break;

			case 1:
				ChangeDialogue(2, talk1D2);
				break;

			case 2:
				ChangeDialogue(-100, talk1D3);
				break;

			// Quest 1

			case 15:
				ChangeDialogue(16, quest1D1);
				break;

			case 16:
				// No case matches -10000000, so while the buttons are shown interacting again does
				// nothing here; OnQuest1Buttons chooses the next step.
				ChangeDialogueYesNoButtons(-10000000, quest1D2, OnQuest1Buttons);
				break;

			// Deny steps are the negative of each accept step, as QuestWork produces them: -20 for
			// quest 1, then -35, -50, -65 and -80.
			case -20: // Deny
				ChangeDialogue(-21, denyQuest1D2);
				break;

			case -21: // Close
				// Leads back to -100 so the next interaction draws a quest again; every quest's
				// deny and payment lines pass through here.
				EnableBar(-100);
				break;

			case 20: // Accept
				ChangeDialogue(21, acceptQuest1D2);
				break;

			case 21:
				// The accepted quest waits here: each later interaction reaches 22 and checks
				// progress.
				EnableBar(22);
				break;

			// If not complete the player is sent back to 21, so the check repeats on every visit
			// until the quest is done.
			case 22:
				if (ActiveQuest.IsComplete)
				{
					// EndQuest runs first and relies on quest still holding 1, set by StartQuest
					// when the quest was accepted.
					EndQuest();

					ChangeDialogue(23, completeQuest1D1);
					// Each quest's completion passes its own pair of numbers to ChangeItems; in
					// all five the second number is negative.
					ChangeItems(87, -12);
				}
				else
				{
					ChangeDialogue(21, midquest1D1);
				}

				break;

			case 23:
				ChangeDialogue(-21, completeQuest1D2);
				// Money is paid on the step after the hand-over, matching the 50 gold offered in
				// quest1D1.
				Dialogue.ChangeMoney(50);
				break;

			// Quest 2

			case 30:
				// Quests 2 to 4 repeat quest 1's pattern from 30, 45 and 60; their payouts of 60,
				// 40 and 70 match the offers in their text.
				ChangeDialogue(31, quest2D1);
				break;

			case 31:
				ChangeDialogueYesNoButtons(-10000000, quest2D2, OnQuest2Buttons);
				break;

			case -35: // Deny
				ChangeDialogue(-21, denyQuest2D2);
				break;

			case 35: // Accept
				ChangeDialogue(36, acceptQuest2D2);
				break;

			case 36:
				EnableBar(37);
				break;

			case 37:
				if (ActiveQuest.IsComplete)
				{
					EndQuest();

					ChangeDialogue(38, completeQuest2D1);
					ChangeItems(186, -6);
				}
				else
				{
					ChangeDialogue(36, midquest2D1);
				}

				break;

			case 38:
				ChangeDialogue(-21, completeQuest2D2);
				Dialogue.ChangeMoney(60);
				break;

			// Quest 3

			case 45:
				ChangeDialogue(46, quest3D1);
				break;

			case 46:
				ChangeDialogueYesNoButtons(-10000000, quest3D2, OnQuest3Buttons);
				break;

			case -50: // Deny
				ChangeDialogue(-21, denyQuest3D2);
				break;

			case 50: // Accept
				ChangeDialogue(51, acceptQuest3D2);
				break;

			case 51:
				EnableBar(52);
				break;

			case 52:
				if (ActiveQuest.IsComplete)
				{
					EndQuest();

					ChangeDialogue(53, completeQuest3D1);
					ChangeItems(123, -3);
				}
				else
				{
					ChangeDialogue(51, midquest3D1);
				}

				break;

			case 53:
				ChangeDialogue(-21, completeQuest3D2);
				Dialogue.ChangeMoney(40);
				break;

			// Quest 4

			case 60:
				ChangeDialogue(61, quest4D1);
				break;

			case 61:
				ChangeDialogueYesNoButtons(-10000000, quest4D2, OnQuest4Buttons);
				break;

			case -65: // Deny
				ChangeDialogue(-21, denyQuest4D2);
				break;

			case 65: // Accept
				ChangeDialogue(66, acceptQuest4D2);
				break;

			case 66:
				EnableBar(67);
				break;

			case 67:
				if (ActiveQuest.IsComplete)
				{
					EndQuest();

					ChangeDialogue(68, completeQuest4D1);
					ChangeItems(204, -14);
				}
				else
				{
					ChangeDialogue(66, midquest4D1);
				}

				break;

			case 68:
				ChangeDialogue(-21, completeQuest4D2);
				Dialogue.ChangeMoney(70);
				break;

			// Quest 5

			case 75:
				ChangeDialogue(76, quest5D1);
				break;

			case 76:
				ChangeDialogueYesNoButtons(-10000000, quest5D2, OnQuest5Buttons);
				break;

			case -80: // Deny
				ChangeDialogue(-21, denyQuest5D2);
				break;

			case 80: // Accept
				ChangeDialogue(81, acceptQuest5D2);
				break;

			// Quest 5 has one extra accepted line, so its wait step is 82 and its check 83 rather
			// than 81 and 82.
			case 81:
				ChangeDialogue(82, acceptQuest5D3);
				break;

			case 82:
				EnableBar(83);
				break;

			case 83:
				if (ActiveQuest.IsComplete)
				{
					EndQuest();

					ChangeDialogue(84, completeQuest5D1);
					ChangeItems(6, -20);
				}
				else
				{
					ChangeDialogue(82, midquest5D1);
				}

				break;

			case 84:
				ChangeDialogue(-21, completeQuest5D2);
				Dialogue.ChangeMoney(50);
				break;

			// Done

			case 90:
				ChangeDialogue(91, doneD1);
				break;

			case 91:
				ChangeDialogue(92, doneD2);
				break;

			case 92:
				// Returns to 90 rather than -100, so once every quest is complete the closing
				// lines repeat on each visit and no quest is drawn again.
				EnableBar(90);
				break;

		}
	}

	/// <summary>
	/// Button index 0 accepts; any other index denies.
	/// </summary>
	private void OnQuest1Buttons(int pressedIndex)
	{
		QuestWork(1, pressedIndex.Equals(0), 20, acceptQuest1D1, denyQuest1D1);
	}

	private void OnQuest2Buttons(int pressedIndex)
	{
		QuestWork(2, pressedIndex.Equals(0), 35, acceptQuest2D1, denyQuest2D1);
	}

	private void OnQuest3Buttons(int pressedIndex)
	{
		QuestWork(3, pressedIndex.Equals(0), 50, acceptQuest3D1, denyQuest3D1);
	}

	private void OnQuest4Buttons(int pressedIndex)
	{
		QuestWork(4, pressedIndex.Equals(0), 65, acceptQuest4D1, denyQuest4D1);
	}

	private void OnQuest5Buttons(int pressedIndex)
	{
		QuestWork(5, pressedIndex.Equals(0), 80, acceptQuest5D1, denyQuest5D1);
	}

	/// <summary>
	/// Example: quest 2 accepted starts quest 2 and moves D to 35; denied moves D to -35 with no
	/// quest started.
	/// </summary>
	private void QuestWork(int q, bool accept, int acceptD, DContent acceptDialogue,
	                       DContent denyDialogue)
	{
		if (accept)
		{
			StartQuest(q);
			ChangeDialogue(acceptD, acceptDialogue);
		}
		else
		{
			ChangeDialogue(-acceptD, denyDialogue);
		}
	}

	/// <summary>
	/// Lines for each step, named by quest number and their order within it; the D numbers in
	/// OnInteract decide which one is shown.
	/// </summary>
	public DContent talk1D1 = new DContent("Hello there, can you give me a hand?", Speaker.WinterViking);
	public DContent talk1D2 = new DContent(
		"I’ve come this far so I probably won’t deny you now.", Speaker.Tree);
	public DContent talk1D3 = new DContent("Well you see, I’m making some healing " +
	                                       "soup, but I’m missing few essentials.",
		Speaker.WinterViking);

	public DContent quest1D1 = new DContent("If you can bring me some goo, I’ll pay you " +
	                                        "50 Gold Coins.", Speaker.WinterViking);
	public DContent quest1D2 = new DContent("Accept this quest?", Speaker.Tree);

	public DContent denyQuest1D1 = new DContent(
		"That sound like a sticky situation, too sticky for me.",
		Speaker.Tree);
	public DContent denyQuest1D2 = new DContent("Come back later then, I’ll still be " +
	                                            "needing it.", Speaker.WinterViking);

	public DContent acceptQuest1D1 = new DContent("Sure, I’ll go grab some.", Speaker.Tree);
	public DContent acceptQuest1D2 = new DContent("Very good, I’ll be waiting.",
		Speaker.WinterViking);
	public DContent midquest1D1 = new DContent("Where is my goo? I heard it can be found in " +
	                                           "the jungle.", Speaker.WinterViking);

	public DContent completeQuest1D1 = new DContent(
		"Here’s your goo. Please be mature with it, it’s not for pranking.", Speaker.Tree);
	public DContent
		completeQuest1D2 = new DContent("Thank you! Here is your pay.", Speaker.WinterViking);

	public DContent quest2D1 = new DContent(
		"I need some fresh Poison Fruit, I’ll pay you 60 gold coins to get some for me.",
		Speaker.WinterViking);
	public DContent quest2D2 = new DContent("Accept this quest?", Speaker.Tree);
	public DContent denyQuest2D1 = new DContent("That sounds dangerous, maybe later",
		Speaker.Tree);

	public DContent denyQuest2D2 = new DContent(
		"Come back later then, I’ll still be needing it.", Speaker.WinterViking);

	public DContent acceptQuest2D1 = new DContent("I think I can manage that no problem.",
		Speaker.Tree);
	public DContent
		acceptQuest2D2 = new DContent("Very good, I’ll be waiting.", Speaker.WinterViking);
	public DContent
		midquest2D1 = new DContent("Where is my Poison Fruit? It only grows in the Hills.",
			Speaker.WinterViking);

	public DContent completeQuest2D1 = new DContent(
		"Here you go, some fresh poison fruit.", Speaker.Tree);
	public DContent
		completeQuest2D2 = new DContent("Thank you! Here is your pay.", Speaker.WinterViking);

	public DContent quest3D1 = new DContent(
		"Okay, I need some healing leaves. If you bring me some, I’ll pay you 40 " +
		"gold coins.",
		Speaker.WinterViking);
	public DContent quest3D2 = new DContent("Accept this quest?", Speaker.Tree);
	public DContent denyQuest3D1 = new DContent("Nah, I’m too lazy.", Speaker.Tree);
	public DContent denyQuest3D2 = new DContent(
		"Come back later then, I’ll still be needing it.", Speaker.WinterViking);
	public DContent acceptQuest3D1 = new DContent("Fine I’ll get your doctor plants or " +
	                                              "whatever...",
		Speaker.Tree);
	public DContent acceptQuest3D2 = new DContent("Very good, I’ll be waiting.",
		Speaker.WinterViking);
	public DContent midquest3D1 = new DContent("Where are the healing leaves?",
		Speaker.WinterViking);
	public DContent
		completeQuest3D1 = new DContent("Alrighty, here are the leaves.", Speaker.Tree);
	public DContent
		completeQuest3D2 = new DContent("Thank you! Here is your pay.", Speaker.WinterViking);

	public DContent quest4D1 = new DContent(
		"I’ll be needing some crab steak. If you bring me some, I’ll pay you 70 gold " +
		"coins.", Speaker.WinterViking);
	public DContent quest4D2 = new DContent("Accept this quest?", Speaker.Tree);
	public DContent
		denyQuest4D1 =
			new DContent("But... Crabs have claws, and I don’t want to mess with claws.",
				Speaker.Tree);
	public DContent denyQuest4D2 = new DContent(
		"Actually pinchers. But hey. It’s your life.", Speaker.WinterViking);
	public DContent acceptQuest4D1 = new DContent(
		"Easy as pie. I’ll be back super quick.", Speaker.Tree);
	public DContent
		acceptQuest4D2 = new DContent("Very good, I’ll be waiting.", Speaker.WinterViking);

	public DContent
		midquest4D1 = new DContent("Where is the crab steak? Try looking in the ocean.",
			Speaker.WinterViking);

	public DContent completeQuest4D1 = new DContent(
		"Here you go, fresh crab steak. I got it myself.", Speaker.Tree);

	public DContent
		completeQuest4D2 = new DContent("Thank you! Here is your pay.", Speaker.WinterViking);

	public DContent quest5D1 = new DContent("Could you fetch some Red Hot Peppers for me? " +
	                                        "I’ll pay you 50 gold coins.",
		Speaker.WinterViking);
	public DContent quest5D2 = new DContent("Accept this quest?", Speaker.Tree);
	public DContent denyQuest5D1 = new DContent("Sounds a little spicy for me.",
		Speaker.Tree);
	public DContent denyQuest5D2 = new DContent(
		"Come back later then, I’ll still be needing them.", Speaker.WinterViking);

	public DContent acceptQuest5D1 = new DContent("Sounds easy enough, I’m on it.",
		Speaker.Tree);
	public DContent acceptQuest5D2 = new DContent("Don’t touch your eyes while harvesting, " +
	                                              "they sting.",
		Speaker.WinterViking);
	public DContent acceptQuest5D3 =
		new DContent("I hadn’t planned on it, but thanks for the advice anyhow.",
			Speaker.Tree);
	public DContent midquest5D1 = new DContent("Where are the peppers?", Speaker.WinterViking);
	public DContent completeQuest5D1 = new DContent(
		"Here are your peppers. They are uber common.", Speaker.Tree);
	public DContent
		completeQuest5D2 = new DContent("Thank you! Here is your pay.", Speaker.WinterViking);

	public DContent doneD1 = new DContent("Hey, need help with anything else?", Speaker.Tree);

	public DContent doneD2 = new DContent("No, I have everything I need now! Thanks though!",
		Speaker.WinterViking);

	/// <summary>
	/// One flag per quest, index q - 1 for quest q; within this class only EndQuest sets them.
	/// </summary>
	public bool[] questsComplete = new bool[5];

	#region Quests

	private void StartQuest(int q)
	{
		quest = q;
	}

	private void EndQuest()
	{
		// Quest q marks index q - 1, then quest goes back to 0 so no quest is active.
		questsComplete[quest - 1] = true;
		quest = 0;
	}

	/// <summary>
	/// Candidate start steps are (i + 1) * 15, giving 15, 30, 45, 60 and 75 for quests 1 to 5.
	/// Example: with quests 1 and 3 done, the draw is among 30, 60 and 75.
	/// </summary>
	private int GetRandomQuest()
	{
		var quests = new List<int>();

		for (int i = 0; i < questsComplete.Length; i++)
		{
			if (!questsComplete[i])
			{
				quests.Add((i + 1) * 15);
			}
		}

		// With no quest left it returns 90, the closing talk.
		return quests.Count > 0 ? quests.RandomItem() : 90;
	}

	#endregion
}
