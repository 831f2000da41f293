/*
 * A music player whose popup lets the player toggle, replace or reset the clip on its audio
 * sources; each stereo's custom clip path and on/off state can be saved. Every instance is added
 * to a static list on Awake, so the nested Data class can snapshot the stereos and reapply them by
 * unique identifier. Change Music opens a file browser, waits until a clip has loaded through
 * UnityWebRequest, then assigns it to every source. The first source's clip from before any custom
 * load is kept as the default for reset, and particle emission follows the audio on/off state.
 */
using MEC;
using PygmyMonkey.FileBrowser;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using VelsaVel.Utilities;

public class InteractableStereo : InteractableObject
{
	/// <summary>
	/// Entries are added in Awake and not removed in this class; Data skips entries that compare as
	/// null.
	/// </summary>
	protected static List<InteractableStereo> instances = new List<InteractableStereo>();

	private UniqueIdentifier uniqueID;
	[SerializeField] protected ParticleSystem particles;

	[Space(4)]
	[SerializeField] protected AudioSource[] audioSources;

	protected AudioClip defaultAudioClip;
	protected AudioClip customAudioClip;
	protected string customAudioClipPath;

	protected CoroutineHandle changeMusicHandle;
	protected CoroutineHandle tryLoadMusicHandle;

	private string UniqueID
	{
		get
		{
			if (uniqueID == null)
				uniqueID = GetComponent<UniqueIdentifier>();

			return uniqueID.Value;
		}
	}

	protected bool ParticlesActive
	{
		get
		{
			return particles.emission.enabled;
		}
		set
		{
			var emission = particles.emission;
			emission.enabled = value;
		}
	}

	/// <summary>
	/// The getter is true if any assigned source is active, not all of them; the setter switches
	/// each source that differs and sets particle emission to match.
	/// </summary>
	protected bool AllAudioSourcesActive
	{
		get
		{
			for (int i = 0; i < audioSources.Length; i++)
			{
				if (audioSources[i] != null && audioSources[i].gameObject.activeSelf)
				{
					return true;
				}
			}
			return false;
		}
		set
		{
			for (int i = 0; i < audioSources.Length; i++)
			{
				if (audioSources[i] != null && audioSources[i].gameObject.activeSelf != value)
				{
					audioSources[i].gameObject.SetActiveSafely(value);
				}
			}
			ParticlesActive = value;
		}
	}
	
	protected override void Awake()
	{
		instances.Add(this);

		base.Awake();
	}

	protected override void OnPlayerExit()
	{
		base.OnPlayerExit();
		
		if (OptionsPopupWindow.IsActiveAndVisible)
			OptionsPopupWindow.Hide();
	}

	protected override void OnValidInteract()
	{
		if (OptionsPopupWindow.IsActiveAndVisible)
		{
			OptionsPopupWindow.Hide();
		}
		else
		{
			OptionsPopupWindow.Show("Stereo", null, new BasicButtonDetails[] {
				new BasicButtonDetails("Toggle Music", ToggleMusic),
				new BasicButtonDetails("Change Music", OnChangeMusic),
				new BasicButtonDetails("Reset Music", OnResetMusic) });
		}
	}

	protected void ToggleMusic()
	{
		OptionsPopupWindow.Hide();

		// Because the getter checks for any active source, a mix of active and inactive sources
		// toggles them all off.
		AllAudioSourcesActive = !AllAudioSourcesActive;
	}

	protected void OnResetMusic()
	{
		OptionsPopupWindow.Hide();

		if (defaultAudioClip != null)
		{
			// Without a stored default, the current clips stay as they are and the sources are
			// only switched back on.
			audioSources.SetAllClips(defaultAudioClip, true);
			AllAudioSourcesActive = true;
		}
		else
		{
			AllAudioSourcesActive = true;
		}

		// Clearing the path means the next save stores no custom clip for this stereo.
		customAudioClip = null;
		customAudioClipPath = null;
	}

	protected void OnChangeMusic()
	{
		// Runs in SlowUpdate; pressing Change Music again restarts it through Overwrite.
		changeMusicHandle = Timing.RunCoroutineSingleton(ChangeMusicWork(), changeMusicHandle, Segment.SlowUpdate, SingletonBehavior.Overwrite);
	}

	protected IEnumerator<float> ChangeMusicWork()
	{
		yield return Timing.WaitForOneFrame;

		// Clearing the clip makes the loop below wait for a new load; a cancelled panel or a
		// failed load leaves it waiting until some later load sets a clip.
		customAudioClip = null;
		FileBrowser.OpenFilePanel("Select Music", null, DataManager.SupportedAudioFormats, "Play", OnFileSelected);

		while (customAudioClip == null)
		{
			yield return Timing.WaitForOneFrame;
		}

		OptionsPopupWindow.Hide();

		// Records the original clip only once, before any custom clip replaces it.
		if (defaultAudioClip == null && !audioSources.IsNullOrEmpty())
			defaultAudioClip = audioSources[0].clip;

		audioSources.SetAllClips(customAudioClip, true);
		AllAudioSourcesActive = true;
	}

	protected void OnFileSelected(bool cancelled, string filePath)
	{
		if (!cancelled)
		{
			Debug.Log($"Selected audio clip at: {filePath}");
			TryLoadCustomAudioClip(filePath);
		}
	}

	protected void TryLoadCustomAudioClip(string filePath, bool play = true)
	{
		tryLoadMusicHandle = Timing.RunCoroutineSingleton(TryLoadCustomAudioClipWork(filePath, play), tryLoadMusicHandle, Segment.SlowUpdate, SingletonBehavior.Overwrite);
	}

	protected IEnumerator<float> TryLoadCustomAudioClipWork(string filePath, bool play)
	{
		// The path is stored before loading starts, so it is saved even if the request fails.
		customAudioClipPath = filePath;

		if (defaultAudioClip == null && !audioSources.IsNullOrEmpty())
			defaultAudioClip = audioSources[0].clip;

		using (UnityWebRequest request = UnityWebRequestMultimedia.GetAudioClip(filePath, DataManager.TryGetAudioTypeFromExtension(filePath)))
		{
			request.SendWebRequest();
			while (!request.isDone)
			{
				yield return Timing.WaitForOneFrame;
			}
			// On these errors customAudioClip keeps its earlier value, and that value is still
			// assigned to every source below.
			if (request.result == UnityWebRequest.Result.ConnectionError || request.result == UnityWebRequest.Result.ProtocolError)
			{
				Debug.Log(request.error ?? "");
			}
			else
			{
				customAudioClip = DownloadHandlerAudioClip.GetContent(request);
			}
		}

		audioSources.SetAllClips(customAudioClip, true);

		// play sets the final on/off state; when called from save data it is the saved
		// musicActive.
		AllAudioSourcesActive = play;
	}

	internal static Data GetSaveData()
	{
		return new Data(instances);
	}

	internal static void ApplySaveData(Data data)
	{
		data?.TryApply(instances);
	}

	[Serializable]
	internal class Data
	{
		private List<Instance> instanceDatas;

		internal Data(List<InteractableStereo> instances)
		{
			if (!instances.IsNullOrEmpty())
			{
				instanceDatas = new List<Instance>();
				foreach (InteractableStereo instance in instances)
				{
					if (instance != null)
						instanceDatas.Add(new Instance(instance));
				}
			}
		}

		internal void TryApply(List<InteractableStereo> instances)
		{
			// Each stereo is checked against every saved entry, and an entry applies only when its
			// identifier matches.
			if (instances.IsNullOrEmpty() || instanceDatas.IsNullOrEmpty())
				return;

			foreach (InteractableStereo instance in instances)
			{
				if (instance == null)
					continue;

				foreach (Instance instanceData in instanceDatas)
				{
					instanceData?.TryApply(instance);
				}
			}
		}

		[Serializable]
		internal class Instance
		{
			private string uniqueIdentifier;
			private string customAudioClipPath;
			private bool musicActive = true;

			internal Instance(InteractableStereo instance)
			{
				this.uniqueIdentifier = instance.UniqueID;
				this.customAudioClipPath = instance.customAudioClipPath;
				this.musicActive = instance.AllAudioSourcesActive;
			}

			internal void TryApply(InteractableStereo instance)
			{
				if (instance == null)
					return;

				// On a match, the custom clip starts loading asynchronously while the on/off state
				// is applied right away; the loader applies musicActive again once it finishes.
				if (instance.UniqueID.Equals(this.uniqueIdentifier))
				{
					if (!this.customAudioClipPath.IsNullOrEmpty())
						instance.TryLoadCustomAudioClip(this.customAudioClipPath, musicActive);

					instance.customAudioClipPath = this.customAudioClipPath;
					instance.AllAudioSourcesActive = this.musicActive;
				}
			}
		}
	}
}
