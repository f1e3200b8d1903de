// Stand-in for the Chartboost ad SDK (static API): the more-games page loads on request and is reported loaded through MoreGamesLoaded on a later frame; a loaded page is shown on request, and the shows are counted.
using System;
using UnityEngine;

public class Chartboost
{
    static bool moreGamesLoaded;

    // Raised when a requested more-games page has loaded.
    public static event Action MoreGamesLoaded;

    // Pages shown, for tests.
    public static int MoreGamesShown;

    public static void LoadMoreGames()
    {
        new GameObject("ChartboostMoreGames").AddComponent<ChartboostMoreGamesLoad>();
    }

    // The page stays loaded after it is shown.
    public static void ShowMoreGames()
    {
        if (moreGamesLoaded) MoreGamesShown++;
    }

    internal static void Loaded()
    {
        moreGamesLoaded = true;
        MoreGamesLoaded?.Invoke();
    }
}

// The page on its way: it has loaded at its first frame update.
class ChartboostMoreGamesLoad : MonoBehaviour
{
    void Update()
    {
        Chartboost.Loaded();
        Destroy(gameObject);
    }
}
