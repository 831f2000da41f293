using System.Collections.Generic;
using UnityEngine;

namespace VelsaVel.EasyAudio
{
	/// <summary>
	/// This object allows the creation of a database containing audio clip items.
	/// This is a scriptable object, meaning it can be saved as an asset, and is accessible at run-time.
	/// Several will be accessible at once via the static instance of the database. Appropriate items will be selectable via tags, as set in the Database Inspector.
	/// </summary>
	[CreateAssetMenu(fileName = "audio-clip-database", menuName = "EasyAudio/AudioClipDatabase", order = 1)]
	public class AudioClipDatabase : ScriptableObject
	{
		/// <summary>
		/// Item within an <see cref="AudioClipDatabase"/>, holding reference <see cref="AudioClip"/>s, and
		/// various other audio-to-play details.
		/// </summary>
		[System.Serializable]
		public class Item
		{
			/// <summary>
			/// Different modes used to determine how audio <see cref="clips"/> are played.
			/// </summary>
			public enum ClipsMode
			{
				/// <summary>
				/// Random <see cref="AudioClip"/> within <see cref="clips"/> is played.
				/// </summary>
				PlayRandom,
				/// <summary>
				/// Combined details of every <see cref="AudioClip"/> within <see cref="clips"/> are played.
				/// </summary>
				PlayAll
			}

			/// <summary>
			/// Alternative identification value for a <see cref="Item"/>, to be used alongside <see cref="tag"/>.<br />
			/// <inheritdoc cref="tag" path="//para"/>
			/// </summary>
			[SerializeField] internal EasyAudioCore.ClipTag clipTag;
			
			/// <summary>
			/// Which audio-source to play the <see cref="clips"/> from.
			/// </summary>
			[Space(4f)][SerializeField] internal AudioType type;
			
			/// <summary>
			/// Mode assigned to determine how to play the <see cref="AudioClip"/>(s) within <see cref="clips"/>.
			/// </summary>
			[SerializeField] internal ClipsMode clipsMode;
			
			/// <summary>
			/// Collection of <see cref="AudioClip"/>s within the database.
			/// </summary>
			[SerializeField] internal AudioClip[] clips;
			
			/// <inheritdoc cref="type" />
			public AudioType Type => type;

			/// <summary>
			/// Identification value for a stored <see cref="Item"/>.<br />
			/// Tags do not need to be unique; the first item with a matching tag is used.
			/// </summary>
			[SerializeField] internal string tag = "";

			/// <summary>
			/// Audio-clip volume value, used by a <see cref="AudioSource"/>'s volume calculations.
			/// </summary>
			[Space(6f)][SerializeField] internal float volume = .8f;
			
			/// <inheritdoc cref="volume" />
			public float Volume => volume;

			/// <returns>
			/// <see cref="AudioClip"/> from <see cref="clips"/>,
			/// either a random (<see cref="ClipsMode.PlayRandom"/>), or combined (<see cref="ClipsMode.PlayAll"/>) value.
			/// </returns>
			public AudioClip GetClip()
			{
				if (clips != null && clips.Length != 0)
				{
					switch (clipsMode)
					{
						case ClipsMode.PlayRandom:
							// The upper bound of the integer Random.Range is exclusive, so every
							// index 0 to Length−1 can be chosen.
							return clips[Random.Range(0, clips.Length)];
						case ClipsMode.PlayAll:
							// Builds a new combined clip on every call.
							return AudioClipHelper.Combine(clips);
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Static cache for the instance of a <see cref="AudioClipDatabase"/> loaded from resources.
		/// </summary>
		private static AudioClipDatabase instance;

		/// <summary>
		/// Collection of <see cref="Item"/>s within <see langword="this"/> database.
		/// </summary>
		[SerializeField] private Item[] items;
		
		/// <summary>
		/// Cached instance of a <see cref="AudioClipDatabase"/> loaded from resources.
		/// </summary>
		private static AudioClipDatabase Instance
		{
			get
			{
				// The asset must be named "default-audio-clip-database" and sit in a Resources
				// folder. It also holds the list of every database found.
				if (instance == null)
					instance = Resources.Load<AudioClipDatabase>("default-audio-clip-database");
				return instance;
			}
		}
		
		/// <summary>
		/// Collection of multiple instances of <see cref="AudioClipDatabase"/>, for different databases.
		/// </summary>
		[HideInInspector][SerializeField]
		private List<AudioClipDatabase> instances = new List<AudioClipDatabase>();

		/// <summary>
		/// Convenient access to matching <see cref="AudioClipDatabase"/> values in <see cref="instances"/>.
		/// </summary>
		private List<AudioClipDatabase> Instances
		{
			get
			{
				// An empty list triggers another scan, so the first lookup also fills it.
				if (instances == null || instances.Count < 1)
					InitializeInstances();
				return instances;
			}
		}

		/// <summary>
		/// Method called by <see cref="InitializerUtility"/>, from the
		/// <see href="https://docs.unity3d.com/ScriptReference/RuntimeInitializeOnLoadMethodAttribute.html">Unity API reference</see>.
		/// </summary>
		public static void OnGameStarted()
			=> InitializeInstances();

		/// <summary>
		/// Method called before a build is made, from the
		/// <see href="https://docs.unity3d.com/ScriptReference/Build.IPreprocessBuildWithReport.html">Unity API reference</see>.
		/// </summary>
		public static void OnPreprocessBuild()
			=> InitializeInstances();
		
		/// <summary>
		/// <returns>
		/// The first <see cref="Item"/> with a matching <paramref name="tag"/>, from any <see cref="instances">linked databases</see>.
		/// </returns>
		/// </summary>
		/// <param name="tag">
		/// <inheritdoc cref="Item.tag" path="//para"/>
		/// </param>
		public static Item GetItem(string tag)
		{
			// Databases are searched in list order, and the first matching item in any of them
			// wins.
			foreach (var instance in Instance.Instances)
			{
				foreach (var item in instance.items)
				{
					if (item != null && item.tag == tag)
						return item;
				}
			}
			// Only the string lookup logs a warning; the ClipTag lookup returns null silently.
			Debug.LogWarning($"No audio clip with the tag '{tag}' was found in ({Instance.Instances.Count}) databases!");
			return null;
		}

		/// <returns>
		/// The first <see cref="Item"/> with a matching <see cref="Item.clipTag"/> with <paramref name="tag"/>, from any <see cref="instances">linked databases</see>.
		/// </returns>
		public static Item GetItem(EasyAudioCore.ClipTag tag)
		{
			foreach (var instance in Instance.Instances)
			{
				foreach (var item in instance.items)
				{
					if (item != null && item.clipTag == tag)
						return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Gathers all <see cref="AudioClipDatabase"/>s with <see cref="Resources.FindObjectsOfTypeAll{T}()"/>, removing
		/// <see langword="null"/> entries and storing new instances in <see cref="instances"/> of <see cref="Instance"/>.
		/// </summary>
		private static void InitializeInstances()
		{
			// Iterates backwards so that RemoveAt does not shift entries not yet visited. Unity's
			// == null also removes destroyed databases.
			for (var i = Instance.instances.Count - 1; i >= 0; i--)
			{
				if (Instance.instances[i] == null)
					Instance.instances.RemoveAt(i);
			}
			// FindObjectsOfTypeAll returns only databases currently loaded, including the default
			// one itself.
			foreach (var instance in Resources.FindObjectsOfTypeAll<AudioClipDatabase>())
			{
				if (instance == null)
					continue;
				// The Contains check keeps repeated scans from adding duplicates.
				if (!Instance.instances.Contains(instance))
					Instance.instances.Add(instance);
			}
		}
	}

	/// <summary>
	/// Isolated <see cref="AudioClipDatabase.Item"/>, containing clips, type, etc.
	/// </summary>
	[System.Serializable]
	public class AudioClipDetails
	{
		/// <summary>
		/// <inheritdoc cref="AudioClipDatabase.Item.type" path="//para"/>
		/// </summary>
		public AudioType audioType;
		/// <summary>
		/// Single <see cref="AudioClip"/> reference.
		/// </summary>
		[Space(4f)] public AudioClip clip;
		/// <summary>
		/// Volume modifier value.
		/// </summary>
		public float volume = 0.8f;
	}
}
