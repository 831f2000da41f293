using VelsaVel.EasyInventory;
using static EasyDialogue.Utilities.Data;
using UnityEngine;
using System;

/// <summary>
/// A dialogue whose stage D drives the shop: 0 greets, 1 opens the shop, 2 says goodbye, and -1
/// closes the shop.
/// </summary>
public class BasicShop : Dialogue
{
	[SerializeField] protected string shopName = "SHOP NAME";
	[SerializeField] protected ItemNameID[] items = Array.Empty<ItemNameID>();

	[Space(10f), SerializeField] protected Speaker owner;
	[Space(2f), SerializeField] protected string openDialogue;
	[SerializeField] protected string closeDialogue;

	[Space(6f), SerializeField] protected bool randomizeItemRotations;

	protected override void Awake()
	{
		base.Awake();

		// onHide is static, so the handler is removed in OnDestroy to keep a destroyed shop from
		// being called.
		ShopsManager.onHide += OnHide;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		ShopsManager.onHide -= OnHide;
	}

	protected override void OnInteract()
	{
		base.OnInteract();

		switch (D)
		{
			case 0: // Shop Open Dialogue       
				ChangeDialogue(1, openDialogue, owner);
				break;
			case 1: // Shopping
				OpenShop(-1);
				break;
			case 2: // Shop Left Dialogue
				EnableBar(0);
				break;
			case -1: // Close Shop Dialogue
				ShopsManager.Hide();
				break;
		}
	}

	/// <summary>
	/// Callers must pass the index, since there is no default here.
	/// </summary>
	protected void OpenShop(int dialogueIndex)
	{
		EnableBar(dialogueIndex, false, false);
		ShopsManager.Show(shopName, randomizeItemRotations, items);
	}


	// Invoked by the shopping system when it is closed. What then?
	protected virtual void OnHide()
	{
		// Is the event belonging to this instance?
		if (IsInteractable)
			OnHideShop();
	}

	protected virtual void OnHideShop()
	{
		ChangeDialogue(2, closeDialogue, owner); // Goodbye, dialogue
	}
}
