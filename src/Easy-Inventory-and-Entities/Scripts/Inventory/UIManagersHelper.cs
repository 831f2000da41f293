/*
 * Keeps the shared SlotsManager and TooltipManager references. Each manager's Awake fills its own
 * field when it is already in the scene. If one is asked for before it exists, the
 * overlay-inventory-canvas prefab is instantiated from Resources once, and the component is taken
 * from the spawned root object.
 */
using VelsaVel.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;

namespace VelsaVel.EasyInventory
{
    public static class UIManagersHelper
    {
        private const string prefabName = "overlay-inventory-canvas";


        private static GameObject instance;

        internal static SlotsManager slotsManagerInstance;
        internal static TooltipManager tooltipManagerInstance;

        /// <summary>
        /// The prefab must sit in a Resources folder and carry both managers on its root; the
        /// spawned object is reused until destroyed.
        /// </summary>
        private static GameObject SafeInstance
        {
            get
            {
                if (instance == null)
                    instance = Object.Instantiate(Resources.Load<GameObject>(prefabName));
                return instance;
            }
        }
        internal static SlotsManager SlotsManagerSafeInstance
        {
            get
            {
                if (slotsManagerInstance == null)
                    slotsManagerInstance = SafeInstance.GetComponent<SlotsManager>();
                return slotsManagerInstance;
            }
        }
        internal static TooltipManager TooltipManagerSafeInstance
        {
            get
            {
                if (tooltipManagerInstance == null)
                    tooltipManagerInstance = SafeInstance.GetComponent<TooltipManager>();
                return tooltipManagerInstance;
            }
        }
    }
}
