/*
 * Drives full-screen HUD overlays. Each post-custom-update, the ice, blood and eyepatch images
 * fade toward alphas taken from ColdZone, Player and the equipped eyepatch. Damage flashes and the
 * blackness screen run as MEC coroutines on the realtime segment, and the Overwrite behavior lets
 * a new call replace a running one. A static instance set in Awake lets static calls reach the
 * overlay, and those calls do nothing when it is absent. At startup, Start turns the blackness on
 * at once and LateStart later fades it out over two seconds.
 */
using MEC;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OverlayDisplay : CustomUpdateMonoBehaviour
{
    private static OverlayDisplay instance;

    [Space(6)]
    [SerializeField]
    private Image iceImage;

    [Space(4)]
    [SerializeField]
    private Image bloodImage;

    [SerializeField]
    private Image damageFlashImage;

    [Space(4)]
    [SerializeField]
    private Image eyePatchImage;

    [Space(4)]
    [SerializeField]
    private Image blacknessImage;

    [SerializeField]
    private float fadeSpeed = 2.00f; //The speed at which the overlay intensity fades. This should be a lower value

    private CoroutineHandle damageFlashHandle;
    private CoroutineHandle blacknessHandle;

    /// <summary>
    /// Captured from the image in InitializeVariables, so the target keeps the authored tint and
    /// only its alpha changes.
    /// </summary>
    private Color iceImageFullVisibilityColor = Color.white;

    [SerializeField]
    private Color damageFlashColor = new Color(1, 0, 0, 0.4f);
    private Color TargetIceImageColor
    {
        get
        {
            Color color = iceImageFullVisibilityColor;
            color.a = ColdZone.IceOverlayVisibility;
            return color;
        }
    }

    private Color TargetBloodImageColor
    {
        get
        {
            // Keeps the image's current RGB and takes only the alpha from
            // Player.BloodOverlayVisibility.
            return new Color(bloodImage.color.r, bloodImage.color.g, bloodImage.color.b, Player.BloodOverlayVisibility);

        }
    }

    private Color eyepatchImageFullVisibilityColor = Color.white;

    private Color TargetEyepatchImageColor
    {
        get
        {
            Color color = eyepatchImageFullVisibilityColor;
            color.a = PlayerInventory.IsEquiped(VelsaVel.EasyInventory.ItemNameID.Eyepatch) ? 1.00f : 0.00f;
            return color;
        }
    }

    private void Awake()
    {
        instance = this;
        InitializeVariables();
        // Start runs before this delay ends and sets full blackness; LateStart then fades it out.
        Invoke(nameof(LateStart), 0.10f);
    }

    protected override void Start()
    {
        base.Start();
        SetBlacknessActive(true, 0.00f);
    }

    private void LateStart()
    {
        SetBlacknessActive(false, 2.00f);
    }

    private void InitializeVariables()
    {
        iceImageFullVisibilityColor = iceImage.color;
        eyepatchImageFullVisibilityColor = eyePatchImage.color;
    }

    protected override void OnPostCustomUpdate()
    {
        UpdateImagesVisibility();
    }

    private void UpdateImagesVisibility()
    {
        // Lerping with a small factor closes a fixed share of the remaining gap each frame. At
        // fadeSpeed 2 and 60 frames per second that is about 3.3% per frame, an ease-out toward
        // the target.
        bloodImage.color = Color.Lerp(bloodImage.color, TargetBloodImageColor, fadeSpeed * Time.unscaledDeltaTime);
        iceImage.color = Color.Lerp(iceImage.color, TargetIceImageColor, fadeSpeed * Time.unscaledDeltaTime);
        eyePatchImage.color = Color.Lerp(eyePatchImage.color, TargetEyepatchImageColor, fadeSpeed * Time.unscaledDeltaTime);
    }

    public static void ShowDamageFlash(float duration = 0.40f)
    {
        if (instance != null)
            instance.ShowDamageFlashInternal(duration);
    }

    private void ShowDamageFlashInternal(float duration)
    {
        // Overwrite replaces a running flash, so a new hit restarts the flash from the full
        // damageFlashColor.
        damageFlashHandle = Timing.RunCoroutineSingleton(ShowDamageFlashWork(duration), damageFlashHandle, Segment.RealtimeUpdate, SingletonBehavior.Overwrite);
    }

    private IEnumerator<float> ShowDamageFlashWork(float duration)
    {
        float elapsedTime = 0.00f;

        // A duration of 0 or less skips the loop and just clears the flash.
        while (elapsedTime < duration)
        {
            damageFlashImage.color = Color.Lerp(damageFlashColor, Color.clear, uMath.SmoothStep(elapsedTime / duration));

            elapsedTime += Time.unscaledDeltaTime;

            yield return Timing.WaitForOneFrame;
        }

        damageFlashImage.color = Color.clear;
    }

    public static void SetBlacknessActive(bool value, float fadeTime = 1.00f)
    {
        if (instance != null)
            instance.SetBlacknessActiveInternal(value, fadeTime);
    }

    private void SetBlacknessActiveInternal(bool value, float fadeTime)
    {
        // A fadeTime of 0 or less sets the color at once, without a coroutine.
        if (fadeTime > 0.00f)
        {
            blacknessHandle = Timing.RunCoroutineSingleton(SetBlacknessActiveWork(value, fadeTime), blacknessHandle, Segment.RealtimeUpdate, SingletonBehavior.Overwrite);
        }
        else
        {
            blacknessImage.color = value ? Color.black : Color.clear; 
        }
    }

    private IEnumerator<float> SetBlacknessActiveWork(bool value, float fadeTime)
    {
        // Starting from the current color lets a fade cut off by a new call carry on from wherever
        // it was.
        Color start = blacknessImage.color;
        Color end = value ? Color.black : Color.clear;

        float elapsedTime = 0.00f;

        while (elapsedTime < fadeTime)
        {
            blacknessImage.color = Color.Lerp(start, end, uMath.SmoothStep(elapsedTime / fadeTime));

            elapsedTime += Time.unscaledDeltaTime;

            yield return Timing.WaitForOneFrame;
        }

        // Sets the exact end color, because the loop stops before the progress reaches 1.
        blacknessImage.color = end;
    }
}
