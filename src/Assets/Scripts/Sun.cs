/*
 * Runs a day and night cycle plus sleeping. A MEC coroutine advances time until the calculated
 * hour passes 11, then restarts from 0. Each frame, TimeSync eases the light and two sky renderers
 * toward the palette for the current hour, and crossing intensity 0.65 toggles bedTime, night or
 * day audio, and CreepyDude state. SyncObjects copies those values to tagged sky sprites and
 * registered lights every 0.05 s. Sleep blacks out the screen, freezes the player and, after 5 s,
 * either wakes up or enters a dream that LeaveDream later exits.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VelsaVel.EasyInventory;
using MEC;
using UnityEngine;
using UnityEngine.InputSystem;
using static AudioHandler;
using static CoroutineUtility;
using static PlayerInventory;
using static SwitchWork;
using static UnityEngine.GameObject;
using Coroutine = UnityEngine.Coroutine;
using Object = System.Object;
using Random = UnityEngine.Random;

public class Sun : MonoBehaviour {

    /// <summary>
    /// The constructor that takes a Sun reads live light and renderer state, so that Sun's Awake
    /// must have run first.
    /// </summary>
    [System.Serializable]
    public class SaveData
    {
        public bool sleeping;
        public float time;

        public bool lightEnabled = true;
        public float lightIntensity = 1f;
        /// <summary>
        /// Defaults provide two white entries, matching the two that Load reads.
        /// </summary>
        public ColourSaveData[] rendererColours = new ColourSaveData[] { new ColourSaveData(Color.white), new ColourSaveData(Color.white) };
        public ColourSaveData lightColour = new ColourSaveData(Color.white);

        public SaveData(Sun data)
        {
            this.lightEnabled = data.thislight.enabled;
            this.sleeping = data.sleeping;
            this.time = data.time;
            this.lightIntensity = data.thislight.intensity;
            this.rendererColours = new ColourSaveData[]
            {
                new ColourSaveData(data.thisRenderer1.color),
                new ColourSaveData(data.thisRenderer2.color)
            };
            this.lightColour = new ColourSaveData(data.thislight.color);
        }

        public void Load(Sun instance)
        {
            instance.thislight.enabled = lightEnabled;
            instance.sleeping = sleeping;
            instance.time = time;
            instance.thislight.intensity = lightIntensity;
            // Load reads indexes 0 and 1, so rendererColours needs at least two entries.
            instance.thisRenderer1.color = rendererColours[0].ToColour();
            instance.thisRenderer2.color = rendererColours[1].ToColour();
            instance.thislight.color = lightColour.ToColour();
        }

        public SaveData(bool lightEnabled, bool sleeping, float time, float lightIntensity, ColourSaveData rendererColor1, ColourSaveData rendererColor2, ColourSaveData lightColor)
        {
            this.lightEnabled = lightEnabled;
            this.sleeping = sleeping;
            this.time = time;
            this.lightIntensity = lightIntensity;
            this.rendererColours = new ColourSaveData[]
            {
                rendererColor1, rendererColor2
            };
            this.lightColour = lightColor;
        }
    }

    #region Main



    /// <summary>
    /// Set in Awake; while it is null, the static accessors below return neutral values.
    /// </summary>
    public static Sun instance;
    #region Player
    private Animator playeranim;
    public GameObject PlayerAudio;
    #endregion values
    public GameObject[] items;

    #region Sleep
    public GameObject dreamLight;
    public AudioSource[] sleepAudio;
    public bool sleeping;
    public bool bedTime;
    public bool atBed;
    public SpriteRenderer partyScene;
    #endregion Sleep

    #endregion Main

    #region Light & Render

    #region Light
    public Light thislight;
    #endregion Light

    #region Sprite Value
    public SpriteRenderer thisRenderer1;
    public SpriteRenderer thisRenderer2;
    #endregion Sprite Value

    #region Colour & Other Value
    public List<SpriteRenderer> nightSprites = new List<SpriteRenderer>();
    public List<SpriteRenderer> daySprites = new List<SpriteRenderer>();
    public List<Light> childrenlights = new List<Light>();

    public Color[] morning = new Color[3];
    public Color[] day = new Color[3];
    public Color[] evening = new Color[3];
    public Color[] night = new Color[3];

    /// <summary>
    /// The light is on only while both entries are true. Index 0 is set through SetActive, for
    /// example by SunHandler triggers, and index 1 is set each frame from BaseScene.IsSunEnabled.
    /// </summary>
    protected bool[] activeMultipliers = new bool[] { true, true };

    #region Misc
    public static bool IsSleeping =>
        instance != null && instance.sleeping;

    public static Color DaySkyColour =>
        instance == null ? Color.white : instance.thisRenderer2.color;
    public static Color NightSkyColour =>
        instance == null ? Color.clear : instance.thisRenderer1.color;

    [SerializeField]
    internal float timeMultiplier = 1f;

    /// <summary>
    /// Counts as active if the light is on, or if the scene reports sunlight even when there is no
    /// Sun.
    /// </summary>
    public static bool IsActive =>
        (instance != null && instance.thislight != null && instance.thislight.enabled) ||
        BaseScene.HasSunlight;

    public static bool IsNightTime =>
        instance != null && instance.bedTime;
    #endregion Misc



    #endregion Colour & Values

    #endregion Light & Render

    #region Sleeping Stuff
    #region Props

    public SceneData dreamSceneData;
    public SceneData lavaDreamSceneData;
    public SceneData sleepSceneData;

    private CoroutineHandle timeUpdateHandle;

    /// <summary>
    /// Hours run from 0 to 11, each 150 units of time. DayCycleTime treats 0 to 7 as day and 7 to
    /// 11 as night.
    /// </summary>
    const float nightStartTimeOfDay = 7f, maxTimeOfDay = 11f;
    float time = default;

    float CalculatedTimeOfDay
    {
        // Time 1050 gives hour 7.0, the start of night.
        get =>time / 150f;
        set => time = value * 150f;
    }

    int CalculatedTimeOfDayLegacy
    {
        get
        {
            // Floors to whole hours, so time 1049 gives 6; TimeSync matches on these integers. The
            // setter stores value times 150, the start of that hour.
            return Mathf.FloorToInt(CalculatedTimeOfDay);
        }
        set
        {
            CalculatedTimeOfDay = value;
        }
    }

    public static float DayCycleTime
    {
        get
        {
            if (instance != null)
            {
                // Maps hours 0 to 7 onto 0 to 0.5, and 7 to 11 onto 0.5 to 1. Hour 3.5 gives 0.25
                // and hour 9 gives 0.75.
                return instance.CalculatedTimeOfDay >= 0f && instance.CalculatedTimeOfDay <= nightStartTimeOfDay
                    ? Mathf.Lerp(0f, 0.5f, instance.CalculatedTimeOfDay / nightStartTimeOfDay)
                    : Mathf.Lerp(0.5f, 1f, (instance.CalculatedTimeOfDay - nightStartTimeOfDay) / (maxTimeOfDay - nightStartTimeOfDay));
            }

            return 0f;
        }
    }

    /// <summary>
    /// Sleep input is accepted only at night, at the bed, and when not already asleep.
    /// </summary>
    bool IsAllowed => bedTime && atBed && !sleeping;
    #endregion Props

    #endregion Sleeping Stuff

    #region Operations

    private void Awake() {
        instance = this;

        // Awake overwrites the serialized references. The light and first renderer come from this
        // object, and the second renderer comes from the first child, which must exist.
        thislight = GetComponent<Light>();

        thisRenderer1 = GetComponent<SpriteRenderer>();

        thisRenderer2 = transform.GetChild(0).GetComponent<SpriteRenderer>();

        {
            // Only tagged objects present at Awake are collected; lights added later can still
            // join through RegisterSunLight.
            GameObject[] gameObjects = FindGameObjectsWithTag("NightSky");

            foreach (GameObject cNightSprite in gameObjects) {
                if (cNightSprite != null && cNightSprite.GetComponent<SpriteRenderer>() != null)
                    nightSprites.Add(cNightSprite.GetComponent<SpriteRenderer>());
            }
        }
        {
            GameObject[] gameObjects = FindGameObjectsWithTag("DaySky");

            foreach (GameObject cNightSprite in gameObjects) {
                if (cNightSprite != null && cNightSprite.GetComponent<SpriteRenderer>() != null)
                    daySprites.Add(cNightSprite.GetComponent<SpriteRenderer>());
            }
        }
        {
            foreach(GameObject obj in FindGameObjectsWithTag("SunLight")) {
                if(obj != null && obj.GetComponent<Light>() != null) {
                    childrenlights.Add(obj.GetComponent<Light>());
                }
            }
        }

        playeranim = GameInfo.player.GetComponent<Animator>();

        InvokeRepeating("SyncObjects", 0.0f, 0.05f);
        Invoke("LateStart", 0.1f);

        RunTimeUpdate();

        {
            // Subscribed here and removed in OnDestroy, so a destroyed Sun stops receiving Sleep
            // input.
            InputManager.Player.Actions.Sleep.performed += this.OnSleepInputDown;
        }
    }

    void LateStart()
    { }

    protected void OnDestroy() {
        {
            InputManager.Player.Actions.Sleep.performed -= this.OnSleepInputDown;
        }
    }

    internal static void RegisterSunLight(Light light)
    {
        // Nulls and duplicates are ignored, and SyncObjects skips the Sun's own light if it is
        // registered.
        if (Sun.instance != null && light != null && !instance.childrenlights.Contains(light))
            instance.childrenlights.Add(light);
    }

    internal static void DeregisterSunLight(Light light)
    {
        if (Sun.instance != null && light != null)
            instance.childrenlights.Remove(light);
    }

    public static void SetActive(bool value)
    {
        // Does nothing without an instance. Only index 0 is set here; index 1 is left to
        // ActiveCheck.
        instance?.SetActiveInternal(value);
    }
    protected void SetActiveInternal(bool value, int index = 0)
    {
        activeMultipliers[index] = value;
    }

    protected void OnSleepInputDown(InputAction.CallbackContext obj)
    {
        if (IsAllowed)
            Sleep();
    }
    #endregion Operations

    #region Sleeping

    public static void ForceSleep()
    {
        if(instance != null)
            instance.Sleep();
    }

    /// <summary>
    /// Records the scene to return to after a dream. After 5 s it takes one outcome: a lava dream
    /// if CreepyDude was seen, a crumpet dream if one is allowed, or otherwise a plain WakeUp. The
    /// crumpet flags are cleared at once, so that dream fires only once per grant.
    /// </summary>
    void Sleep() {
        sleepSceneData = GameInfo.currentSceneData;
        OverlayDisplay.SetBlacknessActive(true, 1f);
        sleeping = true;
        PlayerEnabled(false);
        PlaySleepAudio();

        if (CreepyDude.seen) {
            Invoke("EnterLavaDream", 5f);
        }
        else if (DreamHandler.instance.canHaveCrumpetDream) {
            Invoke("EnterCrumpetDream", 5f);
            DreamHandler.instance.ateCrumpetWeed = false;
            DreamHandler.instance.canHaveCrumpetDream = false;
        }
        else {
            Invoke("WakeUp", 5f);
        }
    }

    void RunTimeUpdate()
    {
        time = default;
        // KillOthers replaces any earlier clock coroutine under the same handle, so calls from
        // WakeUp and from the loop's end do not stack clocks.
        timeUpdateHandle = Timing.RunCoroutineSingleton(TimeUpdate(), this.timeUpdateHandle, Segment.Update, SingletonBehavior.KillOthers);
    }
    IEnumerator<float> TimeUpdate()
    {
        // With a multiplier of 1, the loop runs until time passes 1650 (hour 11), about 27.5
        // minutes, then restarts at 0.
        while (CalculatedTimeOfDay <= maxTimeOfDay)
        {
            time += Time.deltaTime * timeMultiplier;

            yield return Timing.WaitForOneFrame;
        }

        this.RunTimeUpdate();
    }

    void Update() {
        ActiveCheck();
        this.TimeSync();
    }

    protected void ActiveCheck()
    {
        SetActiveInternal(BaseScene.IsSunEnabled, 1);
        this.thislight.enabled = activeMultipliers.AllTrue();
    }

    void TimeSync()
    {
        Color renderer1Colour = this.thisRenderer1.color, renderer2Colour = this.thisRenderer2.color, lightColour = this.thislight.color;
        float intensity = this.thislight.intensity;
        // Each frame moves about 0.035 times deltaTime of the remaining gap, roughly 3.5% per
        // second, so colours drift slowly across an hour.
        float speed = Time.deltaTime * 0.035f;

        // Targets exist only for hours 0, 6, 7 and 11; in other hours values stay where they are.
        // Each palette uses index 0 for renderer1, 2 for renderer2 and 1 for the light.
        if (CalculatedTimeOfDayLegacy == 0) {
            renderer1Colour = ExtraFunctions.LerpColour(renderer1Colour, day[0], speed);
            renderer2Colour = ExtraFunctions.LerpColour(renderer2Colour, day[2], speed);
            lightColour = ExtraFunctions.LerpColour(lightColour, day[1], speed);
            intensity = Mathf.Lerp(intensity, 1f, speed);
        }
        else if (CalculatedTimeOfDayLegacy == 6) {
            renderer1Colour = ExtraFunctions.LerpColour(renderer1Colour, evening[0], speed);
            renderer2Colour = ExtraFunctions.LerpColour(renderer2Colour, evening[2], speed);
            lightColour = ExtraFunctions.LerpColour(lightColour, evening[1], speed);
            intensity = Mathf.Lerp(intensity, 1.2f, speed);
        }
        else if (CalculatedTimeOfDayLegacy == 7) {
            renderer1Colour = ExtraFunctions.LerpColour(renderer1Colour, night[0], speed);
            renderer2Colour = ExtraFunctions.LerpColour(renderer2Colour, night[2], speed);
            lightColour = ExtraFunctions.LerpColour(lightColour, night[1], speed);
            intensity = Mathf.Lerp(intensity, 0.1f, speed);
        }
        else if (CalculatedTimeOfDayLegacy == 11) {
            renderer1Colour = ExtraFunctions.LerpColour(renderer1Colour, morning[0], speed);
            renderer2Colour = ExtraFunctions.LerpColour(renderer2Colour, morning[2], speed);
            lightColour = ExtraFunctions.LerpColour(lightColour, morning[1], speed);
            intensity = Mathf.Lerp(intensity, 1.2f, speed);
        }

        // bedTime flips only when intensity crosses 0.65, so the night or day work runs once per
        // crossing; exactly 0.65 changes nothing.
        if (intensity < 0.65f && !this.bedTime) {
            if (CreepyDude.angry) {
                CreepyDude.active = CRandom.Boolean(1, 2);
            }
            NightWork();
            this.ChangeAudio("Night");
            this.bedTime = true;

        }
        else if (intensity > 0.65f && this.bedTime) {
            CreepyDude.active = false;
            CreepyDude.seen = false;

            WheelOfFortuneMenu.ResetWheel();

            MorningWork();
            this.ChangeAudio("Day");
            this.bedTime = false;
        }

        // Values are written back each frame, so direct assignments in WakeUp or PrepDream become
        // the new starting point for the easing.
        this.thisRenderer1.color = renderer1Colour;
        this.thisRenderer2.color = renderer2Colour;
        this.thislight.color = lightColour;
        this.thislight.intensity = intensity;
    }

    void SyncObjects() {

        // nightSprites follow renderer1 and daySprites follow renderer2; destroyed entries are
        // skipped but stay in the lists.
        foreach (var sprite in this.nightSprites) {
            if (sprite != null) {
                sprite.color = this.thisRenderer1.color;
            }
        }
        foreach (var sprite in this.daySprites) {
            if (sprite != null) {
                sprite.color = this.thisRenderer2.color;
            }
        }
        foreach (var light in this.childrenlights) {
            if (light != this.thislight) {
                light.intensity = this.thislight.intensity;
                light.color = this.thislight.color;
            }
        }
    }

    void NightWork() {

    }

    void MorningWork() { }

    /// <summary>
    /// Shared end of every sleep path, also called by PrepDream and EnterRoom. It clears the night
    /// and sleep flags, restarts the clock at 0, snaps to the morning palette, restores the player,
    /// resets CreepyDude and the wheel, and saves.
    /// </summary>
    void WakeUp() {
        this.bedTime = false;
        this.sleeping = false;
        RunTimeUpdate();
        this.thisRenderer1.color = this.morning[0];
        this.thisRenderer2.color = this.morning[2];
        this.thislight.color = this.morning[1];
        this.thislight.intensity = 1.2f;
        ChangeAudio("Day");

        //Health Reset
        GameInfo.playerScript.energy = 200;
        GameInfo.playerScript.health = 100;
        // Unlike energy and health above, hunger is lowered by 500 from its current value rather
        // than set.
        GameInfo.playerScript.hunger -= 500;

        //Crack Pill Stuffs --Destroy Overlay
        OverlayRainbowPillEffect.Stop(5f);

        //Morning / Wakeup Stuff Here
        MorningWork();

        //Here has had presents left.
        if (SantaHelper.cookiesLeft && SantaHelper.milkLeft) {
            // This holds exactly when Santa.used is false; Santa.active does not change the
            // outcome.
            if (!Santa.used || (!Santa.used && Santa.active)) {
                Santa.JustLeaveGift();
            }
        }

        PlayerEnabled(true);

        WheelOfFortuneMenu.ResetWheel();

        CreepyDude.active = false;
        CreepyDude.seen = false;
        CreepyDude.instance.gameObject.SetActiveSafe(false);

        GameData.instance.Save();

        StaticDisplay.ShowAutoSaveBar(true);

        if (partyScene.bounds.Contains((Vector2)GameInfo.playerPos)) {
            StatsAndAchievements.getInstance.sleptAtParty = true;
        }

        //Get Experience If Has Hat
        if (!GameInfo.dreaming) {
            // Reached only when not dreaming. PrepDream sets dreaming before calling WakeUp, so
            // dream entries skip this and the sickness roll.
            if (IsEquipedHead(ItemNameID.SleeperHat)) {
                ExperienceManager.IncreaseLevel(false);
            }

            //Random chance to remove sickness.
            if (CRandom.Boolean(20, 100)) {
                Player.StopSickness();
            }
        }

        OverlayDisplay.SetBlacknessActive(false, 2f);
    }
    #endregion Sleeping

    #region Dream

    #region Change Scene

    /// <summary>
    /// Order matters here. Dreaming is set before WakeUp so its rolls are skipped, and the huge
    /// stats and day palette come after WakeUp so its resets do not overwrite them.
    /// StopAllCoroutines ends WakeUp's audio coroutine but not the MEC clock.
    /// </summary>
    void PrepDream()
    {
        foreach (GameObject item in this.items) {
            if (item != null) {
                item.SetActiveSafe(false);
            }
        }
        GameInfo.dreaming = true;
        WakeUp();
        GameInfo.playerScript.energy = 2000000;
        GameInfo.playerScript.health = 2000000;
        GameInfo.playerScript.hunger = 2000000;
        StopAllCoroutines();

        this.thisRenderer1.color = this.day[0];
        this.thisRenderer2.color = this.day[2];
        this.thislight.color = this.day[1];
        this.thislight.intensity = 1f;
        // Sets time to 150, the start of hour 1. TimeSync has no target for that hour, so the day
        // values above hold.
        CalculatedTimeOfDayLegacy = 1;
    }

    void EnterCrumpetDream()
    {
        this.PrepDream();

        dreamLight.SetActive(true);
        SwitchWork.SwitchScene(this.dreamSceneData, true, true);

        AudioHandler.instance.FadeTracks(1f);

        Invoke("HeavenDreamAchievement", 0.5f);
    }

    void EnterLavaDream()
    {
        this.PrepDream();

        // A positive balance moves entirely into the dream bag. A zero or negative balance gives
        // the bag 40 and lowers the balance by 40, so -10 becomes -50.
        if (MoneyManager.Balance <= 0) {
            CreepyDude.SetDreamMoneyBag(40m);
            MoneyManager.Balance -= 40m;
        }
        else {
            CreepyDude.SetDreamMoneyBag(MoneyManager.Balance);
            MoneyManager.Clear();
        }

        CreepyDude.angry = false;

        SwitchWork.SwitchScene(this.lavaDreamSceneData, true, true);

        AudioHandler.instance.FadeTracks(1f);

        CreepyDude.seen = true;
        CreepyDude.active = true;
    }

    /// <summary>
    /// Repeats Sleep's blackout and player freeze. After 5 s, EnterRoom restores the hidden items,
    /// returns to the scene recorded in Sleep, and wakes up.
    /// </summary>
    public void LeaveDream() {
        GameInfo.playerScript.fallAmount = 0; // Do this just incase.
        ChangeAudio("Day");
        OverlayDisplay.SetBlacknessActive(true, 1.0f);
        sleeping = true;
        PlayerEnabled(false);
        PlaySleepAudio();
        Invoke("EnterRoom", 5f);
    }

    void EnterRoom()
    {
        foreach (GameObject item in items) {
            if (item != null) {
                item.SetActive(true);
            }
        }

        dreamLight.SetActive(false);
        GameInfo.dreaming = false;

        // Stops this behaviour's Unity coroutines, such as a pending audio fade, before the scene
        // switch; WakeUp then starts a fresh day fade.
        StopAllCoroutines();

        SwitchWork.SwitchScene(this.sleepSceneData, true, true);

        AudioHandler.instance.FadeTracks(1f);

        // Dreaming was cleared above, so this WakeUp does run the hat and sickness rolls.
        WakeUp();

        DreamHandler.DropDreamInventory();

        //Make sure not to de sync if is wrong.
        GameInfo.playerScript.fallAmount = 0;

        GameData.instance.Save();

        OverlayDisplay.SetBlacknessActive(false, 2f);
    }

    #endregion Change Scene

    #region Audios
    /// <summary>
    /// Only "Day"/"day" and "Night"/"night" do anything. Each call starts an independent coroutine,
    /// so quick changes can overlap.
    /// </summary>
    void ChangeAudio(string changeTo) {
        if (changeTo.Equals("Day") || changeTo.Equals("day")) {
            StartCoroutine(AudioToDay());
        }
        else if (changeTo.Equals("Night") || changeTo.Equals("night")) {
            StartCoroutine(AudioToNight());
        }
    }
    /// <summary>
    /// Fades the night tracks out and waits until all of them report faded, which can wait
    /// indefinitely. It then switches the music set and fades back in after 3 real seconds.
    /// </summary>
    IEnumerator AudioToDay()
    {
        AudioHandler.instance.FadeTracksNight(false);
        while(!AudioHandler.instance.allNightTracksAreFadedOut)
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
    void PlaySleepAudio() {
        foreach(AudioSource source in this.sleepAudio) {
            if(source != null) {
                source.Play();
            }
        }
    }

    /// <summary>
    /// Toggles the player's allowed flag, animator and audio object together; playeranim is set in
    /// Awake.
    /// </summary>
    void PlayerEnabled(bool enabled) {
        GameInfo.playerScript.allowed = enabled;
        this.playeranim.enabled = enabled;
        this.PlayerAudio.SetActive(enabled);
    }

    void HeavenDreamAchievement()
    {
        StatsAndAchievements.getInstance.dreamed = true;
    }
    #endregion Audios
    #endregion Dream
}
