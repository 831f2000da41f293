/*
 * A lazily created singleton component that handles a request to use the item in an inventory
 * slot. The static OnTryUseItem forwards to the instance, which consumes the item only if the slot
 * holds a consumable, reporting this to Player and PlayerInventory and returning true.
 */
using VelsaVel.EasyInventory;
using UnityEngine;


public class CustomUseItemHandler : MonoBehaviour
{
	private const string thisName = "custom-use-item-handler";

	private static CustomUseItemHandler instance;

	private static CustomUseItemHandler SafeInstance
	{
		get
		{
			if (instance == null)
			{
				// If no instance exists yet, one is created on a new GameObject, so callers never
				// need one placed in the scene.
				instance = new GameObject(thisName).AddComponent<CustomUseItemHandler>();
			}
			return instance;
		}
	}

	protected virtual void Awake()
	{
		SingletonCheck();
	}

	protected void SingletonCheck()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (!(instance == this))
		{
			// Only the duplicate component is destroyed, not its GameObject, so the first
			// registered instance keeps handling every call.
			Object.Destroy(this);
		}
	}

	public static bool OnTryUseItem(Slot slot)
	{
		return SafeInstance.OnTryUseItemCustom(slot);
	}

	private bool OnTryUseItemCustom(Slot slot)
	{
		if (!slot.IsNullOrEmpty() && slot.Item.Details.IsOfAnyConsumableType)
		{
			Player.ConsumeItem(slot.Item.Details);
			PlayerInventory.OnItemConsumed(slot.Item.Details);
			return true;
		}
		return false;
	}
}
