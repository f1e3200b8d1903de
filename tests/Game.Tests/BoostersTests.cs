/*
 * Boosters are driven the way a player meets them, from a save written to a prefs file and booted.
 * Boot starts the game, ToLevelStart and Play walk the dialogs to the board, and Tap and Click
 * press icons, buttons and pieces before the asserts read counts, coins, dialogs and pieces. Pair
 * reads the board from the client's GameCell colours to pick a swap that lines up three or one
 * that does not. The boosters, dialogs and user are singletons, so each test needs Boot before
 * Play or ToLevelStart, and Pair, Swap and Piece only work once Play has laid out the board.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using com.nova.core.utils;
using GameHost;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static TempPrefs;
using LplusT = Assets.Source.Game.Boosters.BoosterLplusT;

// Boosters: bought, chosen, armed and used the way a player does, from the start.
public class BoostersTests : IDisposable
{
    /// <summary>
    /// Ends the game after each test, so the next test's Boot starts its own.
    /// </summary>
    public void Dispose() => Scenes.Kill();

    // A returning player's save as LocalStorage writes it (every booster of Booster.list at the same
    // count), then the start.
    static void Boot(int levelsDone, int coins = 500, int boosters = 1, int lives = 5)
    {
        // levelsHistory holds one 1000 per level done, so the level played is the next one:
        // Boot(43) plays level 44. unlockedEpisodes runs 2 to 7, and boostersData gives eight
        // entries all at the same count.
        string save = JsonSerializer.Serialize(new Dictionary<string, object>
        {
            ["lives"] = lives, ["coins"] = coins, ["lastLivesAdd"] = Main.GetUnixTime().ToString(), ["lastBonusAddedTime"] = "0",
            ["lastLoginTime"] = "0", ["levelsHistory"] = Enumerable.Repeat(1000, levelsDone), ["unlockedEpisodes"] = Enumerable.Range(2, 6),
            ["boostersData"] = Enumerable.Repeat(boosters, 8)
        });
        string prefs = NewPrefs();
        // The save goes in as a JSON string inside the prefs JSON, so it is serialised twice.
        File.WriteAllText(prefs, JsonSerializer.Serialize(new Dictionary<string, object> { ["save"] = save, ["FirstInstallGame"] = 0 }));
        Scenes.Boot(prefs);
    }

    /// <summary>
    /// The last dialog shown, or null when none is open.
    /// </summary>
    static Dialog Top => DialogManager.showList.LastOrDefault();

    // The offers of the day closed with Back, down to the level-start popup.
    static void ToLevelStart()
    {
        // At most five Backs, stopping once the level-start popup is on top; if it never comes up,
        // this returns without failing.
        for (int i = 0; i < 5 && !(Top is LevelStart); i++) Back();
    }

    static void Back()
    {
        Player.PressKey(KeyCode.Escape);
        Player.Frames(1);
    }

    static void Play()
    {
        ToLevelStart();
        Player.Click("buttonPlay");
        // Waits up to 40 steps of half a second for a started game with no dialog and an IDLE
        // state; a timeout fails nothing here, only the asserts that follow.
        for (int i = 0; i < 40 && !(Globals.gameStarted && Top == null && Globals.state == GameState.IDLE); i++) Player.Seconds(0.5f);
    }

    // A tap on the booster's icon in the (portrait) game screen, or on the level-start popup.
    static void Tap(Booster booster)
    {
        // Uses item2 when it is set, otherwise item.
        Player.Click((booster.item2 ?? booster.item).gameObject);
        Player.Frames(1);
    }

    static void Click(string name)
    {
        // Fails the test with the object's name when the click does not land.
        Assert.True(Player.Click(name), name);
        Player.Frames(1);
    }

    /// <summary>
    /// Looks the piece up by its object name; a destroyed piece then compares equal to null in the
    /// asserts.
    /// </summary>
    static GameObject Piece(int x, int y) => GameObject.Find("ball_" + x + "_" + y);

    /// <summary>
    /// Gives -1 outside the 9 by 9 board and for any ball that is not SIMPLE, so holes and special
    /// pieces never count toward a line.
    /// </summary>
    static int Colour((int x, int y) p) =>
        p.x >= 0 && p.y >= 0 && p.x < 9 && p.y < 9 && GameCell.GetBall(p.x, p.y) is Ball b && b.type == Ball.Type.SIMPLE ? b.colorId : -1;

    // Two neighbours of different colours whose swap lines up three of a colour (or not), as a
    // player sees the board.
    static ((int x, int y), (int x, int y)) Pair(bool lines)
    {
        // Checks each cell with its right and lower neighbour, x before y; the first pair that
        // fits is returned.
        for (int x = 0; x < 9; x++)
            for (int y = 0; y < 9; y++)
                foreach (var b in new[] { (x: x + 1, y), (x, y: y + 1) })
                {
                    var a = (x, y);
                    // The colour p would have after the swap: a reads b's colour, b reads a's,
                    // every other cell its own.
                    Func<(int x, int y), int> after = p => Colour(p == a ? b : p == b ? a : p);
                    // For each swapped cell and both axes, tries the three windows of three cells
                    // holding it (start -2, -1, 0). With p = (4,4) and d = (1,0), start -2 checks
                    // (2,4), (3,4) and (4,4). after(p) is a simple colour, so a -1 cell never
                    // matches.
                    bool line = new[] { a, b }.Any(p => new[] { (1, 0), (0, 1) }.Any(d => Enumerable.Range(-2, 3).Any(s =>
                        Enumerable.Range(s, 3).All(k => after((p.x + k * d.Item1, p.y + k * d.Item2)) == after(p)))));
                    if (Colour(a) >= 0 && Colour(b) >= 0 && Colour(a) != Colour(b) && line == lines) return (a, b);
                }
        // No pair on the board fits the request.
        throw new InvalidOperationException("no such pair");
    }

    static void Swap()
    {
        // A swap that makes a line, so the engine takes it and spends a move.
        var (a, b) = Pair(true);
        Click("ball_" + a.x + "_" + a.y);
        Click("ball_" + b.x + "_" + b.y);
    }

    /// <summary>
    /// The type names of the active special pieces, plain Ball left out, sorted so they compare in
    /// order with the expected lists.
    /// </summary>
    static string[] Specials() => Globals.field.ballsContainer.GetComponentsInChildren<Ball>(false)
        .Select(b => b.GetType().Name).Where(n => n != "Ball").OrderBy(n => n).ToArray();

    // ---- in-game boosters --------------------------------------------------------------------

    [Fact]
    public void LollipopArmedByItsIconSmashesThePickedPieceAndIsSpent()
    {
        Boot(48);
        Play();
        GameObject piece = Piece(4, 4);

        Tap(BoosterLolipop.instance);
        Assert.True(Booster.activatedOne);
        Assert.Equal("Tap a piece to smash it.", MainGameVertical.Instance.tf_boosterUseInfo.text);
        Click("ball_4_4");
        Player.Seconds(2f);

        // The smashed piece's object is destroyed, so it equals null.
        Assert.True(piece == null);
        Assert.Equal(0, BoosterLolipop.instance.count);
        Assert.False(Booster.activatedOne);
        Assert.False(MainGameVertical.Instance.boosterUseInfo.gameObject.activeSelf);
    }

    [Fact]
    public void FreeSwapSwapsTwoNeighboursThatMakeNoLineWithoutAMove()
    {
        Boot(48);
        Play();
        // A swap that makes no line, so only the booster can make it; the move count must not
        // change.
        var (a, b) = Pair(false);
        int before = GameLevel.moves, colourA = Colour(a), colourB = Colour(b);

        Tap(BoosterSwap.instance);
        Click("ball_" + a.x + "_" + a.y);
        Click("ball_" + b.x + "_" + b.y);
        Player.Seconds(2f);

        Assert.Equal((colourB, colourA), (Colour(a), Colour(b)));
        Assert.Equal(before, GameLevel.moves);
        Assert.Equal(0, BoosterSwap.instance.count);
        Assert.False(Booster.activatedOne);
    }

    [Fact]
    public void SweetTeethEatThePiecesTheEnginePicks()
    {
        Boot(48);
        Play();
        GameObject[] board = Globals.field.ballsContainer.GetComponentsInChildren<Ball>(false).Select(p => p.gameObject).ToArray();

        Tap(BoosterSweetTeeth.instance);
        Click("ball_0_0");
        Player.Seconds(4f);

        // Which pieces the engine picks is not known ahead, so only more than one destroyed is
        // checked.
        Assert.True(board.Count(p => p == null) > 1);
        Assert.Equal(0, BoosterSweetTeeth.instance.count);
    }

    [Fact]
    public void VerticalFanClearsThePickedColumn() => FanClears(() => BoosterFanVertical.instance, y => Piece(3, y));

    [Fact]
    public void HorizontalFanClearsThePickedRow() => FanClears(() => BoosterFanHorizontal.instance, x => Piece(x, 3));

    static void FanClears(Func<Booster> booster, Func<int, GameObject> line)
    {
        Boot(48);
        Play();
        Booster fan = booster();
        GameObject[] pieces = Enumerable.Range(0, 9).Select(line).ToArray();
        GameObject other = Piece(8, 8);

        Tap(fan);
        Click("ball_3_3");
        Player.Seconds(4f);

        Assert.All(pieces, p => Assert.True(p == null));
        Assert.True(other != null);
        Assert.Equal(0, fan.count);
    }

    [Fact]
    public void ASecondTapOnTheIconDisarmsTheBoosterAndSpendsNothing()
    {
        Boot(48);
        Play();
        GameObject piece = Piece(4, 4);

        Tap(BoosterLolipop.instance);
        // The second tap disarms the lollipop, so the click on (4,4) is an ordinary tap.
        Tap(BoosterLolipop.instance);
        Click("ball_4_4");
        Player.Seconds(2f);

        Assert.False(Booster.activatedOne);
        Assert.False(MainGameVertical.Instance.boosterUseInfo.gameObject.activeSelf);
        Assert.True(piece != null);
        Assert.Equal(1, BoosterLolipop.instance.count);
    }

    [Fact]
    public void AnIconTapAfterItsBoosterWasUsedLeavesTheOtherArmedBoosterArmed()
    {
        Boot(48, boosters: 2);
        Play();
        Tap(BoosterFanVertical.instance);
        Click("ball_3_3");
        Player.Seconds(4f);

        // The fan has one left after its use; arming the lollipop and then tapping the fan icon
        // must leave the lollipop armed with its hint shown.
        Tap(BoosterLolipop.instance);
        Tap(BoosterFanVertical.instance);

        Assert.True(Booster.activatedOne);
        Assert.Equal("Tap a piece to smash it.", MainGameVertical.Instance.tf_boosterUseInfo.text);
    }

    [Fact]
    public void APickTheEngineRefusesLeavesTheBoosterArmedAndUnspent()
    {
        Boot(43);
        Play();
        // level 44's puzzle piece: the engine's lollipop point refuses a puzzle piece
        PuzzleDrop puzzle = Globals.field.ballsContainer.GetComponentsInChildren<PuzzleDrop>(false).Single();

        Tap(BoosterLolipop.instance);
        // The click's result is not asserted: the refusal shows only in the piece staying and the
        // booster staying armed and unspent.
        Player.Click(puzzle.gameObject);
        Player.Seconds(2f);

        Assert.True(puzzle != null);
        Assert.True(Booster.activatedOne);
        Assert.Equal(1, BoosterLolipop.instance.count);
    }

    // ---- buying ------------------------------------------------------------------------------

    [Fact]
    public void WithNoneLeftTheIconOffersThreeForCoinsAndBoosterBoughtConfirms()
    {
        Boot(48, coins: 500, boosters: 0);
        Play();

        Tap(BoosterLolipop.instance);
        var offer = Assert.IsType<BoosterOffer>(Top);
        // The offer is three lollipops for 60 coins, so buying leaves 500 - 60 = 440.
        Assert.Equal(("Lollipop", "60", "x3"), (offer.tfBootsterName.text, offer.tf_price.text, offer.tf_count.text));
        Click("BoosterOffer(Clone)/buttonBuy");

        var bought = Assert.IsType<BoosterBought>(Top);
        Assert.Equal("3 Lollipop", bought.tf_hint.text);
        Assert.Equal(440, Main.user.coins);
        Assert.Equal(3, BoosterLolipop.instance.count);
        Assert.Equal("3", BoosterLolipop.instance.item2.tf_count.text);
        Click("BoosterBought(Clone)/buttonClose");
        Tap(BoosterLolipop.instance);
        Assert.True(Booster.activatedOne);
    }

    [Fact]
    public void WithoutEnoughCoinsTheOfferOpensTheBankAndGivesNothing()
    {
        Boot(48, coins: 10, boosters: 0);
        ToLevelStart();

        Tap(BoosterBomb.instance);
        Click("BoosterOffer(Clone)/buttonBuy");

        Assert.IsType<Bank>(Top);
        Assert.Equal(10, Main.user.coins);
        Assert.Equal(0, BoosterBomb.instance.count);
        // With 10 coins the buy opens the bank; no coins move and the booster is not selected.
        Assert.Empty(LevelStart.Instance.selectedBoosters);
    }

    // ---- level-start boosters ----------------------------------------------------------------

    [Theory]
    [InlineData(typeof(BoosterBomb), new[] { "BallBomb" })]
    [InlineData(typeof(BoosterSpecial), new[] { "BallStripped", "BallWrapped" })]
    [InlineData(typeof(LplusT), new[] { "BallTCombo", "BallWrapped" })]
    public void ChosenOnLevelStartSpentAtTheStartAndPlacedByTheEngine(Type type, string[] placed)
    {
        Boot(48);
        ToLevelStart();
        Booster booster = Booster.list.Single(b => b.GetType() == type);

        Tap(booster);
        // Choosing only selects the booster; its count drops when Play starts the level.
        Assert.Equal(new[] { booster }, LevelStart.Instance.selectedBoosters);
        Assert.Equal(1, booster.count);
        Play();

        Assert.Equal(0, booster.count);
        Assert.Empty(LevelStart.Instance.selectedBoosters);
        Assert.Equal(placed, Specials());
    }

    [Theory]
    [InlineData(55, new Type[0])]
    [InlineData(113, new[] { typeof(BoosterSpecial) })]
    public void LevelStartBoostersAreRefusedOnLevels55And113ExceptSpecialOn113(int level, Type[] allowed)
    {
        // One level fewer done, so the level played is the one under test.
        Boot(level - 1);
        ToLevelStart();

        foreach (Booster booster in new Booster[] { BoosterBomb.instance, BoosterSpecial.instance, LplusT.instance })
        {
            // Hiding the popup first makes activeSelf show this tap's refusal alone.
            BoosterBlocked.Instance.Hide();
            Tap(booster);
            Assert.Equal(!allowed.Contains(booster.GetType()), BoosterBlocked.Instance.gameObject.activeSelf);
        }
        Assert.Equal("This booster can't be used on this level.", BoosterBlocked.Instance.tf_hint.text);
        Assert.Equal(allowed, LevelStart.Instance.selectedBoosters.Select(b => b.GetType()));
    }

    [Fact]
    public void UnlockLevelsGateTheInGameBoosterBar()
    {
        Boot(10);
        Play();

        List<BoosterIcon> bar = MainGameVertical.Instance.BoostersIcons;
        // After ten levels only the first two slots hold a booster; a tap on an empty slot opens
        // nothing and arms nothing.
        Assert.Equal(new Booster[] { BoosterLolipop.instance, BoosterSwap.instance, null, null, null }, bar.Select(i => i.booster));
        Player.Click(bar[2].gameObject);
        Player.Frames(1);
        Assert.Null(Top);
        Assert.False(Booster.activatedOne);
    }

    // ---- boosters given elsewhere ------------------------------------------------------------

    [Fact]
    public void TheWheelsJackpotGivesThreeOfSixBoosters()
    {
        Boot(48, boosters: 0);
        for (int i = 0; i < 5 && Top != null; i++) Back();
        Click("buttonDailyBonusIdle");
        Assert.IsType<DailyBonus>(Top);
        // the wheel's roll of 1 in 100 comes up 1 (the jackpot)
        int seed = Enumerable.Range(0, 10000).First(s => new System.Random(s).Next(1, 101) == 1);
        // The first seed whose first roll of 1 to 100 gives 1, set into NovaRandom's private
        // generator so the wheel's next roll is the jackpot.
        typeof(NovaRandom).GetField("_random", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(NovaRandom.Instance, new System.Random(seed));

        Click("buttonStop");
        Player.Seconds(6f);
        Click("buttonClaim");

        // Six boosters get three each; the fifth and eighth stay at the 0 the save gave them.
        Assert.Equal(new[] { 3, 3, 3, 3, 0, 3, 3, 0 }, Booster.list.Select(b => b.count));
        Assert.Null(Top);
    }

    [Fact]
    public void AtTenMovesLeftTheGameSuggestsTheLollipop()
    {
        Boot(48);
        Play();
        IncludeDll.instance.novaManager.AddMove(11, 0);
        Player.Seconds(1f);
        Swap();
        // Waits up to 20 half-second steps for the swap to bring the move counter to 10.
        for (int i = 0; i < 20 && GameLevel.moves != 10; i++) Player.Seconds(0.5f);

        BoosterMenu menu = MainGameVertical.Instance.boosterMain;
        Assert.Equal(10, GameLevel.moves);
        Assert.True(menu.gameObject.activeSelf);
        Assert.Equal(("Lollipop", "60"), (menu.tf_title.text, menu.tf_count.text));
        // The suggestion's button arms the lollipop without spending it: its count stays 1.
        Click("MainGameVertical(Clone)/boosterMain/button");

        Assert.False(menu.gameObject.activeSelf);
        Assert.True(Booster.activatedOne);
        Assert.Equal(1, BoosterLolipop.instance.count);
    }

    [Fact]
    public void RetryingWithOneLifeLeftOffersThreeBoostersForCoins()
    {
        Boot(48, coins: 500, boosters: 0, lives: 2);
        Play();
        Click("MainGameVertical(Clone)/boosters/menu/buttonOff");
        Click("LevelFailedIngame(Clone)/Quit/btnQuit");
        // Quitting the level costs a life: the save's 2 becomes 1.
        Player.Seconds(3f);
        Assert.Equal(1, Main.user.lives);

        Click("buttonRetryIdle");
        Assert.IsType<BoosterHelp>(Top);
        // The help offer's buy gives three boosters in all across the first three and costs 60
        // coins.
        Click("buttonBuyIdle");

        Assert.IsType<BoosterBought>(Top);
        Assert.Contains(DialogManager.showList, d => d is LevelStart);
        Assert.Equal(440, Main.user.coins);
        Assert.Equal(3, new Booster[] { BoosterLolipop.instance, BoosterSwap.instance, BoosterSweetTeeth.instance }.Sum(b => b.count));
    }
}
