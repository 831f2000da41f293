using System.Collections.Generic;
using VelsaVel.Utilities;
using MEC;
using UnityEngine;

namespace VelsaVel.EasyAudio
{
	/// <summary>
	/// Instance of a <see cref="GameObject"/>, including an <see cref="UnityEngine.AudioSource"/> and required details
	/// for <see cref="EasyAudioCore"/> and its' <see cref="MEC"/> coroutines.
	/// </summary>
	public class AudioInstance : MonoBehaviour
	{
		/// <summary>
		/// String-value tag, to appoint audio-details from a <see cref="AudioClipDatabase">database</see>.
		/// </summary>
		private string tag = "";

		/// <summary>
		/// Whether or not <see langword="this"/> instance is currently paused.
		/// </summary>
		private bool paused;
		
		/// <summary>
		/// Volume of the attached <see cref="UnityEngine.AudioSource"/>, stored when <see cref="Pause(float)"/>,
		/// utilized by <see cref="UnPause"/> to fade back up to-that volume.
		/// </summary>
		private float pausedVolume = 1f;
		
		/// <summary>
		/// Cached reference to a <see cref="UnityEngine.AudioSource"/> on <see langword="this"/>.
		/// </summary>
		private AudioSource audioSource;

		/// <summary>
		/// Handle to a yield-(<see cref="Segment.RealtimeUpdate">RealtimeUpdate</see>/
		/// <see cref="SingletonBehavior.Overwrite">Overwrite</see>)-Coroutine, replacing any earlier
		/// run of the same logic.
		/// </summary>
		private CoroutineHandle activeTaskHandle;

		/// <summary>
		/// Handle to a yield-(<see cref="Segment.RealtimeUpdate">RealtimeUpdate</see>/
		/// <see cref="SingletonBehavior.Overwrite">Overwrite</see>)-Coroutine, separated from
		/// <see cref="activeTaskHandle"/> to allow smooth adjustments to volume while other logic is running.
		/// </summary>
		private CoroutineHandle pauseTaskHandle;

		/// <see cref="tag"/>
		public string Tag => tag;

		/// <returns>
		/// Whether or not the audio source exists, while <see langword="this"/> instance is neither active
		/// (<see href="https://docs.unity3d.com/ScriptReference/GameObject-activeSelf.html">self</see>) nor
		/// <see cref="IsPlaying">playing audio</see>.
		/// </returns>
		public bool IsAvailable
			=> audioSource != null && !gameObject.activeSelf && !IsPlaying;

		/// <see href="https://docs.unity3d.com/ScriptReference/AudioSource-isPlaying.html">AudioSource.isPlaying</see>
		public bool IsPlaying => audioSource.isPlaying;
		
		/// <see cref="paused"/>
		public bool IsPaused => paused;

		/// <summary>
		/// <returns>
		/// New instance of a <see cref="GameObject"/> (<see cref="AudioInstance"/>).
		/// </returns>
		/// </summary>
		public static AudioInstance Create()
		{
			// Created inactive with playOnAwake off, so it is immediately IsAvailable and stays
			// silent until PlayWork activates it.
			var audio = new GameObject("audio-instance").AddComponent<AudioInstance>();
			audio.audioSource = audio.gameObject.AddComponent<AudioSource>();
			audio.audioSource.playOnAwake = false;
			audio.gameObject.SetActive(false);
			return audio;
		}

		/// <summary>
		/// With neither a transform nor a position, the sound is treated as non-positional and
		/// always in range. The transform wins over the position. The distance is measured in 2D
		/// against 1.5 × distance, so a maxDistance of 25 passes any enabled listener within 37.5
		/// units.
		/// </summary>
		private bool IsWithinRange(Transform transform, Vector3? position, float distance)
		{
			if (transform != null || position != null)
			{
				var pos = transform != null ? transform.position : position!.Value;
				var check = distance * 1.5f;
				foreach (var audioListener in EasyAudioCore.AudioListeners)
				{
					if (audioListener != null && audioListener.enabled && Vector2.Distance(audioListener.transform.position, pos) <= check)
						return true;
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Public method to play the given audio clip with the given properties, changing those came from call-references,
		/// and anchoring on <see cref="PlayWork(AudioClip, float, AudioType, float, bool, bool, string, Transform, Vector3?, float, float, float, float, int, float)"/>.
		/// </summary>
		/// <remarks>
		/// Many parameters duplicate attributes from <see cref="AudioSource"/>.
		/// </remarks>
		/// <seealso cref="AudioClipDatabase"/>
		/// <seealso cref="AudioClipDatabase.Item"/>
		/// <remarks>
		/// <para>
		/// From the <see href="https://docs.unity3d.com/ScriptReference/30_search.html?q=AudioSource">Unity API reference</see>:
		/// </para>
		/// <para>
		/// 0 is full 2D, and 1 is full 3D. 0-1 is a blend between the two.
		/// </para>
		/// <para>
		/// From the <see href="https://docs.unity3d.com/ScriptReference/30_search.html?q=AudioSource">Unity API reference</see>:
		/// </para>
		/// <para>
		/// Set the spread of a 3d sound in speaker space.
		/// </para>
		/// <para>
		/// From the <see href="https://docs.unity3d.com/ScriptReference/30_search.html?q=AudioSource">Unity API reference</see>:
		/// </para>
		/// <para>
		/// Within the MinDistance, the sound will stay at loudest possible.
		/// Outside MinDistance it will begin to attenuate. Increase the MinDistance of a
		/// sound to make it 'louder' in a 3d world, and decrease it to make it
		/// 'quieter' in a 3d world.
		/// </para>
		/// <para>
		/// From the <see href="https://docs.unity3d.com/ScriptReference/30_search.html?q=AudioSource">Unity API reference</see>:
		/// </para>
		/// <para>
		/// (Logarithmic rolloff) MaxDistance is the distance a sound stops attenuating at.
		/// </para>
		/// <para>
		/// From the <see href="https://docs.unity3d.com/ScriptReference/30_search.html?q=AudioSource">Unity API reference</see>:
		/// </para>
		/// <para>
		/// Playback priority of the AudioSource. O=most important, 256=least important, default = 128.
		/// </para>
		/// </remarks>
		/// <inheritdoc cref="EasyAudioCore.PlayMusicClip(string,float?,int,float,float?)" path="//param[@name='transitionTime']" />
		public void Play(AudioClip clip, float volume, AudioType type, float pitch, bool pitchAffectedByTime, bool loop, string tag,
			Transform targetTransform, Vector3? position, float spatialBlend, float spread, float minDistance, float maxDistance, int priority, float transitionTime)
		{
			// A clip already playing under the same tag is not restarted. Only non-looping sounds
			// are dropped when out of range of every listener; looping ones always start.
			if ((this.tag == tag && audioSource.clip == clip && IsPlaying) || (!loop && !IsWithinRange(targetTransform, position, maxDistance)))
				return;
			// Overwrite kills any PlayWork or Stop fade already running on this instance before
			// starting the new one.
			activeTaskHandle = Timing.RunCoroutineSingleton(PlayWork(clip, volume, type, pitch, pitchAffectedByTime, loop, tag, targetTransform, position, spatialBlend, spread, minDistance, maxDistance, priority, transitionTime),
				activeTaskHandle, Segment.RealtimeUpdate, SingletonBehavior.Overwrite);
		}

		/// <summary>
		/// Method which applies details to the <see cref="UnityEngine.AudioSource"/> on <see langword="this"/>,
		/// starts playing the clip, and 'listens' for the end of the audio-clip to prepare <see langword="this"/> for reuse.
		/// </summary>
		/// <param name="clip">
		/// <see cref="AudioClip"/>, or reference to one, to play.
		/// </param>
		/// <param name="volume">
		/// Relative volume of the audio to play.
		/// </param>
		/// <param name="type">
		/// The 'type' group <paramref name="clip"/> and the <paramref name="volume"/> belongs to.
		/// </param>
		/// <param name="pitch">
		/// Pitch value of the audio within <see cref="UnityEngine.AudioSource"/>.
		/// </param>
		/// <param name="pitchAffectedByTime">
		/// Whether or not the <paramref name="pitch"/> value from <see cref="UnityEngine.AudioSource"/> should be affected by
		/// <see href="https://docs.unity3d.com/ScriptReference/Time-timeScale.html">Time.timeScale</see>.
		/// </param>
		/// <param name="loop">
		/// <inheritdoc cref="EasyAudioCore.PlayMusicClip(string,float?,int,float,float?)"
		/// path="/param[@name='loop']" />
		/// </param>
		/// <param name="tag">
		/// <inheritdoc cref="EasyAudioCore.PlayMusicClip(string,float?,int,float,float?)"
		/// path="/param[@name='tag']" />
		/// </param>
		/// <param name="targetTransform">
		/// <inheritdoc cref="EasyAudioCore.PlayClip(EasyAudioCore.ClipTag,float?,AudioType?,float?,bool?,bool?,string,Transform,Vector3?,float?,float?,float?,float?,int?,float?)"
		/// path="/param[@name='transform']" />
		/// </param>
		/// <param name="position">
		/// Optional position to play the audio at; only its x and y values are applied.
		/// </param>
		/// <param name="spatialBlend">
		/// Value to put into <see cref="UnityEngine.AudioSource"/>'s spatial blend.
		/// </param>
		/// <param name="spread">
		/// Value to put into <see cref="UnityEngine.AudioSource"/>'s spread.
		/// </param>
		/// <param name="minDistance">
		/// Value to put into <see cref="UnityEngine.AudioSource"/>'s minimum distance.
		/// </param>
		/// <param name="maxDistance">
		/// Value to put into <see cref="UnityEngine.AudioSource"/>'s maximum distance.
		/// </param>
		/// <param name="priority">
		/// Value to put into <see cref="UnityEngine.AudioSource"/>'s priority.
		/// </param>
		/// <param name="transitionTime">
		/// Time, in seconds, over which the volume fades in from zero when playback starts.
		/// </param>
		/// <returns>
		/// A <see cref="IEnumerator{T}"/> using <see cref="float"/>, for <see cref="MEC.Timing"/>.
		/// </returns>
		/// <seealso cref="AudioSource"/>
		/// <remarks>
		/// <para>
		/// From the <see href="https://docs.unity3d.com/ScriptReference/30_search.html?q=AudioSource">Unity API reference</see>:
		/// </para>
		/// <para>
		/// The pitch of the audio source.
		/// </para>
		/// <para>
		/// From the <see href="https://docs.unity3d.com/ScriptReference/30_search.html?q=AudioSource">Unity API reference</see>:
		/// </para>
		/// <para>
		/// Volume scale value - squared before use. 0-1.
		/// </para>
		/// <para>
		/// From the <see href="https://docs.unity3d.com/ScriptReference/30_search.html?q=AudioSource">Unity API reference</see>:
		/// </para>
		/// <para>
		/// Whether the clip should loop (currently only loops when playing from script or code, not via Play on Awake)
		/// </para>
		/// <para>
		/// From the <see href="https://docs.unity3d.com/ScriptReference/30_search.html?q=Time.timeScale">Unity API reference</see>:
		/// </para>
		/// <para>
		/// The scale at which time passes. This can be used for slow motion effects.<br />
		/// When timeScale is set to 1.0 the time is passing as fast as real time.<br />
		/// When timeScale is set to 0.5 the time is passing half as fast and everything looks like if
		/// it would be working in slow motion.<br />
		/// The default value of timeScale is 1.0.
		/// </para>
		/// </remarks>
		private IEnumerator<float> PlayWork(AudioClip clip, float volume, AudioType type, float pitch, bool pitchAffectedByTime, bool loop, string tag, 
			Transform targetTransform, Vector3? position, float spatialBlend, float spread, float minDistance, float maxDistance, int priority, float transitionTime)
		{
			this.tag = tag;
			
			// Stopped and rewound first so that a reused source always starts the new clip from
			// zero.
			audioSource.Stop();
			audioSource.time = 0;
			audioSource.clip = clip;
			audioSource.loop = loop;
			audioSource.volume = volume * EasyAudioCore.GetVolumeSetting(type);
			audioSource.pitch = pitch;
			audioSource.priority = priority;
			// With a fade-in, playback starts silent and the loop below raises the volume.
			if (transitionTime > 0)
				audioSource.volume = 0;
			if (targetTransform != null)
				transform.position = targetTransform.position;
			// Applied after the transform, so a given position overrides it. The Vector2 cast
			// keeps x and y and sets z to 0.
			if (position != null)
				transform.position = (Vector2)position.Value;
			audioSource.spatialBlend = spatialBlend;
			audioSource.spread = spread;
			audioSource.minDistance = minDistance;
			audioSource.maxDistance = maxDistance;
			
			gameObject.SetActive(true);
			audioSource.Play();
			// AudioSource.isPlaying is false while the source is paused. Pause therefore suspends
			// this coroutine before pausing the source; otherwise the loop would end and
			// deactivate the object.
			while (audioSource.isPlaying)
			{
				if (targetTransform != null)
					transform.position = targetTransform.position;
				if (pitchAffectedByTime)
					audioSource.pitch = pitch * Time.timeScale;
				// Recomputed every frame from the current volume setting, so setting changes apply
				// mid-clip. The fade is keyed to the clip's own playback time, not wall time.
				if (transitionTime > 0 && audioSource.time < transitionTime)
					audioSource.volume = Mathf.Lerp(0f, volume * EasyAudioCore.GetVolumeSetting(type), (audioSource.time / transitionTime).SmoothStep());
				else
					audioSource.volume = volume * EasyAudioCore.GetVolumeSetting(type);
				yield return float.NegativeInfinity;
			}
			tag = "";
			// Deactivation makes the instance IsAvailable again for reuse.
			gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Correctly applies a 'paused' state to <see langword="this"/>, while optionally transitioning to <see langword="zero"/> audio-source volume.
		/// </summary>
		public void Pause(float fadeTime = .2f)
		{
			if (!paused)
			{
				// The guard keeps a second Pause from recording the already-faded volume as
				// pausedVolume.
				paused = true;
				pausedVolume = audioSource.volume;
				// The coroutine is suspended first, so PlayWork cannot reset the volume while it
				// fades out.
				Timing.PauseCoroutines(activeTaskHandle);
				pauseTaskHandle = Timing.RunCoroutineSingleton(SetVolume(0, fadeTime, false, true),
					pauseTaskHandle, Segment.RealtimeUpdate, SingletonBehavior.Overwrite);
			}
		}

		/// <summary>
		/// Correctly applies an 'unpaused' state to <see langword="this"/>, slowly bringing the audio-source volume back
		/// to the <paramref name="fadeTime"/>-defined speed.
		/// </summary>
		public void UnPause(float fadeTime = .2f)
		{
			// There is no guard here. Without a prior Pause, the volume fades to the last stored
			// pausedVolume, which starts at 1.
			paused = false;
			Timing.ResumeCoroutines(activeTaskHandle);
			pauseTaskHandle = Timing.RunCoroutineSingleton(SetVolume(pausedVolume, fadeTime, false, true),
				pauseTaskHandle, Segment.RealtimeUpdate, SingletonBehavior.Overwrite);
		}

		/// <summary>
		/// Stops any currently active audio-clip playback, coming from this instance,
		/// and slowly volume brings the volume to absolute-zero.
		/// </summary>
		public void Stop(float fadeTime = .2f)
		{
			paused = false;
			tag = "";
			// Killed so a running unpause fade cannot raise the volume again. The fade-out
			// replaces PlayWork on activeTaskHandle, so SetVolume does the deactivation and clears
			// the clip instead.
			Timing.KillCoroutines(pauseTaskHandle);
			activeTaskHandle = Timing.RunCoroutineSingleton(SetVolume(0, fadeTime, true, false),
				activeTaskHandle, Segment.RealtimeUpdate, SingletonBehavior.Overwrite);
		}

		/// <summary>
		/// Method which attempts to slowly 'bring' the attached <see cref="AudioSource"/>'s volume to <paramref name="value"/>,
		/// while applying other adjustments.
		/// </summary>
		/// <param name="value">
		/// Value which the volume should end at.
		/// </param>
		/// <param name="time">
		/// 'Transition time', total length of time (in seconds) this logic should carry out execution with.
		/// </param>
		/// <param name="activateOrDeactivate">
		/// Whether or not <see langword="this"/> instance should be activated for the remainder of
		/// the method (and after it)? (or not).<br />
		/// </param>
		/// <param name="pauseOrUnpause">
		/// Whether or not audio should be <see cref="AudioSource.Pause">paused</see> or
		/// <see cref="AudioSource.UnPause">un-paused</see> well this logic executes?
		/// </param>
		protected IEnumerator<float> SetVolume(float value, float time, bool activateOrDeactivate, bool pauseOrUnpause)
		{
			var timer = 0f;
			var start = audioSource.volume;
			// Activation and unpausing happen only for a positive target, and pausing and
			// deactivation only for a target of zero or below.
			if (value > 0 && activateOrDeactivate)
				gameObject.SetActive(true);
			if (value > 0 && pauseOrUnpause)
				audioSource.UnPause();
			// A time of zero or less skips the loop, and the target volume is applied after one
			// frame.
			while (timer < time)
			{
				audioSource.volume = Mathf.Lerp(start, value, (timer / time).SmoothStep());
				// Unscaled time keeps fades running when timeScale is 0.
				timer += Time.unscaledDeltaTime;
				yield return float.NegativeInfinity;
			}
			yield return float.NegativeInfinity;
			audioSource.volume = value;
			if (value <= 0 && pauseOrUnpause)
				audioSource.Pause();
			if (value <= 0 && activateOrDeactivate)
			{
				gameObject.SetActive(false);
				audioSource.clip = null;
			}
		}
	}
}
