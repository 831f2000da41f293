using UnityEngine;

namespace VelsaVel.EasyAudio
{
	/// <summary>
	/// Logic used to quickly 'connect' an <see cref="EasyAudioCore">audio</see> effect to a <see cref="GameObject"/>.
	/// </summary>
	[AddComponentMenu("Easy Audio/Play Clip")]
	public class PlayClip : MonoBehaviour
	{
		/// <summary>
		/// When enabled, every Play call is ignored until more than 1 second has passed since the
		/// level loaded.
		/// </summary>
		[SerializeField]
		[Tooltip("Waits for the scene to be running for at least 1 second prior to allowing any audio to be played.")]
		private bool waitForInitialization = true;

		private bool IsAllowed
			=> !waitForInitialization || Time.timeSinceLevelLoad > 1f;

		[Space(8f)]
		/// <summary>
		/// Relative volume of the audio to play.
		/// </summary>
		[SerializeField]
		private float volumeMultiplier = 1f;

		/// <summary>
		/// <see cref="defaultClipTag"/> is only used when <see cref="defaultAudioClip"/> is <see langword="null"/>.<br />
		/// Point of reference to a <see cref="AudioClipDatabase.Item"/> for <see cref="AudioClip"/> and structural data is used.
		/// </summary>
		[SerializeField] private EasyAudioCore.ClipTag defaultClipTag = EasyAudioCore.ClipTag.ClickSmooth;

		/// <summary>
		/// Point of reference to an <see cref="AudioClip"/>, for <see cref="PlayClip"/> playback.<br />
		/// Used alongside the <see cref="defaultClipTag"/> as an alternative to <see langword="null"/>.
		/// </summary>
		[Space(6f)]
		[SerializeField] private AudioClip defaultAudioClip;

		/// <summary>
		/// Method used to play the selected <see cref="AudioClip"/> from assigned attributes.
		/// </summary>
		public void Play()
		{
			if (IsAllowed)
			{
				// A directly assigned clip takes precedence, and defaultClipTag is used only when
				// it is null.
				if (defaultAudioClip != null)
				{
					// All overloads pass the same fixed arguments, so a change here should be
					// mirrored in the other two calls.
					EasyAudioCore.PlayClip(defaultAudioClip, volumeMultiplier, AudioType.Default, 1f, true, false, "", null, null, null, 120f, 5f, 25f);
					return;
				}
				EasyAudioCore.PlayClip(defaultClipTag, volumeMultiplier, null, 1f, true, false, "", null, null, null, 120f, 5f, 25f);
			}
		}
		
		/// <param name="tag">
		/// Value of the <see cref="AudioClipDatabase.Item"/> <see cref="EasyAudioCore.ClipTag"/> to use as an <see cref="AudioClip"/>.
		/// </param>
		/// <inheritdoc cref="EasyAudioCore.PlayClip(EasyAudioCore.ClipTag,float?,AudioType?,float?,bool?,bool?,string,Transform,Vector3?,float?,float?,float?,float?,int?,float?)" />
		public void Play(EasyAudioCore.ClipTag tag)
		{
			if (IsAllowed)
				EasyAudioCore.PlayClip(tag, volumeMultiplier, null, 1f, true, false, "", null, null, null, 120f, 5f, 25f);
		}
		
		/// <param name="tag">
		/// Value of the <see cref="AudioClipDatabase.Item"/> <see cref="AudioClipDatabase.Item.tag"/> to use as an <see cref="AudioClip"/>.
		/// </param>
		/// <inheritdoc cref="Play(EasyAudioCore.ClipTag)" />
		public void Play(string tag)
		{
			// Looks up by the item's string tag, where the first matching item in any linked
			// database is used.
			if (IsAllowed)
				EasyAudioCore.PlayClip(tag, volumeMultiplier, null, 1f, true, false, "", null, null, null, 120f, 5f, 25f);
		}
	}
}
