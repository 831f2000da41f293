// Unlocks achievements of the game's own (legacy) list, kept by StatsAndAchievements, which also unlocks the Steam one.
public static class AchievementsManager {
    public static void UnlockLegacyAchievement(InGameAchievementID achievementId) {
        if (StatsAndAchievements.getInstance != null) {
            StatsAndAchievements.UnlockAchievement(achievementId);
        }
    }
}
