/*
 * Base class for UI panels. Awake registers the panel with UIManager and subscribes to the exit
 * input, and OnDestroy undoes both. SetActive focuses or defocuses the panel through UIManager and
 * plays the show or hide sound. IsAllowed checks for core-element conflicts, player interaction,
 * typing and video playback. Subclasses customise behaviour through the virtual flags and hooks.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using VelsaVel.EasyAudio;

/// <summary>
/// UI elements inherit from this class.
/// </summary>
public class BasicUI : MonoBehaviour
{
	public virtual bool IsVisible => gameObject.activeSelf;
	protected virtual bool IsAllowed
	{
		get
		{
			if (UIManager.IsAnyOtherCoreElementActive(this) && CanOverrideCoreElement == false)
				return false;

			if (Player.InteractionAllowed == false)
				return false;

			if (FishSwordHack.IsTyping)
				return false;

			if (VideoManager.isVisible)
				return false;

			return true;
		}
	}

	public virtual bool IsCoreElement => false;
	/// <summary>
	/// By default a core element may open over another core element, while a non-core element is
	/// blocked.
	/// </summary>
	protected virtual bool CanOverrideCoreElement => IsCoreElement;
	protected virtual bool PlayShowAndHideAudio => true;
	protected virtual bool HideOtherInterfaceElementsWhenFocusingThis => true;

	protected bool IsCurrentInputEventValid => InputManager.UI.IsInputEventValid;

	protected virtual void Awake()
	{
		UIManager.Register(this);
		InputManager.System.Actions.Exit.performed += OnRawExitInputDown;
	}

	protected virtual void OnDestroy()
	{
		UIManager.Deregister(this);
		InputManager.System.Actions.Exit.performed -= OnRawExitInputDown;
	}

	protected virtual void OnRawExitInputDown(InputAction.CallbackContext obj)
	{
		// Exit input is forwarded only while the current UI input event is still valid.
		if (InputManager.UI.IsInputEventValid)
			OnValidExitInputDown();
	}

	protected virtual void OnValidExitInputDown() { }

	protected void UseCurrentInputEvent()
	{
		InputManager.UI.UseInputEvent();
	}

	public virtual void SetActive(bool value)
	{
		// IsVisible still reads the old state here, so overrides must call base before changing
		// whether the gameObject is active. The hook is also skipped during the first second after
		// a scene loads.
		if (TimeManager.TimeSinceSceneFullyLoaded > 1.0f && IsVisible != value)
			OnActiveStateChanged(value);

		if (value)
		{
			FocusThis(HideOtherInterfaceElementsWhenFocusingThis);

			if (PlayShowAndHideAudio)
				PlayShowUIAudioClip();
		}
		else if (UIManager.IsFocused(this))
		{
			UIManager.SetDefocused(this);

			if (PlayShowAndHideAudio)
				PlayHideUIAudioClip();
		}
	}

	protected virtual void OnActiveStateChanged(bool isActive) { }
	public virtual void FocusThis(bool disableOtherRegisteredUI)
	{
		UIManager.SetFocused(this, disableOtherRegisteredUI);
	}
	protected void SetPlayerMovementAllowed(bool value)
	{
		UIManager.SetPlayerActive(value, this);
	}

	public void PlayClickAudioClip()
	{
		PlayClickAudioClipExternal();
	}

	public static void PlayClickAudioClipExternal()
	{
		// All four clips are suppressed during the first second after scene load, matching the
		// guard in SetActive.
		if (TimeManager.TimeSinceSceneFullyLoaded > 1f)
			EasyAudioCore.PlayClip(EasyAudioCore.ClipTag.ClickSmooth, lifetime: 120f, volumeFalloffStart: 5f, volumeFalloffEnd: 25f);
	}

	public void PlayErrorAudioClip()
	{
		if (TimeManager.TimeSinceSceneFullyLoaded > 1f)
			EasyAudioCore.PlayClip(EasyAudioCore.ClipTag.Error0, lifetime: 120f, volumeFalloffStart: 5f, volumeFalloffEnd: 25f);
	}

	public void PlayShowUIAudioClip()
	{
		if (TimeManager.TimeSinceSceneFullyLoaded > 1f)
			EasyAudioCore.PlayClip(EasyAudioCore.ClipTag.UIAppear2, lifetime: 120f, volumeFalloffStart: 5f, volumeFalloffEnd: 25f);
	}

	public void PlayHideUIAudioClip()
	{
		if (TimeManager.TimeSinceSceneFullyLoaded > 1f)
			EasyAudioCore.PlayClip(EasyAudioCore.ClipTag.UIDisappear2, lifetime: 120f, volumeFalloffStart: 5f, volumeFalloffEnd: 25f);
	}
}
