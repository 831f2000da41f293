/*
 * Detects pointer hover once per custom update. It converts the mouse position to local space,
 * tests it against this RectTransform's rect, and raises the enter and exit hooks when the result
 * changes.
 */
using UnityEngine;

public class PointerElement : CustomUpdateMonoBehaviour
{
	protected bool IsPointerOver, WasPointerOver;

	protected new RectTransform transform => base.transform as RectTransform;
	protected Vector2 PointerPosition => transform.InverseTransformPoint(Input.mousePosition);
	protected bool IsPointerOverRaw => transform.rect.Contains(PointerPosition);

	protected override void OnPreCustomUpdate()
	{

		WasPointerOver = IsPointerOver;
		IsPointerOver = IsPointerOverRaw;
	}

	/// <summary>
	/// Fires only on transitions: going from false to true calls OnPointerEnter once, and staying
	/// true calls nothing.
	/// </summary>
	protected override void OnPostCustomUpdate()
	{
		if (WasPointerOver == false && IsPointerOver)
			OnPointerEnter();
		else if (WasPointerOver && IsPointerOver == false)
			OnPointerExit();
	}

	protected virtual void OnPointerEnter() { }
	protected virtual void OnPointerExit() { }
}
