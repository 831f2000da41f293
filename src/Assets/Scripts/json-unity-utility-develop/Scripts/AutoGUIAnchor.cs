using UnityEngine;

/// <summary>
/// Automatically sets Top, Left, Right, and Bottom anchors on Rect Transforms
/// that otherwise wouldn't be changed from their initial state.
/// </summary>
public class AutoGUIAnchor : MonoBehaviour
{
	#region Public Methods

	public bool updateAnchorsInUpdate = true;
	public bool updateAnchorsInOnGui = false;
	public bool updateAnchorsInFixedUpdate = false;

	#endregion

	#region Private Methods

	private RectTransform[] rectTransforms;

	private void Awake()
	{
		// Collected once, including inactive children, so RectTransforms added later are never
		// anchored.
		rectTransforms = GetComponentsInChildren<RectTransform>(true);
	}

	private void Update()
	{
		if(updateAnchorsInUpdate)
		{
			UpdateRects();
		}
	}

	private void OnGUI()
	{
		if(updateAnchorsInOnGui)
		{
			UpdateRects();
		}
	}

	private void FixedUpdate()
	{
		if(updateAnchorsInFixedUpdate)
		{
			UpdateRects();
		}
	}

	private void UpdateRects()
	{
		foreach(var rectTransform in rectTransforms)
		{
			// Entries destroyed since Awake compare equal to null and are skipped.
			if(rectTransform != null && rectTransform.gameObject.activeInHierarchy)
			{
				rectTransform.AnchorsToCorners();
			}
		}
	}

	#endregion
}
