using System;
using UnityEngine;

/// <summary>
/// Chartboost "more games" ads. CM is the scene's manager, null when the scene has none. At start
/// it asks Chartboost for the more-games page; eventLoadMoreGames is raised when the page has
/// loaded, and ShowMoreGames (the more-games buttons' click) shows it.
/// </summary>
public class ChartboostManager : MonoBehaviour
{
    public static ChartboostManager CM;

    public Action eventLoadMoreGames;

    void Awake()
    {
        CM = this;
    }

    void Start()
    {
        Chartboost.MoreGamesLoaded += OnMoreGamesLoaded;
        Chartboost.LoadMoreGames();
    }

    void OnMoreGamesLoaded()
    {
        if (eventLoadMoreGames != null) eventLoadMoreGames();
    }

    public void ShowMoreGames()
    {
        Chartboost.ShowMoreGames();
    }
}
