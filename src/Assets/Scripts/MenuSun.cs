/*
 * Runs a looping day/night cycle behind the menu. TimeTick advances timeOfDay every 30 seconds,
 * and Update eases two sprite colours and a light toward the palette for the current phase.
 * SyncObjects copies those sprite colours to the day and night sprite lists every 0.05 seconds.
 * When light intensity crosses 0.4, a coroutine swaps the audio between day and night music.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuSun : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last MenuSun to wake is the one referenced.
    /// </summary>
    public static MenuSun instance;

    public List<SpriteRenderer> nightSprites = new List<SpriteRenderer>();
    public List<SpriteRenderer> daySprites = new List<SpriteRenderer>();

    /// <summary>
    /// Each palette holds three colours: index 0 for thisRenderer1, index 1 for the light and index
    /// 2 for thisRenderer2.
    /// </summary>
    [Space(10f)]
    public Color[] morning = new Color[3];
    public Color[] day = new Color[3];
    public Color[] evening = new Color[3];
    public Color[] night = new Color[3];

    public Light thislight;

    public SpriteRenderer thisRenderer1;
    public SpriteRenderer thisRenderer2;

    /// <summary>
    /// Only the values 0, 6, 7 and 11 set targets; at any other value the colours hold still. Each
    /// transition therefore eases for just the 30 seconds its value lasts.
    /// </summary>
    public int timeOfDay;

    bool nightTime;

    void Awake()
    {
        instance = this;
        SyncObjects();
        Invoke("TimeTick", 30);
    }

    void Update()
    {
        TimeSync();
    }

    void TimeSync()
    {
        Color color1 = thisRenderer1.color;
        Color color2 = thisRenderer2.color;
        Color lightColor = thislight.color;
        float intensity = thislight.intensity;

        // At 60 fps each frame closes 0.075/60 = 0.00125 of the remaining gap, about 7.5% per
        // second. Over a 30-second phase a colour covers roughly 90% of the way.
        float deltaTime = Time.deltaTime * 0.075f;

        if (timeOfDay == 0)
        {
            color1 = ExtraFunctions.LerpColour(color1, day[0], deltaTime);
            color2 = ExtraFunctions.LerpColour(color2, day[2], deltaTime);
            lightColor = ExtraFunctions.LerpColour(lightColor, day[1], deltaTime);
            intensity = Mathf.Lerp(intensity, 0.8f, deltaTime);
        }
        else if (timeOfDay == 6)
        {
            color1 = ExtraFunctions.LerpColour(color1, evening[0], deltaTime);
            color2 = ExtraFunctions.LerpColour(color2, evening[2], deltaTime);
            lightColor = ExtraFunctions.LerpColour(lightColor, evening[1], deltaTime);
            intensity = Mathf.Lerp(intensity, 0.925f, deltaTime);
        }
        else if (timeOfDay == 7)
        {
            color1 = ExtraFunctions.LerpColour(color1, night[0], deltaTime);
            color2 = ExtraFunctions.LerpColour(color2, night[2], deltaTime);
            lightColor = ExtraFunctions.LerpColour(lightColor, night[1], deltaTime);
            intensity = Mathf.Lerp(intensity, 0.02f, deltaTime);
        }
        else if (timeOfDay == 11)
        {
            color1 = ExtraFunctions.LerpColour(color1, morning[0], deltaTime);
            color2 = ExtraFunctions.LerpColour(color2, morning[2], deltaTime);
            lightColor = ExtraFunctions.LerpColour(lightColor, morning[1], deltaTime);
            intensity = Mathf.Lerp(intensity, 0.925f, deltaTime);
        }

        // The nightTime flag makes each crossing trigger the audio swap once. An intensity of
        // exactly 0.4 changes nothing.
        if (intensity < 0.4f && !nightTime)
        {
            ChangeAudio("Night");
            nightTime = true;
        }
        else if (intensity > 0.4f && nightTime)
        {
            ChangeAudio("Day");
            nightTime = false;
        }

        thisRenderer1.color = color1;
        thisRenderer2.color = color2;
        thislight.color = lightColor;
        thislight.intensity = intensity;
    }

    void TimeTick()
    {
        timeOfDay += 1;

        // Twelve ticks of 30 seconds make a six-minute cycle.
        if (timeOfDay > 11)
        {
            timeOfDay = 0;
        }

        Invoke("TimeTick", 30);
    }

    void SyncObjects()
    {
        foreach (var item in nightSprites)
        {
            if (item != null)
            {
                item.color = thisRenderer1.color;
            }
        }

        foreach (var item in daySprites)
        {
            if (item != null)
            {
                item.color = thisRenderer2.color;
            }
        }

        // Re-schedules itself, so the copy repeats every 0.05 seconds.
        Invoke("SyncObjects", 0.05f);
    }

    /// <summary>
    /// Accepts only "Day"/"day" or "Night"/"night"; any other string is ignored.
    /// </summary>
    void ChangeAudio(string changeTo)
    {
        if (changeTo.Equals("Day") || changeTo.Equals("day"))
        {
            StartCoroutine(AudioToDay());
        }
        else if (changeTo.Equals("Night") || changeTo.Equals("night"))
        {
            StartCoroutine(AudioToNight());
        }
    }

    /// <summary>
    /// Fades the night tracks out and waits until AudioHandler reports all of them faded. It then
    /// switches night music off, waits 3 real seconds and fades the tracks back in. AudioToNight
    /// differs only in turning night music on.
    /// </summary>
    IEnumerator AudioToDay()
    {
        AudioHandler.instance.FadeTracksNight(false);

        while (!AudioHandler.instance.allNightTracksAreFadedOut)
        {
            yield return null;
        }

        AudioHandler.instance.NightMusic(false);

        yield return StartCoroutine(CoroutineUtility.WaitForRealSecondsMovie(3f));

        AudioHandler.instance.FadeTracksNight(true);
    }

    IEnumerator AudioToNight()
    {
        AudioHandler.instance.FadeTracksNight(false);

        while (!AudioHandler.instance.allNightTracksAreFadedOut)
        {
            yield return null;
        }

        AudioHandler.instance.NightMusic(true);

        yield return StartCoroutine(CoroutineUtility.WaitForRealSecondsMovie(3f));

        AudioHandler.instance.FadeTracksNight(true);
    }
}
