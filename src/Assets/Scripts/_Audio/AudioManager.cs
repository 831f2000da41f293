using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Ties a looping source to the GameObject that keeps it alive; the source follows the user's
/// position.
/// </summary>
[System.Serializable]
internal class AudioSourceUser
{
    public GameObject user;
    public AudioSource audioSource;
    public float volume;
    public Vector2 position
    {
        get
        {
            // In Unity a destroyed GameObject compares equal to null, so a destroyed user yields
            // the origin here.
            if (user != null) return user.transform.position;
            return Vector2.zero;
        }
    }

    public AudioSourceUser(GameObject user, AudioSource audioSource, float volume)
    {
        this.user = user;
        this.audioSource = audioSource;
        this.volume = volume;
    }
}

/// <summary>
/// The static entry points do nothing while no instance exists.
/// </summary>
public class AudioManager : MonoBehaviour
{
    // Singleton
    static AudioManager instance;
    public static AudioManager getInstance => instance;

    [Space(2.0f)]
    [Header("Creature | Generic")]
    public GameObject wingsFlapPool;
    AudioSource[] wingsFlapAudioSources;
    
    [Space(2.0f)]
    [Header("Generic | One Shot")]
    public GameObject oneShotPool;
    AudioSource[] oneShotAudioSources;

    [Space(2.0f)]
    [Header("Generic | One Shot Looping")]
    public GameObject oneShotLoopingPool;
    List<AudioSource> oneShotLoopingAudioSources = new List<AudioSource>();
    List<AudioSourceUser> oneShotLoopingUsers = new List<AudioSourceUser>();
    
    private void InitializeVariables()
    {
        instance = this;
        
        wingsFlapAudioSources       = wingsFlapPool.GetComponentsInChildren <AudioSource>();
        oneShotAudioSources         = oneShotPool.GetComponentsInChildren   <AudioSource>();
        // Kept as a list so the looping pool can grow when every source is busy.
        oneShotLoopingAudioSources  = oneShotLoopingPool.GetComponentsInChildren<AudioSource>().ToList();
    }
    private void Awake()
    {
        InitializeVariables();
    }
    private void Update()
    {
        RefreshOneShotLoopingUsers();
    }
    
    /* Functions */ 
    /// <summary> Plays an audio clip with certain volume which loops until the user no longer exists. Can only be supplied once.</summary>
    private void PlayOneShotLoopingInternal(AudioClip audioClip, GameObject user, float volume)
    {
        // A user holds at most one looping source, so a second call for the same user is ignored.
        if (audioClip != null && user != null && OneShotLoopingUserExists(user) == false)
        {
            foreach (AudioSource loopingSource in oneShotLoopingAudioSources)
            {
                if (loopingSource != null && loopingSource.isPlaying == false)
                {
                    oneShotLoopingUsers.Add(new AudioSourceUser(user, loopingSource, volume));
                    PlayAudioSource(loopingSource, audioClip, volume, user.transform.position);
                    RefreshOneShotLoopingUsers();
                    return;
                }
            }

            // With every source busy, a copy of the first source is added, so the pool must start
            // with at least one. It is parented to the pool afterwards, keeping its world
            // position.
            oneShotLoopingAudioSources.Add(Instantiate(oneShotLoopingAudioSources[0]));
            oneShotLoopingUsers.Add(new AudioSourceUser(user, oneShotLoopingAudioSources.Last(), volume));
            PlayAudioSource(oneShotLoopingAudioSources.Last(), audioClip, volume, user.transform.position);
            oneShotLoopingUsers.Last().audioSource.transform.SetParent(oneShotLoopingPool.transform, true);
        }
    }
    /// <summary> Stops an audio clip with certain volume which is looping. Can only be supplied once.</summary>
    private void StopOneShotLoopingInternal(GameObject user)
    {
        // Returning right after Remove stops the foreach from stepping over a list that has just
        // changed, which would throw.
        foreach(AudioSourceUser user_ in oneShotLoopingUsers)
        {
            if (user_ != null && user_.user == user)
            {
                user_.audioSource.Stop();
                oneShotLoopingUsers.Remove(user_);
                return;
            }
        }
    }
    private bool OneShotLoopingUserExists(GameObject user)
    {
        if (oneShotLoopingUsers != null && oneShotLoopingUsers.Count > 0)
        {
            foreach (AudioSourceUser user_ in oneShotLoopingUsers)
            {
                if (user_ != null && user_.user == user) return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Removes at most one dead user per call, so later dead entries wait for later frames.
    /// Breaking after RemoveAt also keeps the entry that shifts into index i from being skipped.
    /// </summary>
    private void RefreshOneShotLoopingUsers()
    {
        for (int i = 0; i < oneShotLoopingUsers.Count; i++)
        {
            if (oneShotLoopingUsers[i] != null)
            {
                if (oneShotLoopingUsers[i].user == null)
                {
                    oneShotLoopingUsers[i].audioSource.Stop();
                    oneShotLoopingUsers.RemoveAt(i);
                    break;
                } 
                else
                { 
                    oneShotLoopingUsers[i].audioSource.transform.position = oneShotLoopingUsers[i].position;
                }
            }
        }
    }

    /// <summary> Plays an audio clip with a certain volume. </summary>
    private void PlayOneShotInternal(AudioClip audioClip, float volume, Vector2 worldPosition)
    {
        PlayAudioSourceFromPool(oneShotAudioSources, audioClip, volume, worldPosition);
    }

    /* Private Functions: Helpers */
    /// <summary> Search an audio source pool for a non-playing pool. </summary>
    private void PlayAudioSourceFromPool(AudioSource[] pool, AudioClip audioClip, float volume, Vector2 worldPosition)
    {
        // A null or empty pool plays nothing.
        if (pool != null && pool.Length > 0)
        {
            foreach (AudioSource source in pool)
            {
                if (source != null && source.isPlaying == false)
                {
                    PlayAudioSource(source, audioClip, volume, worldPosition);
                    return;
                }
            }

            // If cannot find a non-playing audio clip, force a replacement of the first audio source.
            PlayAudioSource(pool[0], audioClip, volume, worldPosition);
        }
    }
    /// <summary> Setup a non-playing audio source with stored values. </summary>
    private void PlayAudioSource(AudioSource audioSource, AudioClip specificAudioClip, float volume, Vector2 worldPosition)
    {
        if (audioSource != null)
        {
            // Stops first so a busy source taken from the pool restarts cleanly with the new clip.
            audioSource.Stop();
            // Every pooled source must carry a VolumeOverride.
            audioSource.GetComponent<VolumeOverride>().ChangeVolume(volume);
            // A null clip replays whatever clip the source already holds.
            audioSource.clip = (specificAudioClip != null) ? specificAudioClip : audioSource.clip;
            audioSource.transform.position = worldPosition;
            audioSource.Play();
        }
    }

    /* Functions Shortcuts */
    /// <summary> Plays audio at a specified world position and a certain volume. </summary>
    public static void PlayOneShot(AudioClip audioClip, Vector2 worldPosition, float volume)
    {
        if (instance != null) instance.PlayOneShotInternal(audioClip, volume, worldPosition);
    }
    
    /// <summary> Plays a looping audio clip with certain volume which loops until the user no longer exists. Can only be supplied once.</summary>
    public static void PlayOneShotLooping(AudioClip audioClip, GameObject gameObject, float volume = 0.70f)
    {
        if (instance != null) instance.PlayOneShotLoopingInternal(audioClip, gameObject, volume);
    }
    /// <summary> Stops an audio clip with certain volume which is looping. Can only be supplied once.</summary>
    public static void StopOneShotLooping(GameObject gameObject)
    {
        if(instance != null) instance.StopOneShotLoopingInternal(gameObject);
    }
}
