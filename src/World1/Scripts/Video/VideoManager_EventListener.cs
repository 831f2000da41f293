using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using MEC;

public partial class VideoManager : MonoBehaviour {

    protected VideoPlayer videoPlayer;
    protected RawImage rawImage;
    protected AudioSource audioSource;

    protected VideoClip activeVideoClip;

    protected CoroutineHandle playHandle;
    protected CoroutineHandle stopHandle;

    [Space(4)]
    [SerializeField] protected SimpleFade skipPrompt; //simple fade gameObject, sibling with Video's parent
    [SerializeField] protected SubtitleText subtitleText; //child of rawImage, varies with whole screen

    protected CoroutineHandle subtitleHandle;

    [Space(6)]
    [SerializeField] protected float movieVolume;

    /// <summary>
    /// Every subtitle line reads this. It is true only from the end of the fade to black until a
    /// stop begins.
    /// </summary>
    protected bool subtitlesAllowed; //we let the video fade to black first
    private const float newSubtitleOffset = 0.5f; //so the video doesn't cut out during a fade transition
}
