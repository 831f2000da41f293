/*
 * Records whether the pointer is over this UI element through the EventSystem enter and exit
 * callbacks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BasicPointerUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	private bool mouseOver;

	public bool IsMouseOver => mouseOver;

	public void OnPointerEnter(PointerEventData eventData)
	{
		mouseOver = true;
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		mouseOver = false;
	}
}
