/*
 * Holds user settings as statics: volumes per channel, auto-equip, controller cursor values,
 * subtitles, post-processing toggles and intensities, and VSync, which reads and writes
 * QualitySettings directly. After the first scene loads, Load reads a SaveData snapshot from the
 * settings file and applies it, or resets to defaults and writes a new file when nothing loads.
 * OnValuesChanged pushes post-processing values onto the main camera's image effects and volumes
 * onto EasyAudio. Save writes the current statics and syncs volumes again, and SaveData copies the
 * settings in both directions under its own field names.
 */
using UnityEngine;
using VelsaVel.EasyAudio;

using UnityStandardAssets.ImageEffects;
using UnityEngine.Audio;
 
using System;



    public static class Settings 
    {
        #region Volumes

            public static float musicVolume = 1f, 
                                ambientVolume = 1f, 
                                cinematicVolume = 1f,
                                interfaceVolume = 1f, 
                                creatureVolume = 1f,
                                otherVolume = 1;
        #endregion
        
        #region Automation
            
            public static bool autoEquipItems = true;

        #endregion

        #region Controller
            
            public static float controllerCursorSpeed = 10f, controllerCursorSensitivity = 200f;
        #endregion
        
        #region Display

            /// <summary>
            /// Called by TriggerOnResolutionChanged with width and height; while it is null the
            /// trigger skips the call.
            /// </summary>
            public static OnResolutionChanged onResolutionChanged = null;
        
        #endregion
        
        #region Subtitles

            private static bool subtitlesOn = true;
            /// <summary>
            /// SubtitlesManager is notified only on an actual change, so assigning the current
            /// value again, as Apply and Default can, triggers no callback.
            /// </summary>
            public static bool SubtitlesOn
            {
                get => subtitlesOn;
                set
                {
                    if (subtitlesOn != value)
                    {
                        subtitlesOn = value;
                        OnSubtitlesValueChanged();
                    }
                    subtitlesOn = value;
                }
            }

        #endregion

        #region Post Processing

            public static bool bloomOn = true, motionBlurOn = true, depthOfFieldOn = true;
            public static float bloomIntensity = 2, motionBlurIntensity = 0.1f, depthOfFieldIntensity = 0.25f;
        
            private static CameraMotionBlur motionBlur1 = null;
            private static MotionBlur motionBlur2 = null;
            private static VignetteAndChromaticAberration depthOfField = null;
            private static Bloom bloom = null;

        #endregion
        
        #region VSync
            
            /// <summary>
            /// Any nonzero vSyncCount counts as on; nothing is cached, so changes made to
            /// QualitySettings elsewhere show up here.
            /// </summary>
            public static bool vSyncIsOn => vSyncValue != 0;
            
            public static int vSyncValue
            {
                get => QualitySettings.vSyncCount;
                set => QualitySettings.vSyncCount = value;
            }

            /// <summary>
            /// Maps 0 to Disabled, 1 to Every Frame, and any other count, such as 2, to Every Other
            /// Frame.
            /// </summary>
            public static string vSyncValueDisplay
            {
                get
                {
                    if (vSyncIsOn)
                    {
                        if (vSyncValue == 1) return "Every Frame";
                        return "Every Other Frame";
                    }
                    
                    return "Disabled";
                }
            }
        #endregion

        #region Save / Load

                /// <summary>
                /// The root path is concatenated directly, so it has to end with a separator for
                /// the file to land inside that folder.
                /// </summary>
                private static string SaveDataPath => SData.rootDataPath + "settings.data";
                
                /// <summary>
                /// AfterSceneLoad runs Load once the first scene's objects exist, so
                /// OnValuesChanged can find the main camera and its effect components.
                /// </summary>
                [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
                internal static void LateInitialize()
                {
                    Load();
                }

                /// <summary>
                /// Assigns values only; camera effects take them when OnValuesChanged runs and
                /// EasyAudio when SyncEasyAudio runs.
                /// </summary>
                public static void Default()
                {
                    #region Volumes

                            musicVolume             = 0.8f;
                            ambientVolume           = 0.8f;
                            cinematicVolume         = 1.0f;
                            interfaceVolume         = 0.8f;
                            creatureVolume          = 1.0f;
                            otherVolume             = 1.0f;
                            
                    #endregion
                    
                    #region Automation
            
                        autoEquipItems = true;
                        
                    #endregion

                    #region Controller

                            controllerCursorSensitivity = 20;
                            controllerCursorSpeed = 10;

                    #endregion
        
                    #region Subtitles

                        SubtitlesOn = true;

                    #endregion

                    #region Post Processing
                    
                            bloomOn             = true;        
                            bloomIntensity      = 2;      
                        
                            motionBlurOn        = true;
                            motionBlurIntensity = 0.1f;
                        
                            depthOfFieldOn      = true;    
                            depthOfFieldIntensity = 0.25f;
            
                    #endregion
        
                    #region VSync
                        
                            vSyncValue = 1;
                    #endregion
                }

                /// <summary>
                /// Mob reads creatureVolume, GUI reads interfaceVolume and Movie reads
                /// cinematicVolume; a type not listed gets full volume 1.
                /// </summary>
                public static float GetVolume(AudioInformation.AudioType audioType)
                {
                    switch (audioType)
                    {
                        case AudioInformation.AudioType.Music:
                            return musicVolume;
                        case AudioInformation.AudioType.Ambient:
                            return ambientVolume;
                        case AudioInformation.AudioType.Mob:
                            return creatureVolume;
                        case AudioInformation.AudioType.GUI:
                            return interfaceVolume;
                        case AudioInformation.AudioType.Other:
                            return otherVolume;
                        case AudioInformation.AudioType.Movie:
                            return cinematicVolume;
                    }

                    return 1;
                }

                private static void InitializeVariables()
                {
                    // Needs Camera.main to exist. Each effect is fetched only while its cache
                    // compares equal to null, which includes a component destroyed with an earlier
                    // camera, so a new scene's camera is queried again.
                    Camera cam = Camera.main;
                    
                    // Post Processing
                        if (motionBlur1 == null) motionBlur1 = cam.GetComponent<CameraMotionBlur>();
                        if (motionBlur2 == null) motionBlur2 = cam.GetComponent<MotionBlur>();
                        if (depthOfField == null) depthOfField = cam.GetComponent<VignetteAndChromaticAberration>();
                        if (bloom == null) bloom = cam.GetComponent<Bloom>();
                }

                /// <summary>
                /// Missing effect components are skipped one by one; both motion blur components
                /// share the toggle, but only MotionBlur receives the intensity.
                /// </summary>
                internal static void OnValuesChanged()
                {
                    InitializeVariables();
                    
                    if (motionBlur1 != null)
                    {
                        motionBlur1.enabled = motionBlurOn;
                    }
                    
                    if (motionBlur2 != null)
                    {
                        motionBlur2.enabled = motionBlurOn;
                        motionBlur2.blurAmount = motionBlurIntensity;
                    }

                    if (depthOfField != null)
                    {
                        depthOfField.enabled = depthOfFieldOn;
                        depthOfField.blurSpread = depthOfFieldIntensity;
                    }
                    
                    if (bloom != null)
                    {
                        bloom.enabled = bloomOn;
                        bloom.bloomIntensity = bloomIntensity;
                    }

                    SyncEasyAudio();
                }

                private static void OnSubtitlesValueChanged()
                {
                    SubtitlesManager.OnSubtitlesAllowedChanged(SubtitlesOn);
                }

                /// <summary>
                /// The resolution is cast to int, truncating any fraction, before subscribers
                /// receive it.
                /// </summary>
                internal static void TriggerOnResolutionChanged()
                {
                    if(onResolutionChanged!=null)
                        onResolutionChanged((int) CScreen.currentResolution.x, (int) CScreen.currentResolution.y);
                }

                /// <summary>
                /// Maps setting names onto EasyAudio's channel names: creature to Creature,
                /// interface to UserInterface, other to Default and cinematic to
                /// CinematicAndVoiceOver.
                /// </summary>
                private static void SyncEasyAudio()
                {
                    EasyAudioCore.SetVolumeSetting(VelsaVel.EasyAudio.AudioType.Music, musicVolume);
                    
                    EasyAudioCore.SetVolumeSetting(VelsaVel.EasyAudio.AudioType.Ambient, ambientVolume);
                    
                    EasyAudioCore.SetVolumeSetting(VelsaVel.EasyAudio.AudioType.Creature, creatureVolume);
                    EasyAudioCore.SetVolumeSetting(VelsaVel.EasyAudio.AudioType.UserInterface, interfaceVolume);
                    EasyAudioCore.SetVolumeSetting(VelsaVel.EasyAudio.AudioType.Default, otherVolume);
                    
                    EasyAudioCore.SetVolumeSetting(VelsaVel.EasyAudio.AudioType.CinematicAndVoiceOver, cinematicVolume);
                }
                
                public static void Save()
                {
                    // SaveData's constructor snapshots the current statics, so whatever is set at
                    // call time is what gets written.
                    QuickSave.Save(new SaveData(), SaveDataPath);
                    SyncEasyAudio();
                }

                /// <summary>
                /// A null result from QuickSave counts as no saved settings, and defaults are then
                /// written so later loads find a file. SyncEasyAudio runs on both branches; on the
                /// loaded branch it already ran inside OnValuesChanged.
                /// </summary>
                private static void Load()
                {
                    SaveData data = QuickSave.Load<SaveData>(SaveDataPath);
                    if(data != null)
                    {
                        data.Apply();
                        OnValuesChanged();
                    }
                    else
                    {
                        Default();
                        Save();
                    }
                        
                    SyncEasyAudio();
                }
                
                /// <summary>
                /// Field names differ from the settings they mirror: movieVolumeNew holds
                /// cinematicVolume, mobVolumeNew holds creatureVolume and mouseSpeedNew holds
                /// controllerCursorSpeed.
                /// </summary>
                [System.Serializable]
                internal class SaveData
                {
                    public  float musicVolumeNew = 1f, 
                                    ambientVolumeNew = 1f, 
                                    movieVolumeNew = 1f, 
                                    guiVolumeNew = 1f, 
                                    mobVolumeNew = 1f, 
                                    otherVolumeNew = 1f;

                    public  bool autoEquipItemsNew = true;

                    public float mouseSpeedNew = 200, mouseSensitivityNew = 10f;

                    public  bool subtitlesOn = true;

                    public bool bloomEnabledNew = true, motionBlurEnabledNew = true, depthOfFieldEnabledNew = true;
                    public float bloomIntensityNew = 2f, motionBlurIntensityNew = 0.1f, depthOfFieldIntensityNew = 0.25f;

                    public bool vsyncEnabledNew = true;
                    public int vsyncSettingNew = 1;

                    public SaveData()
                    {
                        musicVolumeNew = Settings.musicVolume;
                        ambientVolumeNew = Settings.ambientVolume;
                        movieVolumeNew = Settings.cinematicVolume;
                        guiVolumeNew = Settings.interfaceVolume;
                        mobVolumeNew = Settings.creatureVolume;
                        otherVolumeNew = Settings.otherVolume;

                        autoEquipItemsNew = Settings.autoEquipItems;

                        mouseSpeedNew = Settings.controllerCursorSpeed;
                        mouseSensitivityNew = Settings.controllerCursorSensitivity;
                        
                        subtitlesOn = Settings.SubtitlesOn;
                        
                        bloomEnabledNew         = Settings.bloomOn;
                        bloomIntensityNew       = Settings.bloomIntensity;
                            
                        motionBlurEnabledNew    = Settings.motionBlurOn;
                        motionBlurIntensityNew  = Settings.motionBlurIntensity;
                        
                        depthOfFieldEnabledNew      = Settings.depthOfFieldOn;
                        depthOfFieldIntensityNew    = Settings.depthOfFieldIntensity;

                        vsyncEnabledNew = Settings.vSyncIsOn;
                        vsyncSettingNew = Settings.vSyncValue;
                    }
                    
                    /// <summary>
                    /// Only the SubtitlesOn setter reacts to these assignments; Load follows Apply
                    /// with OnValuesChanged to push the other values out.
                    /// </summary>
                    public void Apply()
                    {
                        Settings.musicVolume = musicVolumeNew;
                        Settings.ambientVolume = ambientVolumeNew;
                        Settings.cinematicVolume = movieVolumeNew;
                        Settings.interfaceVolume = guiVolumeNew;
                        Settings.creatureVolume = mobVolumeNew;
                        Settings.otherVolume = otherVolumeNew;

                        Settings.autoEquipItems = autoEquipItemsNew;

                        Settings.controllerCursorSpeed = mouseSpeedNew;
                        Settings.controllerCursorSensitivity = mouseSensitivityNew;

                        Settings.SubtitlesOn = subtitlesOn;
                        
                        Settings.bloomOn = bloomEnabledNew;
                        Settings.bloomIntensity = bloomIntensityNew;
                        
                        Settings.motionBlurOn = motionBlurEnabledNew;
                        Settings.motionBlurIntensity = motionBlurIntensityNew;
                        
                        Settings.depthOfFieldOn = depthOfFieldEnabledNew;
                        Settings.depthOfFieldIntensity = depthOfFieldIntensityNew;
                        
                        // With vsyncEnabledNew false the count becomes 0 whatever vsyncSettingNew
                        // holds; with it true and a setting of 2 the count becomes 2.
                        Settings.vSyncValue = vsyncEnabledNew ? vsyncSettingNew : 0;
                    }
                }

        #endregion
    }
