/*
 * Boots the game on a prefs file of its own and checks three starts: a first start, a return with
 * saved progress, and a return after the program was killed in the middle of a level. Each test
 * changes or builds up state and then either calls Quit, which saves it, or Kill, which ends
 * without the normal exit, before booting again on the same file. Dispose kills the scenes so that
 * no game stays running into the next test.
 */
using System;
using System.Collections.Generic;
using GameHost;
using UnityStandIn;
using Xunit;
using static TempPrefs;

// The start: the game booted as the start boots it, on a PlayerPrefs file of its own.
public class StartTests : IDisposable
{
    public void Dispose() => Scenes.Kill();

    [Fact]
    public void FirstStartPlaysLevelOneAtOnceWithThirtyFreeCoins()
    {
        Scenes.Boot(NewPrefs());
        // Ten seconds is enough for a first start to load level 1 without the LevelStart popup.
        Player.Seconds(10f);

        Assert.Equal(1, GameLevel.current.id);
        Assert.NotEmpty(Globals.field.ballsContainer.GetComponentsInChildren<Ball>());
        Assert.DoesNotContain(DialogManager.showList, d => d is LevelStart);
        Assert.Equal(30, Main.user.coins);
    }

    [Fact]
    public void SavedProgressOpensLevelStartOfTheNextLevelAndKeepsCoinsLivesHistory()
    {
        string prefs = NewPrefs();
        Scenes.Boot(prefs);
        Main.user.levelsHistory = new List<long> { 1500, 2200, 1800 };
        Main.user.coins = 75;
        Main.user.lives = 3;
        // Quit saves the changed history, coins and lives to the prefs file.
        Player.Quit();

        Scenes.Boot(prefs);

        Assert.Contains(DialogManager.showList, d => d is LevelStart);
        // Three levels are played, so the start opens LevelStart for level 4.
        Assert.Equal(4, GameLevel.current.id);
        Assert.Equal(new List<long> { 1500, 2200, 1800 }, Main.user.levelsHistory);
        Assert.Equal(75, Main.user.coins);
        Assert.Equal(3, Main.user.lives);
    }

    [Fact]
    public void LevelLeftByKillingTheProgramCostsOneLife()
    {
        string prefs = NewPrefs();
        Scenes.Boot(prefs);
        Player.Seconds(10f);
        Assert.True(Main.user.hasActiveSession);
        // Kill ends the program while a level is open, leaving the saved session marked active.
        Scenes.Kill();

        Scenes.Boot(prefs);

        Assert.False(Main.user.hasActiveSession);
        // The reboot clears the session flag and takes the life, leaving 4.
        Assert.Equal(4, Main.user.lives);
        Assert.Contains(DialogManager.showList, d => d is LevelStart);
    }
}
