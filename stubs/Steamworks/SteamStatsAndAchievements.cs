// Stand-in for Steamworks.NET's example script SteamStatsAndAchievements: keeps which achievements were unlocked;
// with no Steam client running, nothing is sent to Steam (the game's own achievement logic is in src).
using System;
using System.Collections.Generic;
using UnityEngine;

public class SteamStatsAndAchievements : MonoBehaviour
{
    public class Achievement_t
    {
        public Enum m_eAchievementID;
        public string m_strName;
        public bool m_bAchieved;
        public Achievement_t(Enum achievementID) { m_eAchievementID = achievementID; m_strName = achievementID.ToString(); }
    }

    static SteamStatsAndAchievements live;
    readonly Dictionary<Enum, Achievement_t> achievements = new Dictionary<Enum, Achievement_t>();

    /// <summary>The scene's one instance; made when the game first asks for it.</summary>
    public static SteamStatsAndAchievements instance
    {
        get
        {
            if (live == null)
            {
                live = new GameObject("SteamStatsAndAchievements").AddComponent<SteamStatsAndAchievements>();
                DontDestroyOnLoad(live.gameObject);
            }
            return live;
        }
    }

    void Awake()
    {
        if (live == null) live = this;
    }

    /// <summary>The record of the game's achievement id (the game's Achievement enum).</summary>
    public Achievement_t GetAchievement(Enum achievementID)
    {
        if (!achievements.TryGetValue(achievementID, out var a)) achievements[achievementID] = a = new Achievement_t(achievementID);
        return a;
    }

    /// <summary>Marks it achieved; Steam would store it, but no Steam client runs (SteamManager.Initialized is false).</summary>
    public void UnlockAchievement(Achievement_t achievement)
    {
        achievement.m_bAchieved = true;
    }
}
