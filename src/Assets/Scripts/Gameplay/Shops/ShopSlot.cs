/*
 * A shop slot shows a single item of the given ID, with its price in the tooltip. Clicking a
 * filled slot passes it to ShopsManager, which opens the buy popup.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using VelsaVel.EasyInventory;
using VelsaVel.Utilities;

public class ShopSlot : Slot
{
	private const float randomRotationRange = 16f;

	/// <summary>
	/// The price is prefixed with sprite 0, coloured and sized, and placed above the base tooltip
	/// text.
	/// </summary>
	protected override string TooltipDisplay => ("<sprite=0>" + StringExtensions.AddRichTextColorTag(base.Item.Details.GetValue(ItemValueType.Price).ToString(), "#FFDF00")).AddRichTextSizeTag(45) + "\n" + base.TooltipDisplay;

	public void Show(int itemID, bool randomizeRotation = false)
	{
		UpdateTo(new Item(itemID, 1), false);
		if (randomizeRotation)
		{
			// A random tilt between -16 and 16 degrees about the z axis.
			itemIconImage.transform.localRotation = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(-16f, randomRotationRange));
		}
		else
		{
			itemIconImage.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		}
	}

	public override void OnInteract()
	{
		if (!this.IsNullOrEmpty())
		{
			ShopsManager.OnSlotInteract(this);
		}
		else
		{
			Inventory.PlayErrorAudio();
		}
	}

	/// <summary>
	/// Empty overrides keep the base pointer handling from running for shop slots.
	/// </summary>
	protected override void OnPointerDown(InputAction.CallbackContext obj)
	{
	}

	protected override void OnPointerUp(InputAction.CallbackContext obj)
	{
	}

	public override bool TryUse(Vector3? discardPosition)
	{
		return true;
	}

	public void SetSelectOnEnable(bool value)
	{
		selectOnEnable = value;
	}
}
