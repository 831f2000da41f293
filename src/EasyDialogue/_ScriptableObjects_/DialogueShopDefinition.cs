/*
 * Defines a serializable shop: a display name, the item IDs for sale and whether item rotations
 * are randomized. `Show` opens the shop through `ShopsManager` and then polls every 25 ms until no
 * shop is visible. The copy constructor shares the items array with its source. `ListElementName`
 * counts items, showing 0 when the array is null, for example "(4) - [Smith] 3 items".
 */
namespace VelsaVel.EasyDialogue
{
    using System;
    using System.Threading.Tasks;
    
    using UnityEngine;

    using VelsaVel.EasyInventory;

    [Serializable]
    public class DialogueShopDefinition
    {
        [SerializeField] protected string name = "";
        [SerializeField] protected ItemNameID[] items = new ItemNameID[0];
        [Space(8f)]
        [SerializeField] protected bool randomizeItemRotations;
        [SerializeField] protected int identifier;
        internal string ListElementName => $"({ID.ToString()}) - [{name}] {(items != null ? items.Length : 0).ToString()} items";
        public int ID => identifier;
        public string Name => name;

        public DialogueShopDefinition() { }

        public DialogueShopDefinition(DialogueShopDefinition reference)
        {
            identifier = reference.identifier;
            name = reference.name;
            randomizeItemRotations = reference.randomizeItemRotations;
            items = reference.items;
        }

        /// <summary>
        /// Because `Show` is `async void`, it returns to the caller at the first delay. The polling
        /// loop then runs on its own, and nothing can await its end.
        /// </summary>
        public async void Show()
        {
            ShopsManager.Show(name, randomizeItemRotations, items);

            while (ShopsManager.IsAnyVisible) await Task.Delay(25);
        }
    }
}
