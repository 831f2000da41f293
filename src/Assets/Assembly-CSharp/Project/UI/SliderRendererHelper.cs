/*
 * Tints a Slider's child images by its disabled color while the slider is not interactable and
 * restores their colors once it is interactable again. CustomUpdate runs in MEC's SlowUpdate
 * segment and either handles one disabled span or waits a frame. It then reschedules itself
 * through RunCustomUpdate, whose Overwrite behavior keeps a single loop per component until
 * OnDestroy kills it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MEC;

[RequireComponent(typeof(Slider))]
public class SliderRendererHelper : MonoBehaviour
{
    private Slider Slider
    {
        get
        {
            if (slider == null)
            {
                slider = GetComponent<Slider>();
                slider.onValueChanged.AddListener(OnSliderValueChanged);
            }
            return slider;
        }
    }
    private Image[] Images
    {
        get
        {
            // An empty array counts as unset and falls back to every Image on this object and its
            // children.
            if (images == null || images.Length < 1)
            {
                images = GetComponentsInChildren<Image>();
            }
            return images;
        }
    }

    protected CoroutineHandle customUpdateHandle;

    private Slider slider;

    [Tooltip("Leave this empty to automatically get all child images.")]
    [SerializeField]
    private Image[] images;

    protected virtual void Start()
    {
        RunCustomUpdate();
    }

    protected virtual void OnDestroy()
    {
        StopCustomUpdate();
    }

    protected void RunCustomUpdate()
    {
        customUpdateHandle = Timing.RunCoroutineSingleton(CustomUpdate(), customUpdateHandle, Segment.SlowUpdate, SingletonBehavior.Overwrite);
    }
    protected void StopCustomUpdate()
    {
        Timing.KillCoroutines(customUpdateHandle);
    }

    protected IEnumerator<float> CustomUpdate()
    {
        #region Basic
        if (IsSliderInteractable() == false)
        {
            Color[] imageColors = new Color[Images.Length];

            for (int i = 0, count = Images.Length; i < count; i++)
            {
                if (Images[i].Equals(Slider.targetGraphic) == false)
                {
                    // Each original is saved by index before multiplying, so the restore loop
                    // after the wait puts back the exact previous color; the target graphic is
                    // skipped both times.
                    imageColors[i] = Images[i].color;
                    Images[i].color *= Slider.colors.disabledColor;
                }
            }

            yield return Timing.WaitUntilTrue(IsSliderInteractable);

            for (int i = 0, count = Images.Length; i < count; i++)
            {
                if (Images[i].Equals(Slider.targetGraphic) == false)
                {
                    Images[i].color = imageColors[i];
                }
            }
        }
        else
        {
            // An interactable slider is checked again after one frame of the SlowUpdate segment.
            yield return Timing.WaitForOneFrame;
        }
        #endregion

        RunCustomUpdate();
    }

    private bool IsSliderInteractable()
    {
        return Slider.interactable;
    }

    #region Callbacks
    private void OnSliderValueChanged(float value)
    {

    }
    #endregion
}
