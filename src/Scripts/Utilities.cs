using System.Collections.Generic;
using UnityEngine;

namespace VelsaVel.EasyAudio
{
	/// <summary>
	/// Other utility methods used by <see langword="this"/> package.
	/// </summary>
	public static class Utilities
	{
		/// <summary>
		/// <returns>
		/// Combined result of all <see cref="AudioClip"/>s within the <paramref name="clips"/> <see cref="List{T}"/>.
		/// </returns>
		/// </summary>
		/// <param name="clips">
		/// <see cref="List{T}"/> of <see cref="AudioClip"/>s to combine.
		/// </param>
		public static AudioClip Combine(List<AudioClip> clips)
		{
			if (clips != null && clips.Count > 0)
				return Combine(clips.ToArray());
			return null;
		}

		/// <summary>
		/// <returns>
		/// Combined result of all <paramref name="clips"/>.
		/// </returns>
		/// </summary>
		/// <param name="clips">
		/// Array of <see cref="AudioClip"/>s to combine.
		/// </param>
		public static AudioClip Combine(params AudioClip[] clips)
		{
			if (clips != null && clips.Length != 0)
			{
				string name = "";
				int length = 0;

				for (int i = 0; i < clips.Length; i++)
				{
					if (clips[i] == null)
						continue;
					// The separator depends on the index, not on earlier clips being present. For
					// example, [null, a, b] is named "-a-b".
					name = name + (i != 0 ? "-" : "") + clips[i].name;
					// Counts interleaved floats: two stereo clips of 1000 samples each total 4000
					// floats.
					length += clips[i].samples * clips[i].channels;
				}

				float[] data = new float[length];
				length = 0;

				for (int i = 0; i < clips.Length; i++)
				{
					if (clips[i] == null)
						continue;
					float[] buffer = new float[clips[i].samples * clips[i].channels];
					clips[i].GetData(buffer, 0);
					// Data is concatenated as-is, so clips with different channel counts or
					// frequencies are not converted.
					buffer.CopyTo(data, length);
					length += buffer.Length;
				}

				// Null is returned when every clip is null or all clips are empty.
				if (length != 0)
				{
					AudioClip first = System.Array.Find(clips, c => c != null);
					// The channel count and frequency come from the first non-null clip. With 4000
					// floats in stereo the result has 2000 samples.
					AudioClip clip = AudioClip.Create(name, length / first.channels, first.channels, first.frequency, false);
					clip.SetData(data, 0);
					return clip;
				}
			}
			return null;
		}
	}
}
