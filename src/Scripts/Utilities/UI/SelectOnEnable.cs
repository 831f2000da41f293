/*
 * When this object is enabled, selects the chosen Button, or the Button on this object if none is
 * set, so the EventSystem keeps a selection.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VelsaVel.Utilities
{
    public class SelectOnEnable : MonoBehaviour
    {
        [SerializeField] protected bool onlySelectIfPointerInactive = true;
        [Space(2f)][SerializeField] protected Button target;

        private Button SafeTarget
        {
            get
            {
                if (target == null) target = GetComponent<Button>();
                return target;
            }
        }

        //  EVENTS
        protected void OnEnable()
        {
            SelectCheck();
        }

        //  ACTIONS
        protected void SelectCheck()
        {
            // Selection is skipped only when a pointer is active and onlySelectIfPointerInactive
            // is set.
            if (!InputInfo.IsPointerActive || !onlySelectIfPointerInactive) EventSystemExtras.SetSelected(SafeTarget);
        }
    }
}
