/*
 * Sets whether the manager's internal objects are hidden from or shown in the hierarchy.
 */
using UnityEngine;

namespace FunkyCode.LightingSettings {
	public enum ManagerInternal { HideInHierarchy, ShowInHierarchy }
}
