/*
 * Runs the shop screen. Static Show picks the smallest shop window that fits the item list, fills
 * its slots and opens the screen, and clicking a slot copies its item into a buy popup. The
 * popup's count stays within 1 to 32. LateUpdate recomputes the price, count text and button
 * states every frame, and OnBuyButton deducts the price from MoneyManager, adds the items to
 * PlayerInventory and updates purchase stats. The player is blocked while the screen is open, and
 * exit input closes the popup first, then the screen.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using TMPro;
using VelsaVel.EasyInventory;
using VelsaVel.EasyDialogue;
using VelsaVel.Utilities;

public class ShopsManager : BasicUI
{
	[Serializable]
	internal class ShopWindow
	{
		[SerializeField]
		protected GameObject window;
		[SerializeField]
		protected TextMeshProUGUI shopNameText;

		protected int maxItems = 3;
		protected ShopSlot[] slots;

		public int MaxItems => maxItems;

		internal ShopWindow(GameObject window, int maxItems)
		{
			this.window = window;
			this.maxItems = maxItems;
		}

		internal void Initialize()
		{
			slots = window.GetComponentsInChildren<ShopSlot>(true);
			// Needs at least one slot; the first one is set to be selected on enable.
			slots[0].SetSelectOnEnable(true);
			maxItems = slots.Length;
		}

		internal void Show(string shopName, bool randomizeItemRotations, params ItemNameID[] items)
		{
			for (int i = 0; i < slots.Length; i++)
			{
				// Slots past the end of the item list get ID -1, so they show empty.
				int itemID = ((i < items.Length) ? ((int)items[i]) : (-1));
				slots[i].Show(itemID, randomizeItemRotations);
			}
			shopNameText.text = shopName;
			window.SetActiveSafe(true);
		}

		internal void Hide()
		{
			window.SetActiveSafe(false);
		}

		internal void SelectFirstSlotIfActive()
		{
			if (window.activeInHierarchy)
			{
				EventSystem.current.SetSelectedGameObject(slots[0].gameObject);
			}
		}
	}

	private const int maxBuyCount = 32;
	private const int minBuyCount = 1;

	private static ShopsManager instance;

	public static Action onShow;
	public static Action onHide;

	[SerializeField]
	private ShopWindow[] shopWindows = new ShopWindow[3]
	{
		new ShopWindow(null, 3),
		new ShopWindow(null, 7),
		new ShopWindow(null, 11)
	};
	[Space(6f)]
	[SerializeField]
	private GameObject buyPopupWindow = null;
	[SerializeField]
	private MoneyInfoElement priceElement;
	[SerializeField]
	private Slot buySlot = null;
	[SerializeField]
	private TextMeshProUGUI buyCountText = null;
	[SerializeField]
	private Button buyLessCountButton = null;
	[SerializeField]
	private Button buyMiddleCountButton = null;
	[SerializeField]
	private Button buyMoreCountButton = null;
	[SerializeField]
	private Button buyButton = null;

	private int buyCountValue = 1;

	public static bool IsAnyVisible => instance != null && instance.IsVisible;

	public override bool IsCoreElement => true;

	private bool IsBuyPoupWindowVisible => buyPopupWindow.activeInHierarchy;

	private decimal CurrentPriceValue
	{
		get
		{
			if (!buySlot.IsNullOrEmpty())
			{
				// Unit price times count, in decimal: a price of 15 at count 4 gives 60. An empty
				// buy slot costs zero.
				return (decimal)buySlot.Item.Details.GetValue(ItemValueType.Price) * (decimal)buyCountValue;
			}
			return decimal.Zero;
		}
	}

	protected override void Awake()
	{
		instance = this;
		base.Awake();
		InitializeWindows();
		SetActive(false);
		InputManager.Mouse.Actions.Scroll.performed += OnScrollInput;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		InputManager.Mouse.Actions.Scroll.performed -= OnScrollInput;
	}

	protected void InitializeWindows()
	{
		foreach (ShopWindow shopWindow in shopWindows)
		{
			shopWindow.Initialize();
		}
	}

	protected override void OnValidExitInputDown()
	{
		base.OnValidExitInputDown();
		if (IsVisible)
		{
			UseCurrentInputEvent();
			if (IsBuyPoupWindowVisible)
			{
				SetBuyPopupActive(false);
			}
			else
			{
				Hide();
			}
		}
	}

	private void OnScrollInput(InputAction.CallbackContext obj)
	{
		if (IsVisible)
		{
			int scroll = InputManager.Mouse.Scroll;
			while (scroll != 0)
			{
				if (scroll > 0)
				{
					// Scrolling up raises the count and scrolling down lowers it, one step per
					// unit, with the error sound at either bound.
					OnMoreAmountButton();
					scroll--;
				}
				else
				{
					OnLessAmountButton();
					scroll++;
				}
			}
		}
	}

	private void LateUpdate()
	{
		priceElement.Set(CurrentPriceValue);
		// Clamping every frame pulls any out-of-range count back to 1..32 before it is shown, and
		// the buy button tracks the current balance.
		buyCountValue = Mathf.Clamp(buyCountValue, 1, 32);
		buyCountText.SetText(buyCountValue.ToString(), true);
		buyLessCountButton.interactable = buyCountValue > 1;
		buyMiddleCountButton.interactable = true;
		buyMoreCountButton.interactable = buyCountValue < 32;
		buyButton.interactable = MoneyManager.Balance >= CurrentPriceValue;
	}

	public override void SetActive(bool value)
	{
		base.SetActive(value);
		base.gameObject.SetActiveSafe(value);
		// Passes this as the blocker, so the player stays disabled while the shop is open.
		Player.SetAllowed(!value, this);
		if (!value)
		{
			SetBuyPopupActive(false);
		}
	}

	public void SetBuyPopupActive(bool value)
	{
		if (buyPopupWindow.activeSelf != value)
		{
			// Any open or close resets the count to 1.
			buyCountValue = 1;
			if (IsVisible)
			{
				if (value)
				{
					PlayShowUIAudioClip();
				}
				else
				{
					PlayHideUIAudioClip();
				}
			}
			buyPopupWindow.SetActiveSafe(value);
			TooltipManager.HideTooltip();
			// Without an active pointer, selection moves to the buy button on open and back to the
			// first slot of the visible window on close.
			if (!InputInfo.IsPointerActive)
			{
				if (value)
				{
					EventSystem.current.SetSelectedGameObject(buyButton.gameObject);
				}
				else
				{
					foreach (ShopWindow item in shopWindows)
					{
						item?.SelectFirstSlotIfActive();
					}
				}
			}
		}
	}

	public void OnCloseButton()
	{
		PlayClickAudioClip();
		Hide();
	}

	public void OnCloseBuyPopupWindowButton()
	{
		PlayClickAudioClip();
		SetBuyPopupActive(false);
	}

	public void OnLessAmountButton()
	{
		if (buyCountValue <= 1)
		{
			PlayErrorAudioClip();
			return;
		}
		PlayClickAudioClip();
		buyCountValue--;
	}

	public void OnMiddleAmountButton()
	{
		PlayClickAudioClip();
		// Toggles between the maximum and 1.
		if (buyCountValue != 32)
		{
			buyCountValue = 32;
		}
		else
		{
			buyCountValue = 1;
		}
	}

	public void OnMoreAmountButton()
	{
		if (buyCountValue >= 32)
		{
			PlayErrorAudioClip();
			return;
		}
		PlayClickAudioClip();
		buyCountValue++;
	}

	public void OnBuyButton()
	{
		PlayClickAudioClip();
		// The balance is checked again here, so a press that arrives with too little money does
		// nothing beyond the click sound.
		if (MoneyManager.Balance >= CurrentPriceValue)
		{
			MoneyManager.Balance -= CurrentPriceValue;
			PlayerInventory.Add(buySlot.Item.ID, buyCountValue);
			AchievementCheck((ItemNameID)buySlot.Item.ID);
			SetBuyPopupActive(false);
		}
	}

	private void AchievementCheck(ItemNameID boughtItem)
	{
		if (boughtItem.Equals(ItemNameID.Hamburger))
		{
			StatsAndAchievements.getInstance.burgersBought += buyCountValue;
		}
		if (boughtItem.EqualsAny(ItemNameID.UnluckyTicket, ItemNameID.RegularTicket, ItemNameID.LuckyTicket, ItemNameID.PremiumTicket))
		{
			StatsAndAchievements.getInstance.ticketsBought += buyCountValue;
		}
	}

	internal ShopWindow GetBestShopWindow(int itemCount)
	{
		// Walks the windows by ascending capacity and returns the first that fits: with capacities
		// 3, 7 and 11, five items get the 7-slot window, and more than the largest capacity gives
		// null.
		foreach (ShopWindow item in shopWindows.OrderBy((ShopWindow item) => item.MaxItems))
		{
			if (itemCount <= item.MaxItems)
			{
				return item;
			}
		}
		return null;
	}

	internal void HideAllShopWindows()
	{
		foreach (ShopWindow shopWindow in shopWindows)
		{
			shopWindow.Hide();
		}
	}

	public static void Show(string shopName, params ItemNameID[] items)
	{
		Show(shopName, false, items);
	}

	public static void Show(string shopName, bool randomizeItemRotations, params ItemNameID[] items)
	{
		if (instance != null)
		{
			instance.ShowInternal(shopName, randomizeItemRotations, items);
			onShow?.Invoke();
		}
	}

	internal void ShowInternal(string shopName, bool randomizeItemRotations, params ItemNameID[] items)
	{
		HideAllShopWindows();
		ShopWindow bestShopWindow = GetBestShopWindow(items.Length);
		// When no window fits, every window stays hidden but the screen still opens.
		if (bestShopWindow != null)
		{
			bestShopWindow.Show(shopName, randomizeItemRotations, items);
		}
		SetActive(true);
	}

	public static void Hide()
	{
		if (instance != null)
		{
			instance.SetActive(false);
			onHide?.Invoke();
		}
	}

	public static void OnSlotInteract(ShopSlot slot)
	{
		if (instance != null)
		{
			PlayClickAudioClipExternal();
			// The slot's item is copied into the popup's own slot, which CurrentPriceValue and
			// OnBuyButton read.
			instance.buySlot.UpdateTo(slot.Item, false);
			instance.SetBuyPopupActive(true);
		}
	}
}
