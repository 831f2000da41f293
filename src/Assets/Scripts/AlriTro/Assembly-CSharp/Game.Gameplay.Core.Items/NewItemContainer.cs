/*
 * Holds one drop-table entry that pairs an item identifier with a drop chance and a drop amount
 * range, and builds a readable label from them. The chance is a numerator/denominator pair, and
 * the amount is a minimum/maximum pair.
 */
using VelsaVel.EasyInventory;
using VelsaVel.Utilities;
using System;
using UnityEngine;

[System.Serializable]
public class NewItemContainer
{

    public NewItemContainer(ItemNameID itemNameID, Vector2Int oddsOfDropping, Vector2Int randomDropAmountRange)
    {
        this.itemNameID = itemNameID;
        this.oddsOfDropping = oddsOfDropping;
        this.randomDropAmountRange = randomDropAmountRange;
    }
    public NewItemContainer() { }
    public ItemNameID itemNameID;

    [Tooltip("The odds of this item dropping (1/1 = 100% chance, 1/10 = 10% chance)."), HideInInspector]
    public Vector2Int oddsOfDropping = new Vector2Int(1, 1);

    [Tooltip("The random amount of items that can drop. (1/1 = 1, 2/2 = 2, 1/2 = potentially 1 or 2 depending on random chance)."), HideInInspector]
    public Vector2Int randomDropAmountRange = new Vector2Int(1, 1);

    /// <summary>
    /// Builds the label from those values; for example, amount (1,2) with odds (1,4) gives "... x
    /// (1 to 2) @ 25% chance". The int cast truncates, so odds 1/3 show as 33%.
    /// </summary>
    internal string ListElementName { get { return itemNameID.ToString().AddSpacesBetweenCapitals(false) + " x (" + (RandomDropAmountRangeMin == RandomDropAmountRangeMax ? RandomDropAmountRangeMin.ToString() : RandomDropAmountRangeMin.ToString() + " to " + RandomDropAmountRangeMax.ToString()) + ") @ " + ((int)(ChancePercentage * 100)).ToString() + "% chance"; } }
    /// <summary>
    /// The setter rescales to a denominator of 100, so 0.25 becomes (25,100), and anything below
    /// 0.01 is raised to (1,100).
    /// </summary>
    public float ChancePercentage { get { return (float)oddsOfDropping.x / (float)oddsOfDropping.y; } set { oddsOfDropping.x = Math.Max(1, (int)(value * 100)); oddsOfDropping.y = 100; } }
    protected int RandomDropAmountRangeMin { get { return randomDropAmountRange.x; } set { randomDropAmountRange.x = value; } }
    protected int RandomDropAmountRangeMax { get { return randomDropAmountRange.y; } set { randomDropAmountRange.y = value; } }
}
