/*
 * Runs the adventurer's conversation as a state machine on D, with one step per interaction. Below
 * level 10 the player gets a chain of negative states that ends at -10. Otherwise state 1 opens
 * shop 2. State -10 closes the dialogue bar and resets it to 0.
 */
using UnityEngine;

public class AdventurerDialogue : BasicShop
{
	protected override void OnInteract()
	{
		switch (D)
		{
		// Unlisted states do nothing, so the bar stays on its current state.
		default:
			return;
		case 0:
			if (ExperienceManager.Level < 10)
			{
				ChangeDialogue(-1, "What brings a youngster like yourself up here?", Speaker.Adventurer);
			}
			else
			{
				ChangeDialogue(1, "Hey bud, check out my deals, they're for only the finest of warriors...", Speaker.Adventurer);
			}
			return;
		case -1:
			ChangeDialogue(-2, "Just exploring bro.", Speaker.Tree);
			return;
		case -2:
			ChangeDialogue(-3, "I only talk with experienced warriors.", Speaker.Adventurer);
			return;
		case -3:
			ChangeDialogue(-4, "Come back when you've got some life experience son.", Speaker.Adventurer);
			return;
		case -4:
			ChangeDialogue(-5, "What are you saying?", Speaker.Tree);
			return;
		case -5:
			ChangeDialogue(-6, "Oh, I think you can guess...", Speaker.Adventurer);
			return;
		case -6:
			ChangeDialogue(-10, "Okay then...", Speaker.Tree);
			return;
		case 1:
			OpenShop(2);
			return;
		case -10:
			break;
		}
		EnableBar(0, false);
	}

	protected override void OnHideShop()
	{
		ChangeDialogue(-10, "Come back soon brother.", Speaker.Adventurer);
	}
}
