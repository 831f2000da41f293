/*
 * Adds smoothed mouse-wheel scrolling, and scrolling that follows the selected element, to a
 * ScrollRect. Every LateUpdate, ScrollCheck nudges the view when the selected child of contentBase
 * sits near a viewport edge, then turns wheel input over this rect into a scroll. Both paths go
 * through OnScroll, which sets a target normalized position and runs one MEC coroutine that eases
 * toward it on unscaled time, replacing any scroll still in progress.
 */
using MEC;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace VelsaVel.Utilities
{
    [RequireComponent(typeof(ScrollRect))]
    public class ScrollRectHelper : MonoBehaviour
    {
        [Space(10f)]
        [SerializeField] private bool positionStartsAtZero = true;

        [Space(10f)]
        [SerializeField] private float scrollSensitivity = 1f;
        /// <summary>
        /// Seconds of easing per scroll step, measured in unscaled time, so scrolling still moves
        /// while Time.timeScale is zero.
        /// </summary>
        [SerializeField] private float scrollSmoothingTime = .1f;

        [Space(10f)]
        [SerializeField] private bool disableAutoScrollIfMouseLastUsed = true;
        [SerializeField] private float autoScrollFromEdgeDistance = 40f;
        [SerializeField] private float autoScrollIntensity = 1f;
        [SerializeField] private Transform contentBase;

        private ScrollRect scrollRect;
        private CoroutineHandle scrollHandle;

        private ScrollRect ScrollRect
        {
            get
            {
                if (scrollRect == null) scrollRect = GetComponent<ScrollRect>();
                return scrollRect;
            }
        }

        private bool IsScrollVertical => ScrollRect.vertical;
        private Vector2 ScrollNormalizedPosition
        {
            get => ScrollRect.normalizedPosition;
            // Clamping holds targets that overshoot 0..1 at the ends of the content.
            set => ScrollRect.normalizedPosition = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
        }

        private Vector2 ScrollViewMax => ScrollRect.viewport.TransformPoint(ScrollRect.viewport.rect.max);

        private Vector2 ScrollViewMin => ScrollRect.viewport.TransformPoint(ScrollRect.viewport.rect.min);

        private bool IsWithinAutoScrollRangeOfViewportEdgeTop => MathExtras.WithinDistance(ScrollViewMax.y, SelectedPosition.y, autoScrollFromEdgeDistance);

        private bool IsWithinAutoScrollRangeOfViewportEdgeBottom => MathExtras.WithinDistance(ScrollViewMin.y, SelectedPosition.y, autoScrollFromEdgeDistance);

        private bool EdgeTooCloseLeft => MathExtras.WithinDistance(ScrollViewMin.x, SelectedPosition.x, autoScrollFromEdgeDistance);

        private bool EdgeTooCloseRight => MathExtras.WithinDistance(ScrollViewMax.x, SelectedPosition.x, autoScrollFromEdgeDistance);

        private bool IsSelectedValid
        {
            get
            {
                GameObject selected = EventSystem.current.currentSelectedGameObject;
                // Only direct children of contentBase count, so nested selectables never trigger
                // auto-scroll.
                return selected != null && selected.transform.parent != null && selected.transform.parent.Equals(contentBase);
            }
        }

        private Vector2 SelectedPosition => IsSelectedValid ? EventSystem.current.currentSelectedGameObject.transform.position : Vector2.Lerp(ScrollViewMin, ScrollViewMax, .5f);

        private Vector2 CurrentScrollInput => Mouse.current.scroll.ReadValue();
        private new RectTransform transform => base.transform as RectTransform;
        private bool IsPointerOverThis => transform.ContainsPointer();

        private void OnEnable()
        {
            if (positionStartsAtZero)
            {
                // A normalized y of 1 is the top in Unity, so vertical lists open at the top and
                // horizontal ones at the left.
                ScrollNormalizedPosition = IsScrollVertical ? Vector2.one : Vector2.zero;
            }
        }

        private void LateUpdate()
        {
            ScrollCheck();
        }

        private void ScrollCheck()
        {
            if (!disableAutoScrollIfMouseLastUsed || !InputInfo.LastUsedDeviceWasMouse) AutoScrollWork();

            if (IsPointerOverThis && CurrentScrollInput != Vector2.zero)
            {
                Vector2 scrollInput = CurrentScrollInput;
                // Horizontal lists map wheel y to x, negated so that scrolling down moves toward
                // the right.
                if (!IsScrollVertical) scrollInput = new Vector2(-CurrentScrollInput.y, CurrentScrollInput.x);
                OnScroll(scrollInput);
            }
        }

        private void AutoScrollWork()
        {
            // Waiting for the running scroll to finish gives one auto step per easing, instead of
            // a restart every frame.
            if (!scrollHandle.IsRunning && IsSelectedValid)
            {
                if (IsScrollVertical)
                {
                    // 120 equals one wheel notch once OnScroll divides by 120, so each auto step
                    // is one notch times autoScrollIntensity.
                    if (IsWithinAutoScrollRangeOfViewportEdgeTop) OnScroll(new(0, 120 * autoScrollIntensity));
                    else if (IsWithinAutoScrollRangeOfViewportEdgeBottom) OnScroll(new(0, 120 * -autoScrollIntensity));

                }
                else
                {
                    if (EdgeTooCloseLeft) OnScroll(new(120 * -autoScrollIntensity, 0));
                    else if (EdgeTooCloseRight) OnScroll(new(120 * autoScrollIntensity, 0));
                }
            }
        }

        private void OnScroll(Vector2 value)
        {
            // Worked: input (0, 120) becomes (0, 1); with both sensitivities at 1 the factor is
            // 0.1, so the target lies 0.1 further along the normalized range.
            value /= 120;
            float sensitivity = ScrollRect.scrollSensitivity * scrollSensitivity * .1f;
            Vector2 targetPosition = ScrollNormalizedPosition + value * sensitivity;
            // Overwrite kills the previous handle's coroutine, so a new step starts from the
            // current eased position and not from the old target.
            scrollHandle = Timing.RunCoroutineSingleton(SetScrollPosition(targetPosition), scrollHandle, Segment.RealtimeUpdate, SingletonBehavior.Overwrite);
        }

        private IEnumerator<float> SetScrollPosition(Vector2 value)
        {
            Vector2 start = ScrollNormalizedPosition;
            float elapsedTime = 0f;

            while (elapsedTime < scrollSmoothingTime)
            {
                ScrollNormalizedPosition = Vector2.Lerp(start, value, MathExtras.SmoothStep(elapsedTime / scrollSmoothingTime));
                elapsedTime += Time.unscaledDeltaTime;
                yield return Timing.WaitForOneFrame;
            }
            // An extra frame followed by a direct set lands exactly on the target, which the eased
            // loop stops short of.
            yield return Timing.WaitForOneFrame;
            ScrollNormalizedPosition = value;
        }

        private void OnDestroy()
        {
            // Stops the coroutine so that it no longer writes to the ScrollRect after this object
            // is destroyed.
            Timing.KillCoroutines(scrollHandle);
        }
    }
}
