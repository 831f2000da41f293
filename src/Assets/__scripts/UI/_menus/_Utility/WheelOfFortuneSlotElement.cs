/*
 * Draws one wheel slot from either an item ID or a money amount. Every SetContent call rewrites
 * the icon and all money parts together, so whichever setter runs last decides what is visible.
 */
using VelsaVel.EasyInventory;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WheelOfFortuneSlotElement : MonoBehaviour
{
    internal void SetMoneyContent(int moneyValue)
    {
        SetContent(null, moneyValue);
    }

    internal void SetItemContent(int itemID)
    {
        SetContent(itemID, null);
    }

    private void SetContent(int? itemID, int? moneyValue)
    {
        // Money shows only when above 0. An amount of 99 shows the coins icon, 100 or more shows
        // money bags, and 0 hides all money parts.
        bool setMoneyState = moneyValue != null && moneyValue > 0;

        if (itemID != null)
            itemIcon.sprite = ItemDatabase.GetItem(itemID.Value).Icon;

        itemIcon.gameObject.SetActiveSafe(itemID != null);

        if (setMoneyState)
            valueText.text = moneyValue.ToString();
        valueTextBase.gameObject.SetActiveSafe(setMoneyState);
        coinsIcon.gameObject.SetActiveSafe(setMoneyState && moneyValue.Value < 100);
        moneyBagsIcon.gameObject.SetActiveSafe(setMoneyState && moneyValue.Value >= 100);
    }

    #region References
    [SerializeField]
    private Image itemIcon;

    [SerializeField]
    private GameObject coinsIcon;

    [SerializeField]
    private GameObject moneyBagsIcon;

    [SerializeField]
    private GameObject valueTextBase;

    [SerializeField]
    private TextMeshProUGUI valueText;
    #endregion References
}
