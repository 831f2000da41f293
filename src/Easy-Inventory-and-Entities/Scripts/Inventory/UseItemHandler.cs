/*
 * Passes item use for a slot to CustomUseItemHandler.OnTryUseItem and returns its result.
 */
using UnityEngine;

namespace VelsaVel.EasyInventory
{
    public static class UseItemHandler
    {
        public static bool TryUseItem(Slot slot)
        {
            return CustomUseItemHandler.OnTryUseItem(slot);
        }
    }
}
