using System.Collections.Generic;
using VelsaVel.Utilities;
using UnityEngine;

namespace VelsaVel.EasyAudio
{
	/// <summary>
	/// Extra logic for lists/collections in respect to <see cref="AudioInstance"/>.
	/// </summary>
	public static class AudioInstanceExtensions
	{
		/// <summary>
		/// Method that gives the ability to call <see cref="AudioInstance.Stop"/> on the entire list/collection.
		/// </summary>
		/// <param name="instances">
		/// This <see cref="List{T}"/> is the <see cref="AudioInstance"/>s that are to be stopped.
		/// </param>
		/// <param name="fadeTime">
		/// <inheritdoc cref="AudioInstance.Stop" path="/param[@name='fadeTime']" />
		/// </param>
		/// <seealso cref="AudioInstance.Stop"/>
		public static void StopAll(this List<AudioInstance> instances, float fadeTime = .2f)
		{
			// A null or empty list does nothing, and null entries are skipped. Each instance fades
			// out over the same fadeTime.
			if (!instances.IsNullOrEmpty())
			{
				foreach (var instance in instances)
					instance?.Stop(fadeTime);
			}
		}
	}
}
