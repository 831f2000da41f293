/*
 * A campfire that, on interaction, offers a popup to use its furnace or pick it up. Its
 * item-giving and furnace components are disallowed at Start, so they act only through the popup.
 * Picking up plays a sound, discards the furnace contents, collects the item and closes the popup.
 */
using UnityEngine;
using VelsaVel.EasyAudio;

public class Campfire : InteractableObject
{
	[SerializeField] private GiveItemNew giveItem;
	[SerializeField] private InteractableFurnace interactableFurnace;

	private void Start()
	{
		giveItem.allowed = false;
		interactableFurnace.Allowed = false;
	}

	protected override void OnValidInteract()
	{
		base.OnValidInteract();

		// No popup opens while one is already showing or any furnace UI is visible.
		if (!OptionsPopupWindow.IsActiveAndVisible && !FurnacesManager.IsAnyVisible)
			OptionsPopupWindow.Show("Campfire", null, new BasicButtonDetails[] { new BasicButtonDetails("Use", OnUse), new BasicButtonDetails("Pick Up", OnPickUp) });
	}

	protected override void OnPlayerExit()
	{
		base.OnPlayerExit();

		if (OptionsPopupWindow.IsActiveAndVisible)
			OptionsPopupWindow.Hide();
	}

	private void OnUse()
	{
		interactableFurnace.SetActive(true);
	}

	private void OnPickUp()
	{
		EasyAudioCore.PlayClip("steam-puff-long", 0.8f, null, 1f, true, false, "");
		interactableFurnace.DiscardAllItems();
		giveItem.CollectItem(true);
		OptionsPopupWindow.Hide();
	}
}
