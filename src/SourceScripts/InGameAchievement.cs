using System;
using UnityEngine;

// An achievement of the game's own list (StatsAndAchievements), tied to its Steam achievement.
// Saved in "Stats and Achievements.secure"; the icon is a sprite under Resources/Achievements.
[Serializable]
public class InGameAchievement
{
    public InGameAchievementID identification;
    public Achievement steamIdentification;
    public string name;
    public string description;
    public string icon;
    [SerializeField] bool achieved;

    public bool Achieved { get => achieved; set => achieved = value; }

    public InGameAchievement() { }

    public InGameAchievement(InGameAchievementID identification, string name, string description, string icon, Achievement steamIdentification, bool achieved)
    {
        this.identification = identification;
        this.name = name;
        this.description = description;
        this.icon = icon;
        this.steamIdentification = steamIdentification;
        this.achieved = achieved;
    }

    public Sprite GetIcon()
    {
        return string.IsNullOrEmpty(icon) ? null : IconDatabase.GetIcon("Achievements/" + icon);
    }
}
