/*
 * Sells from a single slot. The player picks a count between 1 and the stack size with the less,
 * middle and more buttons or the mouse wheel, and the worth shown is the item's Worth value times
 * that count. Selling adds the worth to MoneyManager.Balance and removes the count from the slot.
 * LateUpdate re-clamps the count and refreshes the texts and button states every frame, so the
 * button handlers only step the count. Showing the menu disallows Player and hiding allows it
 * again; going inactive also calls FleaMarket.OnMenuClose. The scroll handler is subscribed in
 * Awake and removed in OnDestroy.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using VelsaVel.EasyInventory;

public class FleaMarketMenu : BasicUI {
	private const int minSellCount = 1;

	private static FleaMarketMenu instance;

	[SerializeField] private TextMeshProUGUI worthValueText;

	[SerializeField] private Slot sellSlot;
	[SerializeField] private TextMeshProUGUI sellCountText;
	[SerializeField] private Button sellLessCountButton;
	[SerializeField] private Button sellMiddleCountButton;
	[SerializeField] private Button sellMoreCountButton;
	[SerializeField] private Button sellButton;
	[SerializeField] private RectTransform pointerOverScrollZone;

	private int sellCountValue = 1;


	public override bool IsCoreElement => true;

	private bool IsPointerOverScrollZone => InputInfo.LastUsedDeviceWasMouse && pointerOverScrollZone.ContainsPointer();

	/// <summary>
	/// Converted to decimal before multiplying. For example, a Worth of 2.5 with a count of 4 gives
	/// 10; an empty slot gives 0.
	/// </summary>
	private decimal CurrentWorthValue => !sellSlot.IsNullOrEmpty() ? (decimal)sellSlot.Item.Details.GetValue(ItemValueType.Worth) * sellCountValue : decimal.Zero;
	private int SellSlotItemCount => !sellSlot.IsNullOrEmpty() ? sellSlot.Item.Count : 0;


	protected override void Awake() {
		instance = this;

		base.Awake();
		SetActive(false);
		InputManager.Mouse.Actions.Scroll.performed += OnScrollInput;
	}
	protected override void OnDestroy() {
		base.OnDestroy();
		InputManager.Mouse.Actions.Scroll.performed -= OnScrollInput;
	}

	protected override void OnValidExitInputDown() {
		base.OnValidExitInputDown();

		if (IsVisible && IsCurrentInputEventValid) {
			UseCurrentInputEvent();

			OnCloseButton();
		}
	}

	private void OnScrollInput(InputAction.CallbackContext obj) {
		if (IsVisible) {
			// The wheel adjusts the count only for stacks of more than one item and only while the
			// mouse is over the scroll zone.
			if (SellSlotItemCount > 1 && IsPointerOverScrollZone) {
				var validScrollValue = InputManager.Mouse.Scroll;
				// Each unit of scroll is one step. A scroll of +2 calls OnMoreAmountButton twice,
				// and each step plays its own click or error sound.
				while (validScrollValue != 0) {
					if (validScrollValue > 0) {
						OnMoreAmountButton();
						validScrollValue--;
					} else {
						OnLessAmountButton();
						validScrollValue++;
					}
				}
			}
		}
	}


	public override void SetActive(bool value) {
		base.SetActive(value);
		gameObject.SetActiveSafe(value);

		Player.SetAllowed(!value, this);
	}
	protected override void OnActiveStateChanged(bool isActive) {
		base.OnActiveStateChanged(isActive);
		if (!isActive) {
			FleaMarket.OnMenuClose();
		}
	}

	private void LateUpdate() {
		worthValueText.SetText("$" + CurrentWorthValue);

		// Keeps the count within 1 and the current stack size. For example, if a stack shrinks
		// from 5 to 3, a chosen count of 5 drops to 3.
		sellCountValue = Mathf.Clamp(sellCountValue, minSellCount, SellSlotItemCount);
		// An empty slot always shows 0, whatever sellCountValue holds.
		sellCountText.SetText((SellSlotItemCount > 0 ? sellCountValue : 0).ToString());
		sellLessCountButton.interactable = SellSlotItemCount > 0 && sellCountValue > minSellCount;
		sellMiddleCountButton.interactable = SellSlotItemCount > 0;
		sellMoreCountButton.interactable = SellSlotItemCount > 0 && sellCountValue < SellSlotItemCount;
		// Items with zero worth cannot be sold.
		sellButton.interactable = CurrentWorthValue > decimal.Zero && SellSlotItemCount > 0;
	}


	public void OnCloseButton() {
		PlayClickAudioClip();
		SetActive(false);
	}

	public void OnLessAmountButton() {
		if (sellCountValue <= minSellCount) {
			PlayErrorAudioClip();
			return;
		}

		PlayClickAudioClip();
		sellCountValue--;
	}
	public void OnMiddleAmountButton() {
		PlayClickAudioClip();

		// Toggles between the whole stack and one item. For example, 3 of 8 becomes 8, and 8 of 8
		// becomes 1.
		if (sellCountValue != SellSlotItemCount) {
			sellCountValue = SellSlotItemCount;
		} else {
			sellCountValue = minSellCount;
		}
	}
	public void OnMoreAmountButton() {
		if (sellCountValue >= SellSlotItemCount) {
			PlayErrorAudioClip();
			return;
		}

		PlayClickAudioClip();
		sellCountValue++;
	}

	public void OnSellButton() {
		PlayClickAudioClip();

		// Stats and balance are updated before the removal because CurrentWorthValue reads the
		// slot's item, which RemoveCount can empty.
		StatsAndAchievements.getInstance.itemsSoldAtMarket += sellCountValue;
		MoneyManager.Balance += CurrentWorthValue;

		// RemoveCount takes the count by ref, so a local copy is passed and sellCountValue is left
		// for LateUpdate to clamp.
		var count = sellCountValue;
		sellSlot.RemoveCount(ref count);

		// Once a non-pointer sale empties the slot, selection moves to the sell slot, since the
		// sell button stops being interactable.
		if (!InputInfo.IsPointerActive && SellSlotItemCount < 1) {
			EventSystem.current.SetSelectedGameObject(sellSlot.gameObject);
		}
	}


	public static void Show() {
		if (instance != null) {
			instance.SetActive(true);
		}
	}
	public static void Hide() {
		if (instance != null) {
			instance.SetActive(false);
		}
	}
}
