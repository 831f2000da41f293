/*
 * Global splash sound player. Awake publishes the instance, and half a second later GetData fills
 * audioSources from all children, inactive ones included. PlaySplash allows at most one sound per
 * half second of unscaled time and plays it on the first idle source, moved to the splash point.
 */
using System.Collections.Generic;
using UnityEngine;

public class SplashPool : MonoBehaviour
{
    public static SplashPool instance;

    public List<AudioSource> audioSources = new List<AudioSource>();
    public List<AudioClip> waterClips = new List<AudioClip>();
    public List<AudioClip> lavaClips = new List<AudioClip>();

    public float timer;

    void Awake()
    {
        Invoke("GetData", 0.5f);
        instance = this;
    }
    private void Update()
    {
        // Equal to adding unscaledDeltaTime, so timer counts real seconds regardless of time
        // scale.
        timer += 1f / (1f / Time.unscaledDeltaTime);
    }

    void GetData()
    {
        GetComponentsInChildren(true, audioSources);
    }

    public static void PlaySplash(Vector2 location, SplashType splashType = SplashType.Water)
    {
        // Before GetData runs, the list holds only what was assigned, so early calls may play
        // nothing; timer resets only when a source is actually used.
        if (instance.timer >= 0.5f)
        {
            foreach (var item in instance.audioSources)
            {
                if (item != null && !item.isPlaying)
                {
                    item.transform.position = location;

                    instance.timer = 0;

                    switch (splashType)
                    {
                        case SplashType.Water:
                            item.clip = ExtraFunctions.GetRandomItem(instance.waterClips);
                            break;

                        case SplashType.Lava:
                            item.clip = ExtraFunctions.GetRandomItem(instance.lavaClips);
                            break;
                    }

                    item.Play();
                    break;
                }
            }
        }
    }
}
