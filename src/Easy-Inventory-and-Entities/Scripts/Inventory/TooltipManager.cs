/*
 * Shows one tooltip panel that follows a UI element, or the pointer when no element is given. The
 * panel moves with a MEC coroutine in the RealtimeUpdate segment that uses unscaled time.
 * RunCoroutineSingleton with Overwrite keeps a single tooltip coroutine, HideTooltip kills it and
 * deactivates the panel, and IsVisible reports whether it is running. With auto pivot on, the
 * panel's corner pivot is chosen from its screen position, the offset is mirrored to match, and
 * the pivot can ease toward a new target. The instance is shared through UIManagersHelper.
 */
using VelsaVel.Utilities;
using System.Collections;
using System.Collections.Generic;
using MEC;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace VelsaVel.EasyInventory
{
    public class TooltipManager : MonoBehaviour
    {
        [SerializeField]
        private RectTransform tooltipTransform;
        [SerializeField]
        private TextMeshProUGUI tooltipContentText;

        /// <summary>
        /// RectTransform of the latest ShowTooltip caller; HideTooltip(user) compares against it so
        /// one element cannot hide another's tooltip.
        /// </summary>
        private RectTransform lastTooltipUser;

        [Space(6)]
        [SerializeField]
        private float pivotTransitionSpeed = 3f;

        private CoroutineHandle tooltipHandle;


        protected static TooltipManager Instance
        {
            get { return UIManagersHelper.tooltipManagerInstance; } 
            set { UIManagersHelper.tooltipManagerInstance = value; }
        }
        protected static TooltipManager SafeInstance
        {
            get { return UIManagersHelper.TooltipManagerSafeInstance; }
        }

        public static bool IsVisible
        {
            get { return Instance != null && Instance.tooltipHandle.IsRunning; }
        }

        private bool IsTooltipOnDefaultSideOfScreen
        {
            // True while the panel's x is at most 70% of the screen width. Example: x = 1500 on a
            // 1920-wide screen is past 1344, so this is false.
            get { return tooltipTransform.position.x <= Screen.width * 0.7f; }
        }
        private bool IsTooltipOnBottomOfScreen
        {
            // True while the panel's y is at most 15% of Screen.width.
            get { return tooltipTransform.position.y <= Screen.width * 0.15f; }
        }

        private Vector2 TooltipPivot
        {
            get { return tooltipTransform.pivot; }
            set { tooltipTransform.pivot = value; }
        }
        /// <summary>
        /// The x pivot is 0 on the default side, so the panel extends right, and 1 past it, so it
        /// extends left; the y pivot is 0 near the bottom, so it extends upward, and 1 otherwise.
        /// </summary>
        private Vector2 TargetPivotFromScreenPosition
        {
            get
            {
                float x = IsTooltipOnDefaultSideOfScreen ? leftPivot.x : rightPivot.x;
                float y = IsTooltipOnBottomOfScreen ? upPivot.y : downPivot.y;

                return new Vector2(x, y);
            }
        }
        /// <summary>
        /// Mirrors the offset: x is +1 on the default side and -1 past it; y is -1 near the bottom
        /// and +1 otherwise.
        /// </summary>
        private Vector2 TargetPivotOffsetMultiplier
        {
            get
            {
                return new Vector2(IsTooltipOnDefaultSideOfScreen ? 1f : -1f, IsTooltipOnBottomOfScreen ? -1 : 1);
            }
        }

        private static readonly Vector2 leftPivot = new Vector2(0f, 1f);
        private static readonly Vector2 rightPivot = new Vector2(1f, 1f);

        private static readonly Vector2 upPivot = new Vector2(1f, 0f);
        private static readonly Vector2 downPivot = new Vector2(1f, 1f);


        /// <summary>
        /// Order matters: the settings need tooltipTransform, and the final hide leaves the panel
        /// inactive until the first show.
        /// </summary>
        private void Awake()
        {
            SingletonCheck();
            InitializeSettings();
            HideTooltip();
        }

        private void SingletonCheck()
        {
            if (Instance == null)
            {
                Instance = this;
                return;
            }
            if (Instance != this)
                Destroy(this);
        }
        /// <summary>
        /// Requires an Image on tooltipTransform and a LayoutElement in it or its children; colour
        /// and width come from ItemSettingsManager's tooltip settings.
        /// </summary>
        private void InitializeSettings()
        {
            var image = tooltipTransform.GetComponent<Image>();
            var layout = tooltipTransform.GetComponentInChildren<LayoutElement>();

            image.color = ItemSettingsManager.Instance.tooltipSettings.backgroundColor;
            layout.preferredWidth = ItemSettingsManager.Instance.tooltipSettings.width;
        }

        /// <summary>
        /// Ignored during the first second after a level loads.
        /// </summary>
        public static void ShowTooltip(string content, RectTransform transform, Vector2? offset, bool autoPivot = true, bool constantlyReevaluatePivot = false)
        {
            if (Time.timeSinceLevelLoad>1f)
                SafeInstance.ShowTooltipInternal(content, transform, offset, autoPivot, constantlyReevaluatePivot);
        }
        private void ShowTooltipInternal(string content, RectTransform transform, Vector2? offset, bool autoPivot, bool constantlyReevaluatePivot)
        {
            lastTooltipUser = transform;
            tooltipHandle = Timing.RunCoroutineSingleton(ShowTooltipWork(content, transform, offset, autoPivot, constantlyReevaluatePivot), tooltipHandle, Segment.RealtimeUpdate, SingletonBehavior.Overwrite);
        }
        private IEnumerator<float> ShowTooltipWork(string content, RectTransform transform, Vector2? offset, bool autoPivot, bool constantlyReevaluatePivot)
        {
            // A null offset becomes zero before ScreenInfo scales it.
            var safeOffset = ScreenInfo.GetScaledScreenValue(offset == null ? Vector2.zero : (Vector2)offset);
            var targetPivot = autoPivot ? TargetPivotFromScreenPosition : leftPivot;
            var offsetPivotMultiplier = autoPivot ? TargetPivotOffsetMultiplier : Vector2.one;

            // The pivot starts at its target, so without constantlyReevaluatePivot the easing
            // below never moves it. Example: with speed 3 and 0.016 s frames, each step is 0.048,
            // so a full 0-to-1 flip takes about 21 frames.
            TooltipPivot = targetPivot;

            tooltipContentText.text = content;
            tooltipTransform.gameObject.SetActive(true);

            // Runs until HideTooltip kills it or a new ShowTooltip overwrites it.
            while (true)
            {
                if (autoPivot)
                {
                    float frameSpeed = Time.unscaledDeltaTime * pivotTransitionSpeed;

                    // Only in this mode do the target pivot and the offset mirror follow the
                    // panel's current position; otherwise both stay as they were at show time.
                    if (constantlyReevaluatePivot)
                    {
                        targetPivot = TargetPivotFromScreenPosition;
                        offsetPivotMultiplier = Vector2.MoveTowards(offsetPivotMultiplier, TargetPivotOffsetMultiplier, frameSpeed);
                    }

                    TooltipPivot = Vector2.MoveTowards(TooltipPivot, targetPivot, frameSpeed);
                }

                // A destroyed or null element makes the panel follow the pointer.
                var basePosition = transform != null ? transform.position : InputInfo.PointerPosition;
                tooltipTransform.position = basePosition + new Vector3(safeOffset.x * offsetPivotMultiplier.x, safeOffset.y * offsetPivotMultiplier.y);
                tooltipTransform.SetAnchorsToCorners();
                yield return Timing.WaitForOneFrame;
            }
        }
        public static void ActivateTooltipElement(TooltipElement element)
        {
            ShowTooltip(element.Content, element.transform as RectTransform, null);
        }
        public static void DeactivateTooltipElement(TooltipElement element)
        {
            HideTooltip(element.transform as RectTransform);
        }
        public static void HideTooltip()
        {
            HideTooltip(null);
        }
        /// <summary>
        /// Hides when no user is given, no user is recorded, or the user is the one that last
        /// showed the tooltip.
        /// </summary>
        public static void HideTooltip(RectTransform user)
        {
            if (Instance != null)
                if (user == null || Instance.lastTooltipUser == null || user.Equals(Instance.lastTooltipUser))
                {
                    Timing.KillCoroutines(Instance.tooltipHandle);
                    Instance.tooltipTransform.gameObject.SetActive(false);
                }
        }
    }
}
