/*
 * Drives one pooled dialogue choice, shown either as a sprite or as text. DialogueDisplay calls
 * Show with the choice's position and a callback; a coroutine sets the look, adds the callbacks
 * and scales the button in over showTime of unscaled time. Pressing invokes the index callback
 * with that position, then the choice's own action. Hide deactivates it and clears both callbacks
 * so the pooled object can be reused.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using MEC;
using System;
using System.Collections.Generic;
using VelsaVel.Utilities;

public class DialogueBarButton : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private Image image;
    
    private Button button;

    protected Action<int> onPressed;
    protected Action onPressedBasic;

    /// <summary>
    /// Lets a new Show overwrite an animation still running on this button.
    /// </summary>
    protected CoroutineHandle setStateHandle;

    private int index;

    private Button SafeButton
    {
        get
        {
            if (button == null)
            {
                // Looked up on first use and cached.
                button = GetComponent<Button>();
            }
            return button;
        }
    }

    public bool IsImageType
    {
        get { return image != null; }
    }

    public bool IsVisible
    {
        get { return gameObject.activeSelf; }
    }

    public void OnButtonPressed()
    {
        onPressed?.Invoke(index);
        onPressedBasic?.Invoke();
    }

    public CoroutineHandle Show(int index, DialogueDisplay.Button button, System.Action<int> onPressed, float showTime = 0.1f)
    {
        // Uses real time so the pop-in keeps running while game time is scaled or paused.
        return setStateHandle = Timing.RunCoroutineSingleton(ShowWork(index, button, onPressed, showTime), setStateHandle, Segment.RealtimeUpdate, SingletonBehavior.Overwrite);
    }

    protected IEnumerator<float> ShowWork(int index, DialogueDisplay.Button button, System.Action<int> onPressed, float showTime)
    {
        if (button.sprite != null)
        {
            image.sprite = button.sprite;

            // A scale of 0, the default for a Button built without one, means natural size; for
            // example, 1.5 gives (1.5, 1.5, 1).
            if (Mathf.Abs(button.scale) > 0)
            {
                transform.localScale = new Vector3(button.scale, button.scale, 1.0f);
            }
            else
            {
                transform.localScale = Vector3.one;
            }
            // Tilts image buttons by a random angle in ±rotationRange; with rotationRange 0 they
            // stay upright.
            transform.localRotation = Quaternion.Euler(0.0f, 0.0f, UnityEngine.Random.Range(-button.rotationRange, button.rotationRange));
        }
        else // text
        {
            text.text = button.text;
            transform.localScale = Vector3.one;
            transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
        
        this.index = index;
        
        gameObject.SetActiveSafe(true);

        if (onPressed != null)
        {
            // Handlers are added rather than replaced; Hide is what clears them between uses.
            this.onPressed += onPressed;
        }
        if (button.onPressed != null)
        {
            onPressedBasic += button.onPressed;
        }

        SelectCheck();

        if (showTime > 0)
        {
            float timer = 0.0f;

            // The animation starts from zero width and height and eases to the scale chosen above.
            // For example, with showTime 0.1 and 0.05 seconds elapsed, SmoothStep(0.5) is applied.
            Vector3 start = new Vector3(0f, 0f, 1.0f);
            Vector3 end = transform.localScale;

            while (timer < showTime)
            {
                transform.localScale = Vector3.Lerp(start, end, MathExtras.SmoothStep(timer / showTime));
                timer += Time.unscaledDeltaTime;
                yield return Timing.WaitForOneFrame;
            }
            transform.localScale = end;
        }
    }

    public void Hide()
    {
        gameObject.SetActiveSafe(false);
        onPressed = null;
        onPressedBasic = null;
    }

    protected void SelectCheck()
    {
        // Only the first button is selected, and only when no pointer is in use, so controller
        // navigation has a starting point.
        if (index == 0 && !InputInfo.IsPointerActive)
        {
            SafeButton.SetSelected(true);
        }
    }

    public bool TypeMatches(DialogueDisplay.Button buttonType)
    {
        // An image button matches a sprite choice and a text button matches a text choice. A
        // choice with a sprite but no text can only match an image button.
        return (buttonType.sprite != null && IsImageType) || (!string.IsNullOrEmpty(buttonType.text) && text != null);
    }
}
