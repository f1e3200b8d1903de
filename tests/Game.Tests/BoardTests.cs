using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.libs.com.nova.core;
using GameHost;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using static TempPrefs;
using Match3 = com.nova.core.gameEngine.Game;
using SwapWork = ValviVik.com.nova.core.gameEngine.match.swap.SwapWork;
using LevelScenarioWork = com.nova.core.gameEngine.pour.control.scenario.LevelScenarioWork;

// Playing the board: the game started as the start starts it, its pieces tapped and
// dragged; each move plays all the engine's events to their end and leaves the board the engine has.
public class BoardTests : IDisposable
{
    // the engine would keep a test's own board for the tests after: a new process for them
    public void Dispose() => Scenes.Prepare(NewPrefs());

    // A five-wide board: tapping (2,3) and (2,4) puts a 1 between the two at (0,3) and (1,3); the
    // row of static holes on top keeps the pour out, so nothing on it is random.
    static readonly string[] Board = { "H H H H H", "2 3 4 5 2", "4 5 2 3 4", "1 1 3 4 5", "3 2 1 5 2" };

    static string Level(string id, string keys, string[] rows) => "{\"id\":\"" + id + "\",\"M\":\""
        + string.Join("|", rows.Select(r => string.Join(";", r.Split(' ').Select(c => char.IsDigit(c[0]) ? "b" + c : c))))
        + "\",\"buildStrategy\":true,\"m\":\"20\",\"cif\":[\"2\",\"3\",\"4\",\"5\"],\"s\":[50,100,150]" + keys + "}";

    // A returning player's start (a save with the levels before it done, written as the game
    // keeps it) and the level's Play on its level-start popup. The test's board, if any, is given
    // to the engine as that level before the game loads the shipped levels: the first one wins.
    static void Start(string prefs, int level, string keys = null, params string[] rows)
    {
        if (!File.Exists(prefs))
            File.WriteAllText(prefs, "{\"FirstInstallGame\":0,\"save\":\"{\\\"lives\\\":5,\\\"boostersData\\\":[],\\\"levelsHistory\\\":["
                + string.Join(",", Enumerable.Repeat("1000", level - 1)) + "]}\"}");
        Scenes.Prepare(prefs);
        if (rows.Length > 0) CoreEngineAddLoadData.AddLevel(new[] { Level(level.ToString(), keys, rows) });
        Player.LoadScene("Loader");
        Assert.True(Until(() => DialogManager.showList.Any(d => d is LevelStart)));
        LevelStart.Instance.InitInfo(level);
        Assert.True(Player.Click(LevelStart.Instance.buttonPlay.gameObject));
        Assert.True(Until(Settled, 60f));
    }

    static bool Until(Func<bool> done, float seconds = 30f)
    {
        for (float end = Player.Time + seconds; Player.Time < end; Player.Frames(1))
            if (done()) return true;
        return false;
    }

    // the board takes input again: every event is played
    static bool Settled() => Globals.gameStarted && !Globals.inputBlocked && IncludeDll.instance.novaManager.waitEvent;

    // settles, and seen held in some frame on the way
    static bool Settle(Func<bool> seen)
    {
        bool wasSeen = false;
        return Until(() => (wasSeen |= seen()) && Settled());
    }

    static GameObject Piece(int x, int y) => GameCell.GetCell(x, y).GetMain().gameObject;

    static void Tap(int x1, int y1, int x2, int y2)
    {
        Assert.True(Player.Click(Piece(x1, y1)));
        Assert.True(Player.Click(Piece(x2, y2)));
    }

    static void AssertBoardIsTheEngines()
    {
        var field = Match3.Instance.Match3.FieldLevel.Field;
        for (int x = 0; x < field.Width; x++)
            for (int y = 0; y < field.Height; y++)
            {
                string id = field.GetCell(x, y).GetMainElement().BaseProperties.Id;
                GameCell cell = GameCell.GetCell(x, y);
                if (!"HIS".Contains(id)) Assert.Equal(id == "e" ? null : id, cell.ball != null ? cell.ball.novaId : cell.blocker?.novaId);
            }
    }

    static bool Shown<T>() where T : Component => Globals.field.animationsContainer.GetComponentsInChildren<T>(false).Length > 0;

    [Fact]
    public void TappingTwoNeighboursSwapsThemAndPlaysTheMatch()
    {
        Start(NewPrefs(), 2, "", Board);
        Ball three = GameCell.GetBall(2, 3), one = GameCell.GetBall(2, 4);

        Tap(2, 3, 2, 4);

        Assert.True(Settle(Shown<ScoreAnimation>));
        Assert.Same(three, GameCell.GetBall(2, 4));
        Assert.True(one.destroyed);
        AssertBoardIsTheEngines();
        Assert.Equal("19", MainGameVertical.Instance.tfMovesNum.text);
        Assert.Equal(60, Scores.current);
        Assert.Equal(1, GameLevel.stars);
        Assert.DoesNotContain(Player.Errors, e => e.Contains("Exception"));
    }

    [Fact]
    public void DraggingAPieceOntoItsNeighbourSwapsThem()
    {
        Start(NewPrefs(), 2, "", Board);
        Ball one = GameCell.GetBall(2, 4);

        Player.Drag(one.gameObject, Piece(2, 3));

        Assert.True(Until(Settled));
        Assert.True(one.destroyed);
        Assert.Equal(19, GameLevel.moves);
        AssertBoardIsTheEngines();
    }

    [Fact]
    public void RefusedSwapsBounceBackAndPiecesApartSwapNothing()
    {
        Start(NewPrefs(), 2, "", "H H H H H", "2 3 4 m5 Pd1", "4 5 2 3 4", "1 1 3 4 5", "3 2 1 5 2");
        Ball two = GameCell.GetBall(0, 1), three = GameCell.GetBall(1, 1), rainbow = GameCell.GetBall(3, 1);

        // a rainbow does not take a puzzle drop
        Tap(3, 1, 4, 1);
        Assert.True(Settle(() => Globals.state == GameState.FAKE_SWAP));
        // (0,1) goes with the last piece tapped, (4,1), which is not its neighbour; then with (1,1): no line
        Tap(0, 1, 1, 1);
        Assert.True(Settle(() => Globals.state == GameState.FAKE_SWAP));

        Assert.Equal(new[] { two, three, rainbow }, new[] { GameCell.GetBall(0, 1), GameCell.GetBall(1, 1), GameCell.GetBall(3, 1) });
        Assert.Equal(new Vector2(GameCell.GetCell(0, 1).x, GameCell.GetCell(0, 1).y), new Vector2(two.x, two.y));
        Assert.Equal(20, GameLevel.moves);
        Assert.Equal(0, Scores.current);
        Assert.DoesNotContain(Player.Errors, e => e.Contains("Exception"));
    }

    [Theory]
    [InlineData("1 1 2 1 4 5", typeof(BallStripped))] // line of four
    [InlineData("1 1 2 1 1 5", typeof(BallBomb))] // line of five: rainbow
    [InlineData("1 1 2 3 4 5", typeof(BallWrapped), "4 5 1 3 4 5", "2 3 1 5 2 3")] // L
    [InlineData("4 1 2 1 4 5", typeof(BallTCombo), "4 5 1 3 4 5", "2 3 1 5 2 3")] // T
    public void LinesOfFourAndFiveAndLAndTMakeTheirSpecialPieces(string row3, Type special, string row1 = "4 5 2 3 4 5", string row2 = "2 3 4 5 2 3")
    {
        Start(NewPrefs(), 2, "", "H H H H H H", "2 3 4 5 2 3", row1, row2, row3, "2 3 1 5 2 3", "4 5 2 3 4 5");

        Tap(2, 4, 2, 5);

        Assert.True(Until(Settled));
        Assert.IsType(special, GameCell.GetBall(2, 4));
        AssertBoardIsTheEngines();
    }

    [Theory]
    [InlineData("3", "h1")] // striped in a line
    [InlineData("3", "w1")] // wrapped in a line: it blasts, stays, and blasts again
    [InlineData("3", "mt1")]
    [InlineData("v1", "h1")] // special with special
    [InlineData("v1", "w1")]
    [InlineData("w1", "w1")]
    [InlineData("mt1", "v1")]
    [InlineData("m5", "3")] // rainbow with a ball: every ball of its colour
    [InlineData("m5", "v1")] // rainbow with striped: the colour turns striped (conversion), then blasts
    [InlineData("m5", "m5")]
    public void SpecialPiecesExplodeAsTheEngineSays(string at23, string at24)
    {
        Start(NewPrefs(), 2, "", "H H H H H", "2 3 4 5 2", "4 5 2 3 4", "1 1 " + at23 + " 4 5", "3 2 " + at24 + " 4 2");

        Tap(2, 3, 2, 4);

        Assert.True(Until(Settled));
        Assert.Equal(19, GameLevel.moves);
        AssertBoardIsTheEngines();
        Assert.DoesNotContain(Player.Errors, e => e.Contains("Exception"));
    }

    [Fact]
    public void ClearingTenPiecesInOneMoveShowsAComboText()
    {
        Start(NewPrefs(), 2, "", "H H H H H", "2 3 4 5 2", "4 5 2 3 4", "1 1 m5 4 5", "3 2 m5 4 2");

        Tap(2, 3, 2, 4);

        Assert.True(Settle(Shown<ComboText>));
    }

    [Fact]
    public void AfterSevenIdleSecondsThePiecesOfThePossibleMovePulse()
    {
        Start(NewPrefs(), 2, "", Board);
        var timer = (System.Timers.Timer)typeof(SwapWork).GetField("_timer", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(SwapWork.Instance);
        // the engine's idle clock runs in real time: it is wound on to its end
        timer.Interval = 1;

        var pulsed = new HashSet<(int, int)>();
        for (int i = 0; i < 200 && pulsed.Count == 0; i++)
        {
            System.Threading.Thread.Sleep(5);
            Player.Frames(1);
            for (int x = 0; x < 5; x++)
                for (int y = 1; y < 5; y++)
                    if (GameCell.GetBall(x, y).animator.GetCurrentAnimatorStateInfo(0).IsName("hightlight")) pulsed.Add((x, y));
        }

        Assert.Equal(new[] { (0, 3), (1, 3), (2, 4) }, pulsed.OrderBy(p => p));
    }

    // one object of each kind the levels count, next to or in the line the swap makes
    [Theory]
    [InlineData("b1", 3, ",\"levelTargets\":{\"b1\":3}", "4 5 2 3 4", "1 1 3 4 5", "3 2 1 4 2")] // colour
    [InlineData("g", 1, ",\"levelTargets\":{\"g\":1}", "4 5 2 3 4", "b1,ss1 1 3 4 5", "3 2 1 4 2")] // substrate
    [InlineData("tc", 1, ",\"levelTargets\":{\"tc\":1}", "k 5 2 3 4", "1 1 3 4 5", "3 2 1 4 2")] // static blocker
    [InlineData("tl", 1, ",\"levelTargets\":{\"tl\":1}", "ml1 5 2 3 4", "1 1 3 4 5", "3 2 1 4 2")] // moving blocker
    [InlineData("tsr", 1, ",\"levelTargets\":{\"tsr\":1}", "4 5 2 3 4", "b1,sp1,sr1 b1,sp1,sr1 3 4 5", "3 2 1 4 2")] // static root
    [InlineData("tsrm", 1, ",\"levelTargets\":{\"tsrm\":1}", "4 5 2 3 4", "b1,sp1,srm1 b1,sp1,srm1 3 4 5", "3 2 1 4 2")] // moving root
    [InlineData("tmb", 1, ",\"levelTargets\":{\"tmb\":1}", "4 5 2 3 4", "mb1 1 3 4 5", "3 2 1 4 2")] // marker ball
    [InlineData("tcb", 1, ",\"levelTargets\":{\"tcb\":1}", "4 5 2 3 4", "cv1 1 3 4 5", "3 2 1 4 2")] // cannon booster
    [InlineData("tpd1", 1, ",\"lE\":{\"tpd\":[1]},\"c\":\"00000\"", "4 5 2 3 4", "Pd1 5 1 4 5", "b1,r 1 3 4 2")] // puzzle drop reaching the bottom
    public void EachTargetCountsDownOnTheHudAndTheLevelIsWon(string target, int count, string keys, string row2, string row3, string row4)
    {
        Start(NewPrefs(), 2, keys, "H H H H H", "2 3 4 5 2", row2, row3, row4);
        // a puzzle drop has a nest on the HUD, its bird shown once the drop is in; the others a counter
        TargetItemUIView item = MainGameVertical.Instance.targetView.GetItem(target);
        Func<string> shown = item is IngradientPuzzleDropItem
            ? () => item.transform.Find("perrot").GetComponent<Image>().enabled ? "0" : "1"
            : (Func<string>)(() => item.transform.Find("tfTargetNum").GetComponent<Text>().text);
        Assert.Equal(count.ToString(), shown());

        Tap(2, 3, 2, 4);

        Assert.True(Until(() => shown() == "0"));
        Assert.True(TaskManager.currentTask.isDone);
        Assert.True(Until(() => DialogManager.showList.Any(d => d is LevelCompleted)));
        Assert.True(TaskManager.win);
        Assert.DoesNotContain(Player.Errors, e => e.Contains("Exception"));
    }

    [Fact]
    public void WhenNoMoveIsLeftTheBoardIsReshuffled()
    {
        Start(NewPrefs(), 2, "", "H H H H H", "3 4 5 5 4", "2 5 3 2 2", "1 1 3 3 5", "3 4 1 4 2");
        Ball corner = GameCell.GetBall(4, 4);

        // the match leaves no move: the engine reshuffles, the client lays out its new board
        Tap(2, 3, 2, 4);

        Assert.True(Until(Settled));
        Assert.True(corner.destroyed);
        AssertBoardIsTheEngines();
        Assert.NotEqual("3 4 5 2 2|2 5 3 3 5|3 4 3 4 2", string.Join("|", Enumerable.Range(2, 3).Select(y => string.Join(" ", Enumerable.Range(0, 5).Select(x => GameCell.GetBall(x, y).novaId.Substring(1))))));
    }

    [Fact]
    public void WhenNoMoveIsLeftAndOnlyUnshufflablePiecesShareAColourTheBoardStays()
    {
        Start(NewPrefs(), 2, "", "H H H H H", "v2 H h2 H v2", "H H 1 H H", "1 1 4 H H");

        // the match leaves three striped 2s, which a reshuffle never moves, and one ball
        Tap(2, 2, 2, 3);

        Assert.True(Until(Settled));
        AssertBoardIsTheEngines();
    }

    [Fact]
    public void AMovingRootStepsAlongItsSubstrateAfterAMove()
    {
        Start(NewPrefs(), 2, ",\"levelTargets\":{\"tsrm\":1}", "I,sp1 I,sp1,srm1 I,sp1,srm1 I,sp1 I,sp1 I", "4 5 2 3 4 5", "2 3 4 5 2 3", "1 1 2 3 4 5", "2 3 1 5 2 3", "4 5 2 3 4 5");
        Assert.NotNull(GameCell.GetRootElement(2, 0));

        Tap(2, 3, 2, 4);

        Assert.True(Until(Settled));
        Assert.Equal(new[] { 0, 1 }, Enumerable.Range(0, 6).Where(x => GameCell.GetRootElement(x, 0) != null));
    }

    // the shipped levels that bring holes and spawn cells (7), cannon boosters (11) and respawning
    // blockers (14): a few moves, each played to its end, leave the engine's board
    [Theory]
    [InlineData(7)]
    [InlineData(11)]
    [InlineData(14)]
    public void BoardsWithHolesSpawnCellsCannonsAndRespawningBlockersPlayEachMoveToItsEnd(int level)
    {
        Start(NewPrefs(), level);

        // (a move may win the level: the game's ending then plays on the client alone)
        for (int move = 0; move < 4 && !TaskManager.currentTask.isDone; move++)
        {
            TapAMove();
            Assert.True(Until(() => Settled() || TaskManager.currentTask.isDone));
            if (!TaskManager.currentTask.isDone) AssertBoardIsTheEngines();
        }
        Assert.DoesNotContain(Player.Errors, e => e.Contains("Exception"));
    }

    // taps the first two neighbours the engine would swap (asked without playing it)
    static void TapAMove()
    {
        var field = Match3.Instance.Match3.FieldLevel.Field;
        foreach (int i in Enumerable.Range(0, field.Width * field.Height))
            foreach (var (x, y, x2, y2) in new[] { (i % field.Width, i / field.Width, i % field.Width + 1, i / field.Width), (i % field.Width, i / field.Width, i % field.Width, i / field.Width + 1) })
            {
                var swap = new com.nova.core.gameEngine.externalInteraction.SwapUser(x, y, x2, y2);
                swap.UseCheckOnly();
                if (x2 < field.Width && y2 < field.Height && com.nova.core.CoreEngineFrontController.ExternalInteraction(swap))
                {
                    Tap(x, y, x2, y2);
                    return;
                }
            }
        Assert.Fail("no move");
    }

    [Fact]
    public void ThePlayHistoryIsKeptAcrossStartsAndTheNextAttemptGetsItsScenario()
    {
        // level 15 plays "lh" first, then "df" (configs/map.json); the test's level 15 is won at once
        string prefs = NewPrefs();
        Start(prefs, 15, ",\"levelTargets\":{\"b1\":3}", Board);
        Assert.Equal("lh", LevelScenarioWork.Instance.CurLevelScenario.Name);
        Tap(2, 3, 2, 4);
        Assert.True(Until(() => DialogManager.showList.Any(d => d is LevelCompleted)));
        Assert.Equal("15,1", PlayerPrefs.GetString("scenario"));
        Scenes.Kill();

        Start(prefs, 15, ",\"levelTargets\":{\"b1\":3}", Board);

        Assert.Equal("df", LevelScenarioWork.Instance.CurLevelScenario.Name);
        var played = DevToDev.Analytics.Buffered.Concat(DevToDev.Analytics.Sent).Last(e => e.Name == "Play_Level").Params;
        Assert.Equal(("2", "df"), (played["play_count"].ToString(), played["scenario"].ToString()));
    }

    [Fact]
    public void TheLastPourOfAScoreLevelIsReportedAndEveryMovePlaysToTheEnd()
    {
        // no holes on top and no targets: the engine pours, the last time for the last move
        Start(NewPrefs(), 2, "", "2 3 4 5 2", "4 5 2 3 4", "1 1 3 4 5", "3 2 1 5 2");

        for (int move = 0; move < 20 && GameLevel.moves > 0; move++)
        {
            TapAMove();
            Assert.True(Until(() => IncludeDll.instance.novaManager.waitEvent && (Settled() || GameLevel.moves == 0)));
        }

        Assert.Equal(0, GameLevel.moves);
        Assert.Contains(DevToDev.Analytics.Buffered.Concat(DevToDev.Analytics.Sent), e => e.Name == "lastPour" && e.Params["scenario"].ToString() == "df");
    }
}
