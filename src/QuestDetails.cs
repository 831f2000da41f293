/*
 * Describes one serializable quest goal and reads its progress live. For item goals, progress is
 * the inventory count; for money goals, it is the balance. A value set through SetValue overrides
 * both, and an unset value is -1. Description and Icon build defaults from the target item or
 * money when the inspector leaves them blank, and the interface methods wrap these properties for
 * callers that see only IQuestDetails.
 */
using System;
using VelsaVel.EasyDialogue;
using VelsaVel.EasyInventory;
using UnityEngine;


[Serializable]
public class QuestDetails : IQuestDetails
{
	protected enum Type
	{
		Item,
		Other,
		Money
	}

	[SerializeField]
	protected bool active;

	[Space(4f)]
	[SerializeField]
	protected Speaker character = Speaker.Null;

	[SerializeField]
	protected Region region = Region.None;

	[Space(6f)]
	[SerializeField]
	protected Type type;

	[SerializeField]
	protected int itemID;

	[Tooltip("Tags: @itemName")]
	[SerializeField]
	protected string description = "";

	[Tooltip("Add an 's' to the end of the item name if there is more than 1 target value. [apple -> apples]")]
	[SerializeField]
	private bool AddPluralToEnd = true;

	[Tooltip("Change 'a' to 'an'. [Get a apple. -> Get an apple.]")]
	[SerializeField]
	private bool ChangeAToAn;

	[Tooltip("Change the last 'y' in the item name to an 'ie' if there is more than 1 target value. [berrys -> berries]")]
	[SerializeField]
	private bool ChangeYToIE;

	[SerializeField]
	protected Sprite icon;

	[SerializeField]
	protected int targetValue;

	/// <summary>
	/// -1 means no value has been set, so Value falls back to live inventory or balance; an Other
	/// quest with no value set reports -1.
	/// </summary>
	protected int value = -1;

	public bool IsActive => active;

	public Sprite CharacterIcon => DialogueManager.GetIcon(character);

	public Sprite RegionIcon => Regions.GetIcon(region);

	protected bool IsTypeItem => type == Type.Item;

	protected bool IsTypeMoney => type == Type.Money;

	private ItemDetails TargetItem
	{
		get
		{
			ItemDetails itemDetails = ItemDatabase.GetItem(itemID);
			if (!itemDetails.IsValid())
			{
				return null;
			}
			return itemDetails;
		}
	}

	protected string ItemName
	{
		get
		{
			if (TargetItem == null)
			{
				return "";
			}
			return TargetItem.Name;
		}
	}

	private bool CustomDescription => description != "";

	public string Description
	{
		get
		{
			// Example: item "Berry", targetValue 3, ChangeYToIE and AddPluralToEnd set gives
			// "berries", and with no description the result is "Get some berries."; with
			// targetValue 1 and ChangeAToAn set, "Apple" gives "Get an apple."
			if (type == Type.Item && TargetItem != null)
			{
				string text = ItemName.ToLower();
				if (targetValue > 1)
				{
					if (ChangeYToIE && text.Substring(text.Length - 1) == "y")
					{
						text = text.Remove(text.Length - 1) + "ie";
					}
					if (AddPluralToEnd)
					{
						text += "s";
					}
				}
				if (description == "")
				{
					string text2 = (ChangeAToAn ? "an " : "a ");
					return ((targetValue > 1) ? "Get some " : ("Get " + text2)) + text + ".";
				}
				// A custom description keeps its own text and only has @itemName replaced with the
				// adjusted name.
				return description.Replace("@itemName", text);
			}
			if (type == Type.Money && description == "")
			{
				return "Earn some money.";
			}
			return description;
		}
	}

	public Sprite Icon
	{
		get
		{
			if (icon == null && type == Type.Item && TargetItem != null)
			{
				return TargetItem.Icon;
			}
			if (icon == null && type == Type.Money)
			{
				// A target of 1 or less shows the coin icon; larger money targets show the bag
				// icon.
				if (TargetValue <= 1)
				{
					return MoneyManager.CoinIcon;
				}
				return MoneyManager.BagIcon;
			}
			return icon;
		}
	}

	public int Value
	{
		get
		{
			// A value set through SetValue, including 0, takes priority over live counts, because
			// only negative values fall through.
			int num = value;
			if (num < 0 && type == Type.Item)
			{
				num = PlayerInventory.ContainsCount(itemID);
			}
			if (num < 0 && type == Type.Money)
			{
				num = (int)MoneyManager.Balance;
			}
			return num;
		}
	}

	public int TargetValue => targetValue;

	public string ValueDisplay
	{
		get
		{
			return Value + "/" + targetValue;
		}
	}

	public bool IsComplete
	{
		get
		{
			if (this != null)
			{
				// Compares with the same Value, so a money quest completes as soon as the balance
				// reaches targetValue.
				return Value >= targetValue;
			}
			return false;
		}
	}

	public QuestDetails()
	{
	}

	public QuestDetails(string description, Sprite icon, int targetValue)
	{
		this.description = description;
		this.icon = icon;
		this.targetValue = targetValue;
	}

	public void SetActive(bool value)
	{
		active = value;
		if (value)
		{
			// Activating also makes this the focused quest, while deactivating leaves the focus
			// unchanged.
			QuestsManager.SetFocusedQuest(this);
		}
	}

	public void SetValue(int value)
	{
		this.value = value;
	}

	public bool IsCurrentlyActive()
	{
		return active;
	}

	public bool IsCompleted()
	{
		return IsComplete;
	}

	public void Deactivate()
	{
		active = false;
	}

	public string GetDescription()
	{
		return Description;
	}

	public Sprite GetIcon()
	{
		return Icon;
	}

	public string GetValueDisplay()
	{
		return ValueDisplay;
	}

	public Sprite GetAnnouncerIcon()
	{
		return CharacterIcon;
	}

	public Sprite GetRegionIcon()
	{
		return RegionIcon;
	}

	void IQuestDetails.AutoComplete()
	{
		// Fills the goal by granting exactly targetValue items or money, so IsComplete becomes
		// true when the count started at zero or more; Other quests simply set value to the
		// target.
		switch (type)
		{
		case Type.Item:
			PlayerInventory.Add(itemID, targetValue);
			break;
		case Type.Money:
			MoneyManager.Balance += targetValue;
			break;
		case Type.Other:
			value = targetValue;
			break;
		default:
			if (itemID > 0)
			{
				PlayerInventory.Add(itemID, targetValue);
			}
			break;
		}
	}
}
