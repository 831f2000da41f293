/*
 * Shows one configurable line from a chosen speaker and closes on the next interaction or when the
 * player leaves the trigger.
 */
using UnityEngine;

public class Sign : Dialogue
{
	[SerializeField] string signSays;
	[SerializeField] Speaker talker;
		
	protected override void OnInteract()
	{
		base.OnInteract();
		switch (D)
		{
			case 0:
				ChangeDialogue(1, signSays, talker, true);
				break;

			case 1:
				EnableBar(0, false);
				break;
		}
	}

	protected override void OnPlayerExitTrigger()
	{
		base.OnPlayerExitTrigger();
		EnableBar(0, false);
	}
}
