using System;
using UnityEngine;

/// <summary>
/// Chartboost "more games" ads. CM is the scene's manager, null when the scene has none;
/// eventLoadMoreGames is raised when more-games content has loaded.
/// </summary>
public class ChartboostManager : MonoBehaviour
{
    public static ChartboostManager CM;

    public Action eventLoadMoreGames;

    void Awake()
    {
        CM = this;
    }
}
