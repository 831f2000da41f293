/*
 * Declares Slot's serialized drag and item-type filter settings, plus the original icon and text
 * colours that the colour methods capture and later restore.
 */
using UnityEngine;

namespace VelsaVel.EasyInventory
{
    public partial class Slot : MonoBehaviour
    {
        #region Variables
        // Serialized
        [SerializeField] protected bool draggable = true;

        [SerializeField] protected bool allTypesSupported = true;
        [SerializeField] private ItemType[] supportedTypes = new ItemType[0];

        // Non-Serialized
        protected Color originalIconColor = Color.clear;
        protected Color originalTextColor = Color.clear;
        #endregion
    }
}
