/*
 * Validity checks: the item must be non-null with a positive ID; a linked item also needs a
 * positive Value.
 */
using UnityEngine;

namespace VelsaVel.EasyInventory {
    public static class ItemDetailsExtensions {
        public static bool IsValid(this ItemDetails itemDetails) {
            return itemDetails != null && itemDetails.ID > 0;
        }
        public static bool IsValid(this ItemDetails.LinkedItem linked) {
            return linked != null && linked.ID > 0 && linked.Value > 0;
        }
    }
}
