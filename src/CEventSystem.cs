/*
 * Static shortcuts for reading and setting the selected UI object on EventSystem.current, which
 * must exist when either is used.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CEventSystem
{
    public static GameObject selectedGameObject
    {
        get
        {
            return EventSystem.current.currentSelectedGameObject;
        }
    }

    public static void SetSelectedGameObject(GameObject selected) 
    {
        EventSystem.current.SetSelectedGameObject(selected);
    }
}
