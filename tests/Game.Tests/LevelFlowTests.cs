/*
 * Drives the game's scenes through a player-like harness to check loading, the map, the
 * level-start popup, the ways a level ends and the score-only level. Most tests call Start to boot
 * a returning player with a chosen history, ToLevelStart to close popups until the level-start
 * dialog is on top, and Play to tap play and wait for an idle board; end tests then use LastMove
 * or Win. Move reads the engine's 9x9 board, finds a swap that makes a line with Line, and clicks
 * the two balls by the unique names Ball returns. Dispose kills the scenes after each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameHost;
using UnityEngine;
using UnityStandIn;
using Xunit;
using com.nova.core.gameEngine.gameObjects.properties;
using static TempPrefs;
using Match3 = com.nova.core.gameEngine.Game;

// Loading, map, level start, level end and the score
// level, from the start as a player runs them.
public class LevelFlowTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance of this class for every test and disposes it afterwards, so
    /// Scenes.Kill runs once at the end of each test.
    /// </summary>
    public void Dispose() => Scenes.Kill();

    // ---- loading and map -----------------------------------------------------------------------

    [Fact]
    public void LoadingSceneShowsItsSplashThenHandsOverToMainScene()
    {
        // Prepares fresh prefs, then loads the Loader scene by hand, so the splash can be checked
        // after a single frame, before the hand-over.
        Scenes.Prepare(NewPrefs());
        Player.LoadScene("Loader");
        Player.Frames(1);
        Assert.NotNull(GameObject.Find("vertical"));
        Assert.Null(GameObject.Find("popupBG"));
        Assert.Null(GameObject.Find("Map"));

        // After four seconds the loader must be gone, the map up and level 1 current.
        Player.Seconds(4f);

        Assert.Null(GameObject.Find("Loader"));
        Assert.NotNull(Map.Instance);
        Assert.Equal(1, GameLevel.current.id);
    }

    [Fact]
    public void MapShowsEachChipDoneWithItsStarsTheNextOneAndTheFutureOnes()
    {
        // With best scores 5000, 3000 and 1500, chips 1 to 3 are expected to show three, two and
        // one stars, chip 4 is the next level and chip 5 a future one.
        Start(new long[] { 5000, 3000, 1500 });

        Assert.Equal(new[] { 3, 2, 1, 0, 0 }, Enumerable.Range(1, 5).Select(id => Chip(id).starsList.Count(s => s.gameObject.activeSelf)));
        Assert.True(Chip(4).chipGreen.gameObject.activeSelf);
        // The arrow is expected at the next chip's local position plus (0, 1, -1).
        Assert.Equal(Chip(4).transform.localPosition + new Vector3(0, 1, -1), Map.Instance.arrowAnim.localPosition);
        Assert.Equal(Framework.M_SPRITES, Chip(3).levelChip.material);
        Assert.Equal(Framework.DESATURATION, Chip(5).levelChip.material);
        Assert.False(Chip(5).chipGreen.gameObject.activeSelf);
    }

    [Fact]
    public void NextLevelBehindALockedEpisodeIsGreyWithTheArrowAtItsGateUntilTheEpisodeOpens()
    {
        // Thirty-five cleared levels make 36 the next level; it stays grey until episode 2 is
        // added to unlockedEpisodes below.
        Start(Enumerable.Repeat(1500L, 35).ToArray());
        // the start opens the gate at once (Welcome.Play): the map as it stands before that
        Main.user.unlockedEpisodes.Clear();
        // The chips are refreshed by hand after each change to unlockedEpisodes, before anything
        // is asserted.
        Map.Instance.UpdateLevelChips();

        Assert.True(Map.Instance.arrowAnimEpisodes.gameObject.activeSelf);
        Assert.False(Map.Instance.arrowAnim.gameObject.activeSelf);
        Assert.Equal(Framework.DESATURATION, Chip(36).levelChip.material);

        Main.user.unlockedEpisodes.Add(2);
        Map.Instance.UpdateLevelChips();

        Assert.True(Chip(36).chipGreen.gameObject.activeSelf);
        Assert.Equal(Framework.M_SPRITES, Chip(36).levelChip.material);
    }

    [Fact]
    public void TappingAMapChipOpensNothingWhileTheGameKeepsOnMapOff()
    {
        Start(new long[] { 1500 });
        // The list of open popups is emptied first, so the assertion below sees only what the two
        // taps open.
        CloseDialogs();

        Tap("levelChip2");
        Tap("levelChip1");

        Assert.Empty(DialogManager.showList);
    }

    // ---- level start ---------------------------------------------------------------------------

    [Fact]
    public void LevelStartShowsGoalStarsBestScoreTogglesAPreGameBoosterAndCloses()
    {
        // Unlocking episode 2 lets level 36 be started; the booster count of 2 shows that
        // selecting and deselecting it leaves the stock alone.
        Start(Enumerable.Repeat(5000L, 35).ToArray(), u => u.unlockedEpisodes = new List<int> { 2 });
        var lt = Assets.Source.Game.Boosters.BoosterLplusT.instance;
        lt.count = 2;
        ToLevelStart();
        Assert.Equal("Level 36", LevelStart.Instance.tfLevel.text);
        Assert.Equal("Collect all the ingredients", LevelStart.Instance.icoDiscr.text);
        Assert.False(LevelStart.Instance.bestscoreTarget.enabled);

        // The first tap puts the booster into selectedBoosters and the second takes it out again.
        Tap("Booster");
        Assert.Contains(lt, LevelStart.Instance.selectedBoosters);
        Tap("Booster");
        Assert.Empty(LevelStart.Instance.selectedBoosters);
        Assert.Equal(2, lt.count);

        Tap("LevelStart(Clone)/buttonClose");
        Assert.Empty(DialogManager.showList);
        // InitInfo(35) refills the closed popup from a history of 5000s only, so all three stars
        // and a best score of "5000" are expected.
        LevelStart.Instance.InitInfo(35);
        Assert.All(new[] { LevelStart.Instance.star1, LevelStart.Instance.star2, LevelStart.Instance.star3 }, s => Assert.True(s.activeSelf));
        Assert.Equal("5000", LevelStart.Instance.bestscoreTarget.text);
    }

    [Fact]
    public void WithNoLivesLevelStartOpensTheLivesPopupInstead()
    {
        // The seed sets lives to 0 before the second boot, so the game comes up with no lives.
        Start(new long[] { 1500 }, u => u.lives = 0);

        Assert.Contains(DialogManager.showList, d => d is GetMoreLives);
        Assert.DoesNotContain(DialogManager.showList, d => d is LevelStart);
        Assert.True(Sent("PP_No_Lives"));
        // Entries equal to "Success" are allowed in Player.Errors; any other entry fails the test.
        Assert.Empty(Player.Errors.Where(e => e != "Success"));
    }

    [Fact]
    public void ALockedBoosterShowsTheLevelThatUnlocksIt()
    {
        // Twelve cleared levels make level 13 current, whose booster is still locked; the hint
        // names level 35.
        Start(Enumerable.Repeat(1500L, 12).ToArray());
        ToLevelStart();
        Assert.False(BoosterBlocked.Instance.gameObject.activeSelf);

        Tap("Booster");

        Assert.True(BoosterBlocked.Instance.gameObject.activeSelf);
        Assert.Equal("This booster unlocks at level 35.", BoosterBlocked.Instance.tf_hint.text);
        Assert.Empty(LevelStart.Instance.selectedBoosters);
        Tap("BoosterBlocked/buttonClose");
        Assert.False(BoosterBlocked.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void PlayLoadsTheBoardAndTheGoalBannerClosesOnATap()
    {
        Start(new long[] { 1500 });
        ToLevelStart();

        Tap("buttonPlay");
        // Waits at most 600 frames for the goal banner to start playing and stops as soon as it
        // does.
        for (int i = 0; i < 600 && !LevelStartAnimation.Instance.animationPlaying; i++) Player.Frames(1);

        // 81 balls fill the whole 9x9 board, and level 2 is expected to start with 25 moves.
        Assert.Equal(81, Globals.field.ballsContainer.GetComponentsInChildren<Ball>().Length);
        Assert.Equal("25", MainGameVertical.Instance.tfMovesNum.text);
        Assert.True(Main.user.hasActiveSession);
        Assert.Equal(1, PlayerPrefs.GetInt("StartLevel_2"));
        Tap("LevelStartAnimation(Clone)/buttonClose");
        Assert.DoesNotContain(LevelStartAnimation.Instance, DialogManager.showList);
        Assert.True(Globals.gameStarted);
    }

    [Fact]
    public void OnTheFirstStartTheHudShowsTheMovesOfLevelOneAndTheBannerClosesByItself()
    {
        // A boot on fresh prefs goes straight into level 1, without the map or the level-start
        // popup.
        Scenes.Boot(NewPrefs());
        for (int i = 0; i < 600 && !LevelStartAnimation.Instance.animationPlaying; i++) Player.Frames(1);

        Assert.Equal("25", MainGameVertical.Instance.tfMovesNum.text);
        // 3.1 seconds is expected to be enough for the banner to end by itself and give input
        // back.
        Player.Seconds(3.1f);
        Assert.False(LevelStartAnimation.Instance.animationPlaying);
        Assert.False(Globals.inputBlocked);
    }

    // ---- level end -----------------------------------------------------------------------------

    [Fact]
    public void OutOfMovesContinuesForCoinsAtRisingPricesThenGivingUpEndsTheLevel()
    {
        // 500 coins cover the first continue at 60 and leave enough for the second price of 120 to
        // be shown.
        Start(new long[] { 1500 }, u => u.coins = 500);
        ToLevelStart();
        Play();

        LastMove();
        Assert.IsType<LevelFailedIngame>(DialogManager.showList.Single());
        Assert.Equal("60", Text("OutOfMoves/btnPlay/tf_btnPlayPrice"));
        Tap("OutOfMoves/btnPlay");
        Player.Seconds(0.5f);
        // Both values in one tuple: 500 - 60 = 440 coins left and 5 bought moves.
        Assert.Equal((440, 5), (Main.user.coins, GameLevel.moves));
        Assert.Equal(0, BoosterAddMoves.instance.count);
        Assert.True(Sent("PlayOn"));
        Assert.Empty(DialogManager.showList);
        Assert.False(Globals.inputBlocked);

        // A second run-out offers the continue again at double the first price, 120.
        LastMove();
        Assert.Equal("120", Text("OutOfMoves/btnPlay/tf_btnPlayPrice"));
        Tap("OutOfMoves/btnQuit");
        Player.Seconds(1f);
        Assert.IsType<LevelFailed>(DialogManager.showList.Single());
    }

    [Fact]
    public void NotEnoughCoinsToContinueOpensTheBankOverTheOutOfMovesPopup()
    {
        // 50 coins are fewer than the 60 a continue costs.
        Start(new long[] { 1500 }, u => u.coins = 50);
        ToLevelStart();
        Play();
        LastMove();

        Tap("OutOfMoves/btnPlay");

        Assert.IsType<Bank>(DialogManager.showList.Last());
        // Nothing is spent and no moves are added while the bank is open.
        Assert.Equal((50, 0), (Main.user.coins, GameLevel.moves));
        Tap("Bank(Clone)/buttonClose");
        Assert.DoesNotContain(DialogManager.showList, d => d is Bank);
        Assert.Contains(LevelFailedIngame.Instance, DialogManager.showList);
    }

    [Fact]
    public void TheFreeMovesVideoAddsThreeMovesOnceALevel()
    {
        // Three cleared levels make level 4 the one played here.
        Start(new long[] { 1500, 1500, 1500 });
        ToLevelStart();
        Play();
        LastMove();

        Tap("buttonAds");
        Player.Seconds(1f);

        Assert.Equal(1, AppLovin.RewardedVideosShown);
        Assert.Equal(3, GameLevel.moves);
        Assert.Empty(DialogManager.showList);
        LastMove();
        // After the second run-out the video button is hidden, so the offer holds once a level.
        Assert.False(GameObject.Find("LevelFailedIngame(Clone)").transform.Find("buttonAds").gameObject.activeSelf);
        Assert.DoesNotContain("tf_Ads", Player.Show());
    }

    [Fact]
    public void AWinPlaysTheEndBonusThenLevelCompletedSavesTheBestScoreAndNextOpensTheNextLevel()
    {
        // One prefs string is kept so the second boot at the end can check what the win saved.
        string prefs = NewPrefs();
        Scenes.Boot(prefs);
        Player.Seconds(6f);
        // At most 40 moves, each preferring a line of colour "1"; every pass must either find a
        // move or see the ending already started.
        for (int i = 0; i < 40 && !Globals.gameEndingStarted; i++)
        {
            Settle();
            Assert.True(Globals.gameEndingStarted || Move("1"));
        }
        // Moves are still left when the level ends, so the end bonus has some to turn into score.
        Assert.True(GameLevel.moves > 0);
        long before = Scores.current;
        Until(() => LevelEndAnimation.Instance.animationPlaying);
        Assert.True(Scores.current > before);
        Assert.Equal(0, GameLevel.moves);

        Until(() => DialogManager.showList.Count > 0);
        Assert.IsType<LevelCompleted>(DialogManager.showList.Single());
        // every bonus candy has landed and freed its cell
        Assert.Empty(CandyAnimation.busyCells);
        // The first clear saves exactly one history entry, the final score.
        Assert.Equal(new List<long> { Scores.current }, Main.user.levelsHistory);
        Assert.Equal(Scores.current.ToString(), LevelCompleted.Instance.bestscoreTarget.text);
        Player.Seconds(3f);
        Assert.Equal(GameLevel.GetStarsCount(Scores.current), new[] { LevelCompleted.Instance.star1, LevelCompleted.Instance.star2, LevelCompleted.Instance.star3 }.Count(s => s.activeSelf));
        Assert.False(Main.user.hasActiveSession);

        Tap("buttonNextIdle");
        Player.Seconds(3.1f);
        Assert.IsType<LevelStart>(DialogManager.showList.Single());
        Assert.Equal(2, GameLevel.current.id);
        // Booting again on the same prefs must still show a single entry, so the win was saved
        // once.
        Scenes.Boot(prefs);
        Assert.Single(Main.user.levelsHistory);
    }

    [Fact]
    public void AFirstClearShowsTheBoosterItUnlocksOrTheEpisodeEndAndAReplayOnlyKeepsTheBestScore()
    {
        // The first clear of level 4 is expected to show the unlocked booster over LevelCompleted
        // and to grant the shop item's count.
        Start(new long[] { 1500, 1500, 1500 });
        ToLevelStart();
        Play();
        Win(2000);
        Assert.Equal(new[] { typeof(BoosterUnlocked), typeof(LevelCompleted) }, DialogManager.showList.Select(d => d.GetType()));
        Assert.Equal(ShopGoods.GetItemById(BoosterLolipop.instance.id).count, BoosterLolipop.instance.count);

        // Nine cleared levels make level 10 current, whose first clear shows the episode end.
        Start(Enumerable.Repeat(1500L, 9).ToArray());
        ToLevelStart();
        Play();
        Win(2000);
        Assert.Contains(DialogManager.showList, d => d is EpisodeComplete);

        // Replaying level 4 with 1000 points, below its recorded 1500, keeps 1500 at index 3 and
        // the history at 10 entries.
        LevelStart.Instance.InitInfo(4);
        Play();
        Win(1000);
        Assert.IsType<LevelCompleted>(DialogManager.showList.Single());
        Assert.Equal(1500, Main.user.levelsHistory[3]);
        Assert.Equal(10, Main.user.levelsHistory.Count);
    }

    [Fact]
    public void ALossCostsALifeAndRetryOpensTheSameLevelAgain()
    {
        Start(new long[] { 1500 });
        ToLevelStart();
        Play();
        LastMove();
        Tap("OutOfMoves/btnQuit");
        Player.Seconds(1f);

        Assert.IsType<LevelFailed>(DialogManager.showList.Single());
        // A loss takes one of the five lives.
        Assert.Equal(4, Main.user.lives);
        Assert.False(Main.user.hasActiveSession);
        Tap("buttonRetryIdle");
        Assert.IsType<LevelStart>(DialogManager.showList.Single());
        Assert.Equal(2, GameLevel.current.id);
    }

    [Fact]
    public void BackInALevelAsksAndLeavingCostsALife()
    {
        Start(new long[] { 1500 });
        ToLevelStart();
        Play();

        Player.PressKey(KeyCode.Escape);
        Player.Frames(1);
        Assert.IsType<ExitGamePopup>(DialogManager.showList.Single());
        Tap("btnYes");
        Player.Seconds(1f);

        Assert.IsType<LevelFailed>(DialogManager.showList.Single());
        Assert.Equal(4, Main.user.lives);
        // The refill timer is expected near 1800 seconds, allowing up to 20 to have gone by since
        // the loss.
        Assert.InRange(Main.user.livesTimer.leftTime, 1780f, 1800f);
        Assert.NotNull(GameObject.Find("Map"));
    }

    [Fact]
    public void TheInGameMenusExitAsksFirstContinueKeepsPlayingAndQuitCostsALife()
    {
        Start(new long[] { 1500 });
        ToLevelStart();
        Play();

        Tap("MainGameVertical(Clone)/boosters/menu/buttonOff");
        Tap("Quit/btnContinue");
        Assert.Empty(DialogManager.showList);
        Assert.Equal(5, Main.user.lives);
        Tap("MainGameVertical(Clone)/boosters/menu/buttonOff");
        Tap("Quit/btnQuit");
        Player.Seconds(1f);

        Assert.IsType<LevelFailed>(DialogManager.showList.Single());
        Assert.Equal(4, Main.user.lives);
    }

    [Fact]
    public void AWinAtLevel13AsksForARatingThenShowsLevelCompleted()
    {
        // Twelve cleared levels make the win happen at level 13.
        Start(Enumerable.Repeat(1500L, 12).ToArray());
        ToLevelStart();
        Play();
        Win(2000);
        Assert.IsType<RateUsWindow>(DialogManager.showList.Single());

        Tap("RateUs");

        Assert.IsType<LevelCompleted>(DialogManager.showList.Single());
        // The rating choice is stored in prefs as the enum's integer value.
        Assert.Equal((int)RateUsWindow.Status.Rate, PlayerPrefs.GetInt("RateUsStatus"));
    }

    [Fact]
    public void BackOnTheMapAsksBeforeQuitting()
    {
        Start(new long[] { 1500 });
        CloseDialogs();

        Player.PressKey(KeyCode.Escape);
        Player.Frames(1);
        Assert.Equal("No", ((ExitGamePopup)DialogManager.showList.Single()).btnNoText.text);
        Tap("btnNo");
        Assert.Empty(DialogManager.showList);
        // Answering No must not ask the player to quit.
        Assert.False(Player.QuitRequested);
        Player.PressKey(KeyCode.Escape);
        Player.Frames(1);
        Tap("btnYes");

        Assert.True(Player.QuitRequested);
    }

    [Fact]
    public void TurningTheScreenSwitchesTheLandscapeAndPortraitHuds()
    {
        Start(new long[] { 1500 });
        ToLevelStart();
        Play();

        // A landscape size switches to the MainGame HUD, which must show the same 25 moves.
        Turn(1920, 1080);
        Assert.True(MainGame.Instance.gameObject.activeSelf);
        Assert.False(MainGameVertical.Instance.gameObject.activeSelf);
        Assert.Equal("25", MainGame.Instance.tfMovesNum.text);
        Turn(1080, 1920);
        Assert.False(MainGame.Instance.gameObject.activeSelf);
        Assert.True(MainGameVertical.Instance.gameObject.activeSelf);
    }

    // ---- the score level (LevelsData.InitTask: no targets) --------------------------------------

    [Fact]
    public void AScoreLevelIsWonWhenItsMovesRunOutAboveTheFirstStar()
    {
        // Two cleared levels make level 3 current, a REACH_SCORE level.
        Start(new long[] { 1500, 1500 });
        ToLevelStart();
        Assert.Equal(TaskManager.Type.REACH_SCORE, GameLevel.current.taskType);
        Play();
        // The score is set 100 points above the first star's threshold before the moves run out.
        Scores.current = GameLevel.current.scoresStars[0] + 100;

        LastMove();
        Until(() => DialogManager.showList.Count > 0);

        Assert.IsType<LevelCompleted>(DialogManager.showList.Single());
        // The win adds a third entry to the two in the history.
        Assert.Equal(3, Main.user.levelsHistory.Count);
    }

    [Fact]
    public void AScoreLevelBelowItsGoalWhenTheMovesRunOutOffersToContinue()
    {
        Start(new long[] { 1500, 1500 });
        ToLevelStart();
        Play();

        LastMove();

        Assert.IsType<LevelFailedIngame>(DialogManager.showList.Single());
        // The goal text names the 1500 points still needed.
        Assert.Equal("Score 1500 points", Text("LevelFailedIngame(Clone)/tf_task1"));
    }

    // ---- helpers -------------------------------------------------------------------------------

    // A returning player with this history (best score per level) and what seed sets on the user.
    static void Start(long[] history, Action<AppUser> seed = null)
    {
        // The seed changes the first boot's user; Player.Quit and a second Boot on the same prefs
        // then bring the game up as a returning player with them.
        string prefs = NewPrefs();
        Scenes.Boot(prefs);
        Main.user.levelsHistory = history.ToList();
        // the tutorials (tested in SocialTutorialsAdsTests) are done up to the next level
        Main.user.tutorial = Enumerable.Range(1, history.Length + 1).ToList();
        seed?.Invoke(Main.user);
        Player.Quit();
        Scenes.Boot(prefs);
    }

    static void Tap(string path)
    {
        // The click must hit an object at that path; one frame lets the tap take effect.
        Assert.True(Player.Click(path));
        Player.Frames(1);
    }

    static void CloseDialogs()
    {
        // Closes the top popup by its buttonClose each time, at most ten times, so a popup that
        // keeps reopening cannot loop forever.
        for (int i = 0; i < 10 && DialogManager.showList.Count > 0; i++) Tap(DialogManager.showList.Last().name + "/buttonClose");
    }

    static void ToLevelStart()
    {
        // Stops once LevelStart is on top; the list must not run empty first, as Last throws on an
        // empty list.
        for (int i = 0; i < 10 && !(DialogManager.showList.Last() is LevelStart); i++) Tap(DialogManager.showList.Last().name + "/buttonClose");
    }

    static void Play()
    {
        Tap("buttonPlay");
        // Waits at most 600 frames for a started game in the IDLE state, then input must be free.
        for (int i = 0; i < 600 && !(Globals.gameStarted && Globals.state == GameState.IDLE); i++) Player.Frames(1);
        Assert.False(Globals.inputBlocked);
    }

    static void Until(Func<bool> done)
    {
        // Up to 900 frames; the final assertion turns a timeout into a failure.
        for (int i = 0; i < 900 && !done(); i++) Player.Frames(1);
        Assert.True(done());
    }

    static void Settle()
    {
        // Waits while input is blocked, but stops once the game ending starts, since input may
        // stay blocked from then on.
        for (int i = 0; i < 600 && Globals.inputBlocked && !Globals.gameEndingStarted; i++) Player.Frames(1);
    }

    // The player's last move: one move left, then a swap.
    static void LastMove()
    {
        // The board must be settled before the targets and the move count are changed.
        Settle();
        // the engine's board is random: its goal is put out of the move's reach
        foreach (var target in Match3.Instance.Match3.FieldLevel.Targets.Targets) target.AddTarget(-1000);
        // Sets up the single remaining move before the swap.
        IncludeDll.instance.novaManager.AddMove(1, 0);
        Player.Frames(2);
        // At most five swaps, each waited out until IDLE, until no moves remain; then the end of
        // the game must be set up.
        for (int i = 0; i < 5 && GameLevel.moves > 0; i++)
        {
            Settle();
            Assert.True(Move(null));
            Until(() => Globals.state == GameState.IDLE);
        }
        Until(() => Globals.endGameInitialized);
    }

    // The engine's end of a won level, with this score.
    static void Win(int score)
    {
        // The score is set before OnGameWin is called directly, and three seconds let the end
        // popups open.
        Settle();
        Scores.current = score;
        TaskManager.OnGameWin();
        Player.Seconds(3f);
    }

    static void Turn(int width, int height)
    {
        // One frame after the new size lets the HUDs switch.
        Player.SetScreen(width, height);
        Player.Frames(1);
    }

    /// <summary>
    /// Looks in both the buffered and the sent analytics events.
    /// </summary>
    static bool Sent(string analyticsEvent) => DevToDev.Analytics.Buffered.Concat(DevToDev.Analytics.Sent).Any(e => e.Name == analyticsEvent);

    static LevelChip Chip(int id) => Map.Instance.levelChipsList[id - 1];

    /// <summary>
    /// The path must exist, or Find returns null and GetComponent throws.
    /// </summary>
    static string Text(string path) => GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text;

    // Taps two neighbouring balls that make a line (one of colour want first), until a swap starts.
    static bool Move(string want)
    {
        // The engine's cells give the colours, indexed [x, y]; an empty cell is stored as null.
        var field = Match3.Instance.Match3.FieldLevel.Field;
        var colours = new string[9, 9];
        for (int x = 0; x < 9; x++)
            for (int y = 0; y < 9; y++)
                colours[x, y] = field.GetCell(x, y) == null ? null : GOPProxy.GetColorByObject(field.GetCell(x, y).GetMainElement());
        // Each entry holds whether the swap lines up colour want, then the two ball names to
        // click.
        var swaps = new List<(bool, string, string)>();
        for (int x = 0; x < 9; x++)
            for (int y = 0; y < 9; y++)
                foreach (var (x2, y2) in new[] { (x + 1, y), (x, y + 1) })
                {
                    // Only right and down neighbours are tried, so each pair is seen once.
                    if (x2 > 8 || y2 > 8) continue;
                    string a = colours[x, y], b = colours[x2, y2], n1 = Ball(x, y), n2 = Ball(x2, y2);
                    // Pairs of one colour are skipped, as swapping them changes nothing, and so
                    // are balls without a unique name, as they cannot be clicked.
                    if (a == null || b == null || a == b || n1 == null || n2 == null) continue;
                    // The swap is tried in the grid and undone right after. Example: a row of 1,
                    // 1, 3, 1 at x = 0 to 3; swapping x = 2 and x = 3 puts 1 at x = 2, Line finds
                    // three across, first is true and b is "1".
                    colours[x, y] = b; colours[x2, y2] = a;
                    bool first = Line(colours, x, y), second = Line(colours, x2, y2);
                    colours[x, y] = a; colours[x2, y2] = b;
                    // The flag is set when the ball that completes a line is of colour want.
                    if (first || second) swaps.Add((first && b == want || second && a == want, n1, n2));
                }
        // OrderBy on the negated flag puts preferred swaps first and keeps the scan order among
        // equals; a swap counts once the state leaves IDLE.
        foreach (var (_, n1, n2) in swaps.OrderBy(m => !m.Item1))
        {
            Player.Click(n1);
            Player.Click(n2);
            Player.Frames(2);
            if (Globals.state != GameState.IDLE) return true;
        }
        return false;
    }

    static bool Line(string[,] colours, int x, int y)
    {
        // Counts the run through (x, y) both ways along the row and the column, the cell itself
        // included.
        string c = colours[x, y];
        int across = 1, down = 1;
        for (int i = x - 1; i >= 0 && colours[i, y] == c; i--) across++;
        for (int i = x + 1; i < 9 && colours[i, y] == c; i++) across++;
        for (int j = y - 1; j >= 0 && colours[x, j] == c; j--) down++;
        for (int j = y + 1; j < 9 && colours[x, j] == c; j++) down++;
        // Three or more of one colour in a row or a column make a line.
        return across >= 3 || down >= 3;
    }

    // The name of the ball in that cell, if no other ball has it (names keep the cell a ball was made in).
    static string Ball(int x, int y)
    {
        Ball[] balls = Globals.field.ballsContainer.GetComponentsInChildren<Ball>();
        // Rounds each ball's position to match a cell, so 3.4 counts as 3.
        Ball ball = balls.FirstOrDefault(b => (int)Math.Round(b.position.x) == x && (int)Math.Round(b.position.y) == y);
        // A name held by more than one ball returns null, since clicks find balls by name.
        return ball != null && balls.Count(b => b.name == ball.name) == 1 ? ball.name : null;
    }
}
