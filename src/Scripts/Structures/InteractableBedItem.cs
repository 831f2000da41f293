/*
 * A bedroll that offers Sleep or Pick Up through a popup and sets Sun.instance.atBed while the
 * player is inside its trigger. Sleeping hides the popup and calls Sun.ForceSleep 0.5 s later.
 * Leaving the trigger clears the flag and hides any open popup.
 */
using UnityEngine;

public class InteractableBedItem : InteractableObject
{
	[SerializeField] private GiveItemNew giveItem;

	private void Start()
	{
		giveItem.allowed = false;
	}

	protected override void OnValidInteract()
	{
		base.OnValidInteract();

		// Skipped while any popup or furnace UI is already showing.
		if (!OptionsPopupWindow.IsActiveAndVisible && !FurnacesManager.IsAnyVisible)
			OptionsPopupWindow.Show("Bedroll", null, new BasicButtonDetails[] { new BasicButtonDetails("Sleep", OnSleep), new BasicButtonDetails("Pick Up", OnPickUp) });
	}

	protected override void OnPlayerEnter()
	{
		base.OnPlayerEnter();
		Sun.instance.atBed = true;
	}

	protected override void OnPlayerExit()
	{
		base.OnPlayerExit();
		Sun.instance.atBed = false;

		if (OptionsPopupWindow.IsActiveAndVisible)
			OptionsPopupWindow.Hide();
	}

	private void OnSleep()
	{
		OptionsPopupWindow.Hide();
		Invoke("DelayedOnSleep", 0.5f);
	}

	private void DelayedOnSleep()
	{
		Sun.ForceSleep();
	}

	private void OnPickUp()
	{
		giveItem.CollectItem(true);
	}
}
