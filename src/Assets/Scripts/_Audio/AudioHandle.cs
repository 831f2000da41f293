/*
 * Drives five audio sources, one music slot and four ambient slots, through day, night and smoke
 * states. Callers ask for clips through the ChangeAudio overloads, which all pass through
 * ChangeTrack. ChangeTrack decides per slot whether the requested clip plays or a night or dark
 * substitute plays instead, and usually records the requested clip in savedTracks so it can be
 * restored later. Clips listed in universalTracks are left alone by night substitution and by the
 * night-only fade and toggle paths. Fades run as coroutines that move each slot's VolumeController
 * fader, and a clip swap is followed by cycling that source's enabled state.
 */
using UnityEngine;
using System.Collections;

public class AudioHandler : MonoBehaviour {
	// Setup
	public static AudioHandler instance;
	/// <summary>
	/// Awake fills this from the five sources, so slot 0 is musicTrack and slots 1 to 4 are
	/// ambTrack1 to ambTrack4, matching the track index used by ChangeTrack and TracksActive.
	/// </summary>
	public VolumeController[] tracks 		  = new VolumeController[5];
	/// <summary>
	/// Clips each slot returns to after night or smoke music ends. ChangeTrack writes the requested
	/// clip here even when a substitute is what actually plays, so a later ChangeAudio(savedTracks)
	/// brings it back.
	/// </summary>
	public AudioClip[] 		  savedTracks 	  = new AudioClip[5];
	public AudioSource 		  musicTrack,
							  ambTrack1,
							  ambTrack2,
							  ambTrack3,
							  ambTrack4;
	/// <summary>
	/// Clips that keep their slot at night: night substitution skips them, the night fades hold
	/// them at full fader, and NightTracksActive does not disable them.
	/// </summary>
	[Space(10.0f)]
	public AudioClip[] 		  universalTracks;
	/// <summary>
	/// Substitutes: nightMusic for slot 0 and nightAmbient for slots 1 to 4 at night, darkMusic for
	/// slot 0 while smoke music is on.
	/// </summary>
	public AudioClip 		  nightMusic,
							  nightAmbient,
							  darkMusic;
	// Settings
	private float 			  fadeTracksSpeed = 0.8f;
	/// <summary>
	/// The setter ignores the assigned value: any assignment made while darkMusic is on the music
	/// slot asks for the saved clips to come back, and otherwise does nothing.
	/// </summary>
	public bool darkMusicOn
    {
        set
        {
            if (musicTrack.clip == darkMusic) ChangeAudio(savedTracks);
        }
        get { return musicTrack.clip == darkMusic; }
    }

	/// <summary>
	/// Each of the five sources must be assigned, or GetComponent throws; a source without a
	/// VolumeController leaves a null slot, which Update, TracksOn and the faded-in/out properties
	/// skip.
	/// </summary>
	void Awake () {
		instance = this;

		tracks[0] = musicTrack.GetComponent<VolumeController>( );
		tracks[1] = ambTrack1.GetComponent <VolumeController>( );
		tracks[2] = ambTrack2.GetComponent <VolumeController>( );
		tracks[3] = ambTrack3.GetComponent <VolumeController>( );
		tracks[4] = ambTrack4.GetComponent <VolumeController>( );
	}

    void Update ()
    {
        // Keeps nightAmbient on at most one ambient slot: the first slot found holding it clears
        // it from every other ambient slot. For example, if slots 1 and 3 both hold nightAmbient,
        // slot 3 is emptied and slot 1 keeps playing.
        foreach(VolumeController track in tracks)
        {
            if (track != null && track.trackType == AudioInformation.AudioType.Ambient && track.audioSource.clip == nightAmbient)
            {
                foreach (VolumeController invalidTrack in tracks)
                {
                    if (invalidTrack == null) continue;
                    // Assigned directly rather than through ChangeTrack, so savedTracks is not
                    // touched and the source is not cycled.
                    if (track != invalidTrack && invalidTrack.trackType == AudioInformation.AudioType.Ambient && invalidTrack.audioSource.clip == nightAmbient) invalidTrack.audioSource.clip = null;
                }
            }
        }
    }

    public void TracksOn(bool tracksOn)
    {
        foreach(VolumeController track in tracks)
        {
            if (track != null) track.on = tracksOn;
        }
    }
    /// <summary>
    /// Snapshots the clips currently on the sources, including any night substitutes already
    /// playing.
    /// </summary>
    public void SetSavedAsThis()
    {
        savedTracks[0] = musicTrack.clip;
        savedTracks[1] = ambTrack1.clip;
        savedTracks[2] = ambTrack2.clip;
        savedTracks[3] = ambTrack3.clip;
        savedTracks[4] = ambTrack4.clip;
    }
    /// <summary>
    /// With on set, it saves the current clips, then puts nightMusic and nightAmbient on slots 0
    /// and 1 and empties slots 2 to 4, skipping any slot holding a universal clip. With on cleared,
    /// it restores savedTracks. Non-universal sources are disabled before the swap and re-enabled
    /// after it.
    /// </summary>
    public void NightMusic(bool on)
    {
        NightTracksActive(false);
        if(on)
        {
            SetSavedAsThis();
            // Hands over the same array object rather than a copy, so later writes to savedTracks
            // are visible through CreepyDude too.
            if (CreepyDude.instance != null) CreepyDude.instance.savedAudio = savedTracks;
            // Goes through ChangeTrack, so the current night and smoke state still decides what
            // actually plays. Slots 2 to 4 are emptied directly and were already recorded by
            // SetSavedAsThis.
            if (!UniversalTrack(musicTrack)) ChangeAudio(nightMusic);
            if (!UniversalTrack(ambTrack1)) ChangeAudio(nightAmbient, 1);
            if (!UniversalTrack(ambTrack2)) ambTrack2.clip = null;
            if (!UniversalTrack(ambTrack3)) ambTrack3.clip = null;
            if (!UniversalTrack(ambTrack4)) ambTrack4.clip = null;
        }
        else ChangeAudio(savedTracks);
            
        NightTracksActive(true);
    }

	/// <summary>
	/// The equality checks here only skip calls that would change nothing; ChangeTrack repeats its
	/// own checks per slot.
	/// </summary>
	public void ChangeAudio(AudioClip newMusic, AudioClip newAmb1, AudioClip newAmb2, AudioClip newAmb3, AudioClip newAmb4)
	{
		if (musicTrack.clip != newMusic) { ChangeTrack(0, newMusic); }
		if (ambTrack1.clip != newAmb1)   { ChangeTrack(1, newAmb1);  }
		if (ambTrack2.clip != newAmb2)   { ChangeTrack(2, newAmb2);  }
		if (ambTrack3.clip != newAmb3)   { ChangeTrack(3, newAmb3);  }
		if (ambTrack4.clip != newAmb4)   { ChangeTrack(4, newAmb4);  }
	}

	/// <summary>
	/// Needs an array of at least five entries, read in slot order, or indexing throws.
	/// </summary>
	public void ChangeAudio(AudioClip[] newTracks)
	{
		if (musicTrack.clip != newTracks[0]) { ChangeTrack(0, newTracks[0]); }
		if (ambTrack1.clip != newTracks[1])  { ChangeTrack(1, newTracks[1]); }
		if (ambTrack2.clip != newTracks[2])  { ChangeTrack(2, newTracks[2]); }
		if (ambTrack3.clip != newTracks[3])  { ChangeTrack(3, newTracks[3]); }
		if (ambTrack4.clip != newTracks[4])  { ChangeTrack(4, newTracks[4]); }
	}

	public void ChangeAudio(AudioClip newMusic)
	{
		if (musicTrack.clip != newMusic) { ChangeTrack(0, newMusic); }
	}

	public void ChangeAudio(AudioClip newAmb1, AudioClip newAmb2, AudioClip newAmb3, AudioClip newAmb4)
	{
		if (ambTrack1.clip != newAmb1) { ChangeTrack(1, newAmb1); }
		if (ambTrack2.clip != newAmb2) { ChangeTrack(2, newAmb2); }
		if (ambTrack3.clip != newAmb3) { ChangeTrack(3, newAmb3); }
		if (ambTrack4.clip != newAmb4) { ChangeTrack(4, newAmb4); }
	}

	/// <summary>
	/// Only the slot named by index is considered; an index outside 0 to 4 changes nothing.
	/// </summary>
	public void ChangeAudio(AudioClip newTrack, int index)
	{
		if (musicTrack.clip != newTrack && index == 0) ChangeTrack(0, newTrack);
		if (ambTrack1.clip != newTrack && index == 1)  ChangeTrack(1, newTrack); 
		if (ambTrack2.clip != newTrack && index == 2)  ChangeTrack(2, newTrack); 
		if (ambTrack3.clip != newTrack && index == 3)  ChangeTrack(3, newTrack); 
		if (ambTrack4.clip != newTrack && index == 4)  ChangeTrack(4, newTrack); 
	}

	/// <summary>
	/// Takes one of three paths. If smoke music is off and either it is day or the new clip is
	/// universal, the requested clip plays. If smoke music is off and it is night with a
	/// non-universal clip, the slot's night clip plays while the request is saved. If smoke music
	/// is on, the request is saved, darkMusic plays and all ambient slots are emptied.
	/// </summary>
	private void ChangeTrack(int track, AudioClip newTrack)
	{
        if (!Player.IsSmokeMusicOn && !(Sun.IsNightTime && !UniversalTrack(newTrack)))
        {
            switch (track)
            {
                case (0): // If it's not the same audio AND ((it is the player's audio) or (it's not music to handle)), change audio
                    // A slot already holding a universal clip is not switched to its night clip
                    // here, so universal clips survive a direct night request.
                    if (musicTrack.clip != newTrack && (!UniversalTrack(musicTrack) || (newTrack != nightMusic)))
                    {
                        musicTrack.clip = newTrack; // Swap Audio
                        FlickerTrack(track); // Refresh Track
                        // The night clip is not saved, so restoring after night brings back the
                        // daytime clip instead.
                        if(newTrack != nightMusic) savedTracks[0] = newTrack; // Save new audio
                    }
                    break;
                case (1):
                    if (ambTrack1.clip != newTrack && (!UniversalTrack(ambTrack1) || (newTrack != nightAmbient)))
                    {
                        ambTrack1.clip = newTrack;
                        FlickerTrack(track);
                        if(newTrack != nightAmbient) savedTracks[1] = newTrack;
                    }
                    break;
                case (2):
                    if (ambTrack2.clip != newTrack && (!UniversalTrack(ambTrack2) || (newTrack != nightAmbient)))
                    {
                        ambTrack2.clip = newTrack;
                        FlickerTrack(track);
                        if (newTrack != nightAmbient) savedTracks[2] = newTrack;
                    }
                    break;
                case (3):
                    if (ambTrack3.clip != newTrack && (!UniversalTrack(ambTrack3) || (newTrack != nightAmbient)))
                    {
                        ambTrack3.clip = newTrack;
                        FlickerTrack(track);
                        if (newTrack != nightAmbient) savedTracks[3] = newTrack;
                    }
                    break;
                case (4):
                    if (ambTrack4.clip != newTrack && (!UniversalTrack(ambTrack4) || (newTrack != nightAmbient)))
                    {
                        ambTrack4.clip = newTrack;
                        FlickerTrack(track);
                        if (newTrack != nightAmbient) savedTracks[4] = newTrack;
                    }
                    break;
            }
        }
        else
        {
            // Example: at night, ChangeAudio(clip, 1) with a non-universal clip leaves ambTrack1
            // on nightAmbient and sets savedTracks[1] to that clip, ready for NightMusic(false).
            if (!Player.IsSmokeMusicOn && Sun.IsNightTime && !UniversalTrack(newTrack))
            {
                switch (track)
                {
                    case (0):
                        if (musicTrack.clip != nightMusic)
                        {
                            musicTrack.clip = nightMusic;
                            FlickerTrack(track);
                        }
                        if (newTrack != nightMusic) savedTracks[0] = newTrack;
                        break;
                    case (1):
                        if (ambTrack1.clip != nightAmbient)
                        {
                            ambTrack1.clip = nightAmbient;
                            FlickerTrack(track);
                        }
                        if (newTrack != nightAmbient) savedTracks[1] = newTrack;
                        break;
                    case (2):
                        if (ambTrack2.clip != nightAmbient)
                        {
                            ambTrack2.clip = nightAmbient;
                            FlickerTrack(track);
                        }
                        if (newTrack != nightAmbient) savedTracks[2] = newTrack;
                        break;
                    case (3):
                        if (ambTrack3.clip != nightAmbient)
                        {
                            ambTrack3.clip = nightAmbient;
                            FlickerTrack(track);
                        }
                        if (newTrack != nightAmbient) savedTracks[3] = newTrack;
                        break;
                    case (4):
                        if (ambTrack4.clip != nightAmbient)
                        {
                            ambTrack4.clip = nightAmbient;
                            FlickerTrack(track);
                        }
                        if (newTrack != nightAmbient) savedTracks[4] = newTrack;
                        break;
                }
            }
            else
            {
                if (!Player.IsSmokeMusicOn)
                {
                    switch (track)
                    {
                        case (0): // If it's NOT smoking
                            if (musicTrack.clip != newTrack) { if (musicTrack.clip != nightMusic) if (!UniversalTrack(musicTrack) || !UniversalTrack(newTrack)) { musicTrack.clip = nightMusic; FlickerTrack(track); } if (newTrack != nightMusic) savedTracks[0] = newTrack; }
                            break;
                        case (1):
                            if (ambTrack1.clip != nightAmbient) { if (ambTrack1.clip != nightAmbient) if (!UniversalTrack(ambTrack1) || !UniversalTrack(newTrack)) { ambTrack1.clip = nightAmbient; FlickerTrack(track); } if (newTrack != nightAmbient) savedTracks[1] = newTrack; }
                            break;
                        case (2):
                            if (ambTrack2.clip != nightAmbient) { if (ambTrack2.clip != nightAmbient) if (!UniversalTrack(ambTrack2) || !UniversalTrack(newTrack)) { ambTrack2.clip = nightAmbient; FlickerTrack(track); } if (newTrack != nightAmbient) savedTracks[2] = newTrack; }
                            break;
                        case (3):
                            if (ambTrack3.clip != nightAmbient) { if (ambTrack3.clip != nightAmbient) if (!UniversalTrack(ambTrack3) || !UniversalTrack(newTrack)) { ambTrack3.clip = nightAmbient; FlickerTrack(track); } if (newTrack != nightAmbient) savedTracks[3] = newTrack; }
                            break;
                        case (4):
                            if (ambTrack4.clip != nightAmbient) { if (ambTrack4.clip != nightAmbient) if (!UniversalTrack(ambTrack4) || !UniversalTrack(newTrack)) { ambTrack4.clip = nightAmbient; FlickerTrack(track); } if (newTrack != nightAmbient) savedTracks[4] = newTrack; }
                            break;
                    }
                }
                else
                {
                    // Example: with smoke music on, ChangeAudio(clip, 2) stores the clip in
                    // savedTracks[2] while ambTrack2 stays empty. darkMusic is not stored for slot
                    // 0, so restoring later does not bring dark music back.
                    if (track == 0 && newTrack != darkMusic) savedTracks[0] = newTrack;
                    if (track == 1) savedTracks[1] = newTrack;
                    if (track == 2) savedTracks[2] = newTrack;
                    if (track == 3) savedTracks[3] = newTrack;
                    if (track == 4) savedTracks[4] = newTrack;

                    // Each slot is cycled only if its clip actually changed.
                    if (musicTrack.clip != darkMusic) { musicTrack.clip = darkMusic; FlickerTrack(0); }
                    if (ambTrack1.clip != null) { ambTrack1.clip = null; FlickerTrack(1); }
                    if (ambTrack2.clip != null) { ambTrack2.clip = null; FlickerTrack(2); }
                    if (ambTrack3.clip != null) { ambTrack3.clip = null; FlickerTrack(3); }
                    if (ambTrack4.clip != null) { ambTrack4.clip = null; FlickerTrack(4); }
                }
            }
        }
	}

	///<summary>No two FadeTracks functions should run at once! 1 to 0 only.</summary>
	public void FadeTracks(bool fadeIn)      { StartCoroutine(FadeTracksWork(fadeIn)); }
	///<summary>No two FadeTracks functions should run at once! 1 to 0 only.</summary>
	public void FadeTracksNight(bool fadeIn) { StartCoroutine(FadeTracksNightWork(fadeIn)); }

    /// <summary>
    /// Null slots are skipped, so an empty tracks array counts as fully faded in.
    /// </summary>
    public bool allTracksAreFadedIn
    {
        get {
            foreach (VolumeController track in tracks)
            {
                if (track == null) continue;
                if (track.fader < 1.0f) return false;
            }
            return true;
        }
    }
    public bool allTracksAreFadedOut
    {
        get
        {
            foreach (VolumeController track in tracks)
            {
                if (track == null) continue;
                if (track.fader > 0.0f) return false;
            }
            return true;
        }
    }
    /// <summary>
    /// Uses unscaled time, so fades still progress when Time.timeScale is 0. Each frame moves every
    /// fader part of the way to its target and snaps it once it is within 0.05, which is what lets
    /// the loop end. Unlike the properties, the loops do not skip null slots.
    /// </summary>
    IEnumerator FadeTracksWork(bool fadeIn)
	{
        if (fadeIn)
        {
            while(!allTracksAreFadedIn)
            {
                foreach (VolumeController track in tracks)
                {
                    // Universal tracks are not eased in; they jump straight to 1 through the else
                    // branch.
                    if (track.fader < 0.95f && !UniversalTrack(track.audioSource)) track.fader = Mathf.Lerp(track.fader, 1.0f, fadeTracksSpeed * Time.unscaledDeltaTime);
                    else
                    if (track.fader != 1.0f) track.fader = 1.0f;
                }
                
                yield return null;
            }
        }
        else if(!fadeIn)
        {
            while(!allTracksAreFadedOut)
            {
                foreach (VolumeController track in tracks)
                {
                    if (track.fader > 0.05f) track.fader = Mathf.Lerp(track.fader, 0.0f, fadeTracksSpeed * Time.unscaledDeltaTime);
                    else
                    if (track.fader != 0.0f) track.fader = 0.0f;
                }

                yield return null;
            }
        }
	}

    /// <summary>
    /// Only non-universal tracks count here, so a universal track at any fader value does not hold
    /// up the night fades.
    /// </summary>
    public bool allNightTracksAreFadedIn
    {
        get {
            foreach (VolumeController track in tracks)
            {
                if (track == null) continue;
                if(!UniversalTrack(track.audioSource) && track.fader < 1.0f) return false;
            }
            return true;
        }
    }
    public bool allNightTracksAreFadedOut
    {
        get
        {
            foreach (VolumeController track in tracks)
            {
                if (track == null) continue;
                if (!UniversalTrack(track.audioSource) && track.fader > 0.0f) return false;
            }
            return true;
        }
    }
    /// <summary>
    /// Same easing as FadeTracksWork, except universal tracks are pinned at full fader in both
    /// directions and only the others fade.
    /// </summary>
    IEnumerator FadeTracksNightWork(bool fadeIn)
    {
        if (fadeIn)
        {
            while (!allNightTracksAreFadedIn)
            {
                foreach (VolumeController track in tracks)
                {
                    if (UniversalTrack(track.audioSource)) { track.fader = 1.0f; continue; }

                    if(track.fader < 0.95f && !UniversalTrack(track.audioSource)) track.fader = Mathf.Lerp(track.fader, 1.0f, fadeTracksSpeed * Time.unscaledDeltaTime);
                    else
                    if (track.fader != 1.0f) track.fader = 1.0f;
                }

                yield return null;
            }
        }
        else if (!fadeIn)
        {
            while (!allNightTracksAreFadedOut)
            {
                foreach (VolumeController track in tracks)
                {
                    if (UniversalTrack(track.audioSource)) { track.fader = 1.0f; continue; }

                    if (track.fader > 0.05f) track.fader = Mathf.Lerp(track.fader, 0.0f, fadeTracksSpeed * Time.unscaledDeltaTime);
                    else
                    if (track.fader != 0.0f) track.fader = 0.0f;
                }

                yield return null;
            }
        }
    }

    /// <summary>
    /// Sets every fader at once with no easing; it does not stop a running fade coroutine, which
    /// will keep moving the faders.
    /// </summary>
    public void FadeTracks(float fader) { foreach (VolumeController track in tracks) track.fader = fader; }

	/// <summary>
	/// Returns false whenever either clip is null, including when both are.
	/// </summary>
	public bool Equal(AudioClip clipA, AudioClip clipB)
	{
		bool equal = false;
		if (clipA != null && clipB != null) equal = clipA.Equals(clipB);

		return equal;
	}

	/// <summary>
	/// Compares the source's current clip against universalTracks.
	/// </summary>
	public bool UniversalTrack(AudioSource track)
	{
		foreach (AudioClip uTrack in universalTracks) { if (track.clip == uTrack) return true; }
		return false;
	}

	public bool UniversalTrack(AudioClip track)
	{
		foreach (AudioClip uTrack in universalTracks) { if (track == uTrack) return true; }
		return false;
	}

    /// <summary>
    /// Turns the source's enabled state off and straight back on after its clip is swapped.
    /// </summary>
    public void FlickerTrack(int index)
    {
        TracksActive(false, index);
        TracksActive(true, index);
    }

    public void TracksActive(bool active)
    {
        musicTrack.enabled = active;
        ambTrack1.enabled  = active;
        ambTrack2.enabled  = active;
        ambTrack3.enabled  = active;
        ambTrack4.enabled  = active;
    }
    /// <summary>
    /// Leaves sources holding a universal clip untouched, so they keep playing through the night
    /// transition.
    /// </summary>
    public void NightTracksActive(bool active)
    {
        if (!UniversalTrack(musicTrack)) musicTrack.enabled = active;
        if (!UniversalTrack(ambTrack1))  ambTrack1.enabled  = active;
        if (!UniversalTrack(ambTrack2))  ambTrack2.enabled  = active;
        if (!UniversalTrack(ambTrack3))  ambTrack3.enabled  = active;
        if (!UniversalTrack(ambTrack4))  ambTrack4.enabled  = active;
    }
    public void TracksActive(bool active, int index)
    {
        if (index == 0) musicTrack.enabled = active;
        if (index == 1) ambTrack1.enabled  = active;
        if (index == 2) ambTrack2.enabled  = active;
        if (index == 3) ambTrack3.enabled  = active;
        if (index == 4) ambTrack4.enabled  = active;
    }
}
