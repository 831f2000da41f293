/*
 * Plays full-screen video clips through a singleton created on first use. PlayVideo pauses game
 * time and music, and a play coroutine fades a RawImage to black, starts the VideoPlayer and
 * subtitles, fades to white, then waits for the clip's end. StopVideo is reached from that end
 * check, the Exit input or outside callers. It kills the play coroutine and runs a stop coroutine
 * that fades the image and audio out, stops playback, clears the image and restores time scale and
 * music. The coroutine handles are the shared state that isPlaying and isStopping read, and every
 * fade counts unscaled time because time scale stays at zero throughout.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using MEC;

public partial class VideoManager : MonoBehaviour {

    [SerializeField] protected float fadeTime = 0.4f;
    [SerializeField] protected bool skipOnExitInputDown = true;

    /// <summary>
    /// The status properties below read this field directly, so asking whether a video plays never
    /// creates the manager, while anything that goes through Instance does.
    /// </summary>
    protected static VideoManager instance = null;
    protected static VideoManager Instance {
        get {
            Initialize();
            return instance;
        }
    }

    /// <summary>
    /// Reaches the clip through Instance, so it creates the manager if needed. It gives 0 when no
    /// clip has been played yet.
    /// </summary>
    public static float ActiveVideoClipLength {
        get {
            if (Instance.activeVideoClip != null) {
                return (float)Instance.activeVideoClip.length;
            }
            return 0f;
        }
    }
    public static string ActiveVideoClipName {
        get {
            if (Instance.activeVideoClip != null) {
                return Instance.activeVideoClip.name;
            }
            return "";
        }
    }

    /// <summary>
    /// True from PlayVideo until StopVideoInternal kills the play coroutine, which covers the
    /// fade-in, the playback and the end wait.
    /// </summary>
    public static bool isPlaying {
        get {
            return (instance != null && instance.playHandle.IsRunning);
        }
    }
    public static bool isStopping {
        get {
            return (instance != null && instance.stopHandle.IsRunning);
        }
    }
    /// <summary>
    /// Play and stop never overlap because stopping kills the play coroutine first, so the two
    /// flags together cover the whole time the overlay is on screen.
    /// </summary>
    public static bool isVisible {
        get {
            return isPlaying || isStopping;
        }
    }
    public static bool areSubtitlesVisible {
        get {
            return instance != null && instance.subtitlesAllowed;
        }
    }

    protected static void Initialize() {
        if (instance == null) {
            // The "video-manager" prefab must sit in a Resources folder with a VideoManager on its
            // root. Awake has already run by the time InitializeVariables does.
            instance = Instantiate(Resources.Load<GameObject>("video-manager")).GetComponent<VideoManager>();
            instance.InitializeVariables();
        }
    }
    protected void InitializeVariables() {
        // The true argument also finds the player, image and audio on inactive children.
        videoPlayer = GetComponentInChildren<VideoPlayer>(true);
        rawImage = GetComponentInChildren<RawImage>(true);
        audioSource = GetComponentInChildren<AudioSource>(true);

        videoPlayer.playOnAwake = false;

        // The overlay starts transparent and disabled until PlayVideo turns it on.
        rawImage.color = new Color(0f, 0f, 0f, 0f);
        rawImage.enabled = false;

        subtitleText.Initialize();
    }

    protected void Awake() {
        InputManager.System.Actions.Exit.performed += OnExitInputDown;
    }
    protected void OnDestroy() {
        InputManager.System.Actions.Exit.performed -= OnExitInputDown;

        // Kills all three coroutines so none of them touches this object's components after it is
        // destroyed.
        Timing.KillCoroutines(playHandle, stopHandle, subtitleHandle);
    }

    protected virtual void OnExitInputDown(UnityEngine.InputSystem.InputAction.CallbackContext obj) {
        // A second press during the stop fade does nothing, and a video started with skipAllowed
        // false cannot be skipped this way.
        if (skipOnExitInputDown && isPlaying && !isStopping) {
            StopVideo();
        }
    }

    /// <summary>
    /// An unknown tag or id gives a null clip, which is passed on unchanged.
    /// </summary>
    public static void PlayVideo(string tag, bool skipAllowed = true) {
        Instance.PlayVideo(GetVideoClip(tag), skipAllowed);
    }
    public static void PlayVideo(int id, bool skipAllowed = true) {
        Instance.PlayVideo(GetVideoClip(id), skipAllowed);
    }

    public void PlayVideo(VideoClip videoClip, bool skipAllowed) {
        // This is stored before the isPlaying check, so a call during playback ignores the new
        // clip but still changes the skip rule of the running video.
        this.skipOnExitInputDown = skipAllowed;

        if (isPlaying) {
            return;
        }
        
        rawImage.color = new Color(0f, 0f, 0f, 0f);
        rawImage.enabled = true;

        activeVideoClip = videoClip;
        
        videoPlayer.clip = activeVideoClip;
        
        if (AudioHandler.instance != null) {
            AudioHandler.instance.TracksOn(false);
        }
        ExtraFunctions.PlayerAudioActive(false);

        // Pauses scaled game time. It is set back to 1, not to the previous value, at the end of
        // StopVideoWork.
        Time.timeScale = 0f;

        // Overwrite ends any coroutine still held by playHandle before the new one starts.
        playHandle = Timing.RunCoroutineSingleton(PlayVideoWork(fadeTime), playHandle, SingletonBehavior.Overwrite);
    }
    protected IEnumerator<float> PlayVideoWork(float fadeTime) {

        yield return float.NegativeInfinity; //force play on next frame (just to be safe)
        
        yield return float.NegativeInfinity; //force wait til next frame

        StopSubtitles();

        Texture videoTexture = rawImage.texture;
        rawImage.texture = null; //prep for simple fade smoothing, hide video

        Color startColour = rawImage.color; //smooth fade
        Color endColour = Color.black;
        
        float elapsedTime = 0f;
        
        // With fadeTime 0.4 at 60 frames per second this runs about 24 frames, and time rises from
        // 0 to just under 1, so the colour is forced to its end value afterwards.
        while (elapsedTime < fadeTime) {
            
            float time = elapsedTime / fadeTime;

            rawImage.color = Color.Lerp(startColour, endColour, time);

            elapsedTime += Time.unscaledDeltaTime; //smooth fade even when timeScale == 0
            yield return float.NegativeInfinity; //wait til next frame
        }

        rawImage.color = endColour; //force to black

        videoPlayer.Play();
        rawImage.texture = videoTexture; //restore render texture
        
        subtitlesAllowed = true;

        // The clip's resource name maps back to a database id. Only ids 0 to 4 start a subtitle
        // script, and -1 or any other value shows none.
        StartSubtitles(GetVideoClipId(activeVideoClip.name));

        // The skip prompt appears only once the video is playing behind the fade.
        skipPrompt.enabled = true;
        skipPrompt.txt.enabled = true;

        startColour = rawImage.color; //smooth fade
        endColour = Color.white;
        
        elapsedTime = 0f;
        
        while (elapsedTime < fadeTime) {
            
            float time = elapsedTime / fadeTime;

            rawImage.color = Color.Lerp(startColour, endColour, time);
            
            elapsedTime += Time.unscaledDeltaTime; //smooth fade even when timeScale == 0
            yield return float.NegativeInfinity; //wait til next frame
        }

        rawImage.color = endColour; //force to opaque

        //autostop check

        float stopTime = ActiveVideoClipLength - newSubtitleOffset;

        while (videoPlayer.time < stopTime) {
            yield return float.NegativeInfinity;
        }

        StopVideo();
    }

    /// <summary>
    /// Does nothing unless playing and not already stopping. Instance is only reached when instance
    /// is already set, so this never creates the manager.
    /// </summary>
    public static void StopVideo() {
        if (isPlaying && !isStopping) {
            Instance.StopVideoInternal();
        }
    }
    protected void StopVideoInternal() {
        // When this is reached from the autostop at the end of PlayVideoWork, it kills that same
        // coroutine, so nothing after that call runs.
        Timing.KillCoroutines(playHandle);
        stopHandle = Timing.RunCoroutineSingleton(StopVideoWork(fadeTime), stopHandle, SingletonBehavior.Overwrite);
    }
    protected IEnumerator<float> StopVideoWork(float fadeTime) {
        
        skipPrompt.enabled = false;
        skipPrompt.txt.enabled = false;

        // Clearing this first makes subtitle routines skip any further SetText calls.
        subtitlesAllowed = false;
        StopSubtitles();

        Color startColour = rawImage.color; //smooth fade
        Color endColour = Color.black;

        // For example, volume 0.8 fades to 0, and once the player is stopped it is set back to 0.8
        // for the next video.
        float startVolume = audioSource.volume; //smooth fade
        float endVolume = 0f;

        float elapsedTime = 0f;

        while (elapsedTime < fadeTime) {

            float time = elapsedTime / fadeTime;

            rawImage.color = Color.Lerp(startColour, endColour, time);

            audioSource.volume = Mathf.Lerp(startVolume, endVolume, time);

            elapsedTime += Time.unscaledDeltaTime; //smooth fade even when timeScale == 0
            yield return float.NegativeInfinity; //wait til next frame
        }

        rawImage.color = endColour; //force to black

        audioSource.volume = endVolume;

        // Stops playback only after the image is fully black, so the cut is hidden.
        videoPlayer.Stop();
        audioSource.volume = startVolume; //restore volume for the next video

        startColour = rawImage.color; //smooth fade
        endColour = Color.clear;

        elapsedTime = 0f;

        while (elapsedTime < fadeTime) {

            float time = elapsedTime / fadeTime;

            rawImage.color = Color.Lerp(startColour, endColour, time);

            elapsedTime += Time.unscaledDeltaTime; //smooth fade even when timeScale == 0
            yield return float.NegativeInfinity; //wait til next frame
        }

        rawImage.color = endColour; //force to clear

        // Game time, player audio and music resume only after both fades, when the overlay is
        // already clear.
        Time.timeScale = 1f;
        ExtraFunctions.PlayerAudioActive(true);
        rawImage.enabled = false;

        if (AudioHandler.instance != null) {
            AudioHandler.instance.TracksOn(true);
        }
    }

    private void StartSubtitles(int movie) {
        // The cases match the database ids. Each case replaces any subtitle routine still held by
        // subtitleHandle.
        switch (movie) {
            case 0:
                subtitleHandle = Timing.RunCoroutineSingleton(ShowIntroSubtitles(), subtitleHandle, SingletonBehavior.Overwrite);
                break;
            case 1:
                subtitleHandle = Timing.RunCoroutineSingleton(SubtitlesMovieEnding1(), subtitleHandle, SingletonBehavior.Overwrite);
                break;
            case 2:
                subtitleHandle = Timing.RunCoroutineSingleton(SubtitlesMovieEnding2(), subtitleHandle, SingletonBehavior.Overwrite);
                break;
            case 3:
                subtitleHandle = Timing.RunCoroutineSingleton(SubtitlesMovieEnding3(), subtitleHandle, SingletonBehavior.Overwrite);
                break;
            case 4:
                subtitleHandle = Timing.RunCoroutineSingleton(SubtitlesMovieEnding4(), subtitleHandle, SingletonBehavior.Overwrite);
                break;
        }
    }

    /// <summary>
    /// Used both before a video starts, to clear leftovers, and when it stops.
    /// </summary>
    protected void StopSubtitles() {
        Timing.KillCoroutines(subtitleHandle);
        subtitleText.DisableSubtitle();
    }

    /// <summary>
    /// Runs a child coroutine and returns WaitUntilDone, so a caller that yields this value is
    /// suspended until the child finishes. This keeps waits moving while time scale is 0.
    /// </summary>
    private float WaitForUnscaledSeconds(float waitTime) {
        return Timing.WaitUntilDone(Timing.RunCoroutine(WaitForUnscaledSecondsWork(waitTime)));
    }

    protected IEnumerator<float> WaitForUnscaledSecondsWork(float waitTime) {

        float elapsedTime = 0f;

        // Each frame adds the real frame time, so 1.8 s at 60 frames per second takes about 108
        // frames.
        while (elapsedTime < waitTime) {
            elapsedTime += Time.unscaledDeltaTime;
            yield return float.NegativeInfinity;
        }
    }
}
