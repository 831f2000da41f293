/*
 * Offers the player a Yes/No choice to take money. On Yes it pays amount, can set CreepyDude
 * angry, records an achievement when the full pirate outfit is equipped, and then destroys or
 * deactivates the object.
 */
using UnityEngine;
using UnityEngine.Serialization;
using EasyInventory = VelsaVel.EasyInventory;

public class StealMoney : Dialogue
{
	public string takeMoney = "Take someone else's money?";
	[Space(10f)]
	public int amount = 10;
	public bool creepyDudesMoney = true;
	public bool destroy = true;

	bool IsWearingPirateGear => PlayerInventory.AreAllEquiped(EasyInventory.ItemNameID.PirateHat, EasyInventory.ItemNameID.Eyepatch, EasyInventory.ItemNameID.PirateSword);

	protected override void OnInteract()
	{
		base.OnInteract();
		// Only state 0 opens the prompt. Leave resets to 0 so the prompt can be shown again.
		if (d == 0)
		{
			ChangeDialogueYesNoButtons(1, takeMoney, Speaker.Tree, Take, Leave);
		}
	}

	void Leave()
	{
		EnableBar(0, false);
	}

	void Take()
	{
		EnableBar(false);
		if (IsWearingPirateGear)
		{
			StatsAndAchievements.getInstance.stoleMoneyAsPirate = true;
		}
		if (creepyDudesMoney)
		{
			CreepyDude.angry = true;
		}
		ChangeMoney(amount);
		if (destroy == true)
		{
			Destroy(gameObject);
		}
		else
		{
			gameObject.SetActiveSafe(false);
		}
	}
}
