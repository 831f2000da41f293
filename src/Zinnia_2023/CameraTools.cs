/*
 * Zooms the main orthographic camera in response to zoom-in and zoom-out input, but only while the
 * activator input is held. Initialize must run first to subscribe the handlers.
 */
using UnityEngine.InputSystem;

public static class CameraTools
{
	private const float zoomInputIntensity = 2.5f;

	private static bool ActivatorInput => InputManager.Camera.Activator;
	private static float ActiveZoomMultiplier => InputManager.Camera.Multiplier ? 5.0f : 1.0f;
	private static float ActiveZoomInputIntensity => zoomInputIntensity * ActiveZoomMultiplier;

	public static void Initialize()
	{
		InputManager.Camera.Actions.ZoomIn.performed += OnZoomInInput;
		InputManager.Camera.Actions.ZoomOut.performed += OnZoomOutInput;
	}

	private static void OnZoomInInput(InputAction.CallbackContext obj)
	{
		if (ActivatorInput)
			Zoom(ActiveZoomInputIntensity);
	}

	private static void OnZoomOutInput(InputAction.CallbackContext obj)
	{
		if (ActivatorInput)
			Zoom(-ActiveZoomInputIntensity);
	}

	private static void Zoom(float amount)
	{
		// Zooming in subtracts from the size. With a size of 10 and a multiplied step of 12.5 (2.5
		// × 5), the result is -2.5, which is rejected, so the size stays 10.
		float size = UnityEngine.Camera.main.orthographicSize - amount;
		if (size > 0.0f)
			UnityEngine.Camera.main.orthographicSize = size;
	}
}
