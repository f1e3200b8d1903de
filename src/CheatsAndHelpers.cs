/// <summary>
/// Debug helpers (debug panel, GameMain's context menu): set the player's level progress.
/// </summary>
public class CheatsAndHelpers
{
    /// <summary>Forgets every played level, unlocked episode and seen tutorial.</summary>
    public static void ResetAllProgress()
    {
        Main.user.levelsHistory.Clear();
        Main.user.unlockedEpisodes.Clear();
        Main.user.tutorial.Clear();
        Main.user.UnlockLocationTime = 0;
        UpdateMap();
    }

    /// <summary>
    /// Marks levels 1..levelCount as passed with one star and unlocks the episodes up to the next
    /// level, e.g. 35 passed levels open episode 2, which starts at level 36.
    /// </summary>
    public static void SetLevelProgress(int levelCount)
    {
        for (int id = Main.user.levelsHistory.Count + 1; id <= levelCount && id <= GameConfig.LEVELS_COUNT; id++)
        {
            Main.user.levelsHistory.Add(LevelsData.getLevel(id).scoresStars[0]);
        }

        // Episode e holds the levels after episodeEndLevels[e - 1] up to episodeEndLevels[e].
        for (int episode = 2; episode < Map.Instance.episodeEndLevels.Count; episode++)
        {
            if (Map.Instance.episodeEndLevels[episode - 1] <= Main.user.levelsHistory.Count && !Main.user.unlockedEpisodes.Contains(episode))
            {
                Main.user.unlockedEpisodes.Add(episode);
            }
        }
        UpdateMap();
    }

    private static void UpdateMap()
    {
        LocalStorage.Save();
        Map.Instance.UpdateLevelChips();
        Map.Instance.UpdateEpisodes();
        Map.Instance.SetFocus(Main.user.levelsHistory.Count);
    }
}
