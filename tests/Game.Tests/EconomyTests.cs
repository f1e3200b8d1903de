/*
 * Boots the game from a hand-written PlayerPrefs file and drives it by clicks to check lives,
 * coins, bank and shop purchases, offers, the no-ads offer, the daily wheel, notification gifts
 * and episode unlocks. Prefs builds the save JSON and writes it to a new prefs file, whose path
 * Scenes.Boot starts from. Click, CloseAll and WinAndClose press named objects and move Player on
 * by frames or seconds. Roll swaps the game's random source for queued rolls. Several tests kill
 * the scene and boot the same prefs file again to show that a change reached the save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using com.nova.core.utils;
using GameHost;
using Soomla.Store;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static TempPrefs;

// Lives, coins, bank, shop, offers, no-ads, daily bonus, notification gifts and episodes:
// a returning player's saved game, started as the start starts it, played by clicks.
public class EconomyTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterwards, so each test ends with
    /// its scene killed before the next one boots.
    /// </summary>
    public void Dispose() => Scenes.Kill();

    /// <summary>
    /// Unix seconds taken from the game itself, so timestamps written into the save (lastLivesAdd,
    /// lastBonusAddedTime, UnlockLocationTime) use the same clock the game compares them with.
    /// </summary>
    static int Now => Main.GetUnixTime();

    // A returning player's PlayerPrefs: the "save" as LocalStorage writes it, installed today,
    // with levels won (the video offers start at level 3).
    static string Prefs(string fields = "", int levels = 3, int dayInstall = -1)
    {
        // Fields come first and are followed by a comma only when non-empty, so Prefs() gives
        // {"dateInstall":today,"levelsHistory":[1000,1000,1000],"boostersData":[]}. A negative
        // dayInstall means today's day of year, and levels sets the number of 1000 entries in
        // levelsHistory.
        string save = "{" + fields + (fields == "" ? "" : ",") + "\"dateInstall\":" + (dayInstall < 0 ? DateTime.Now.DayOfYear : dayInstall)
            + ",\"levelsHistory\":[" + string.Join(",", Enumerable.Repeat(1000, levels)) + "],\"boostersData\":[]}";
        // NewPrefs comes from the statically imported TempPrefs and supplies the path that is
        // written and returned, so a test can boot the same save twice.
        string file = NewPrefs();
        // The save goes in as a string value under "save", so its JSON is serialized a second time
        // inside the file's own object, next to FirstInstallGame = 0.
        File.WriteAllText(file, System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, object> { { "FirstInstallGame", 0 }, { "save", save } }));
        return file;
    }

    /// <summary>
    /// True when any open dialog in DialogManager.showList is a T or derives from it.
    /// </summary>
    static bool Shown<T>() where T : Dialog => DialogManager.showList.Any(d => d is T);

    static void Click(string name)
    {
        // Player.Click reports whether an object of that name could be clicked, so a missing
        // button fails with its name. Two frames then pass so the click's effects are in place
        // before the next assertion.
        Assert.True(Player.Click(name), "nothing to click: " + name);
        Player.Frames(2);
    }

    /// <summary>
    /// Current counts of the boosters with the given type ids, in argument order, ready to compare
    /// with an expected array.
    /// </summary>
    static int[] Boosters(params int[] ids) => ids.Select(id => Booster.GetBoosterByType(id).count).ToArray();

    // the next rolls of the game's random numbers (1..100)
    class Rolls : System.Random
    {
        /// <summary>
        /// Queued rolls are handed out first, in order; once the queue is empty, the base Random
        /// decides.
        /// </summary>
        readonly Queue<int> next;
        public Rolls(params int[] rolls) { next = new Queue<int>(rolls); }
        /// <summary>
        /// A queued value is returned as it is, without being checked against min and max.
        /// </summary>
        public override int Next(int min, int max) => next.Count > 0 ? next.Dequeue() : base.Next(min, max);
    }

    /// <summary>
    /// Sets the private _random field of NovaRandom's singleton through reflection, so the game's
    /// next rolls come from the queue; for example, Roll(32) makes the next roll 32.
    /// </summary>
    static void Roll(params int[] rolls) =>
        typeof(NovaRandom).GetField("_random", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(NovaRandom.Instance, new Rolls(rolls));

    // Wins the level that LevelStart shows (the HUD's win button), then closes the end dialogs.
    static void WinAndClose()
    {
        // The six seconds after play and the three after the win are game time advanced by Player,
        // giving the level and its end dialogs time to appear.
        Click("buttonPlay");
        Player.Seconds(6f);
        Click("winLevel");
        Player.Seconds(3f);
        CloseAll();
    }

    static void CloseAll()
    {
        // Closes at most five dialogs, always the last one listed, through its buttonClose child;
        // a dialog without one fails Click. Four seconds then pass for the closing and whatever
        // opens next.
        for (int i = 0; i < 5 && DialogManager.showList.Count > 0; i++) Click(DialogManager.showList.Last().name + "/buttonClose");
        Player.Seconds(4f);
    }

    // ---- lives -----------------------------------------------------------------------------------

    [Fact]
    public void LivesComeBackEveryHalfHourTheBarCountsDownAndPauseOrQuitScheduleTheNotifications()
    {
        // one life left 1 h 1 min 40 s ago: two have come back, the third is due in 28 min 20 s
        Scenes.Boot(Prefs("\"lives\":1,\"lastLivesAdd\":\"" + (Now - 3700) + "\""));

        // 3700 s is two full 1800-second periods plus 100 s, so two lives came back during boot (1
        // + 2 = 3) and the next one is 1700 s away.
        Assert.Equal(3, Main.user.lives);
        // A real one-second sleep moves the Unix time on before the bar redraws; the pattern
        // accepts 27 or 28 minutes to allow for slack at the second boundary.
        System.Threading.Thread.Sleep(1100);
        Player.Frames(1);
        Assert.Matches("^2[78]:[0-5][0-9]$", StatusBar.Instance.textFieldTimer.text);
        Assert.Equal("3", StatusBar.Instance.textFieldLivesCount.text);

        // Pausing schedules the notifications, which are then read by id. LIFE_RESTORE is about
        // 1700 s away, and ALL_LIVES_RESTORE is one more 1800-second period later, when the fifth
        // life is due (3 → 4 → 5).
        Player.Pause(true);
        var notes = Device.LocalNotifications.List.ToDictionary(n => n.Id, n => n.DelaySeconds);
        Assert.InRange(notes["LIFE_RESTORE"], 1600, 1700);
        Assert.Equal(notes["LIFE_RESTORE"] + 1800, notes["ALL_LIVES_RESTORE"]);

        // The pause's notifications are cleared first, so the check that follows shows that Quit
        // schedules them itself.
        Device.LocalNotifications.CancelAll();
        Player.Quit();
        Assert.Contains(Device.LocalNotifications.List, n => n.Id == "ALL_LIVES_RESTORE");
    }

    [Fact]
    public void LivesStopAtFive()
    {
        // Five periods from three lives would make eight; the count is capped at five, the timer
        // is removed and the bar reads Full.
        Scenes.Boot(Prefs("\"lives\":3,\"lastLivesAdd\":\"" + (Now - 5 * 1800) + "\""));
        Player.Frames(1);
        Assert.Equal(5, Main.user.lives);
        Assert.Null(Main.user.livesTimer);
        Assert.Equal("Full", StatusBar.Instance.textFieldTimer.text);
    }

    [Fact]
    public void MoreLivesOneForAVideoARefillForCoins()
    {
        // lastLivesAdd is now, so no life comes back at boot and the count stays at one.
        string prefs = Prefs("\"coins\":100,\"lives\":1,\"lastLivesAdd\":\"" + Now + "\"");
        Scenes.Boot(prefs);

        Click("livesBlock");
        Assert.True(Shown<GetMoreLives>());
        Assert.Equal("90", GetMoreLives.Instance.tf_price.text);
        // The video button adds one life and closes the popup; two more frames pass before the
        // count is read.
        Click("GetMoreLives(Clone)/buttonAds");
        Player.Frames(2);
        Assert.Equal(2, Main.user.lives);
        Assert.False(Shown<GetMoreLives>());

        // The refill goes from 2 straight to the cap of 5 and charges the 90 shown earlier: 100 −
        // 90 = 10.
        Click("livesBlock");
        Click("GetMoreLives(Clone)/buttonMoreLives");
        Assert.Equal(5, Main.user.lives);
        Assert.Equal(10, Main.user.coins);
        Assert.False(Shown<GetMoreLives>());

        // Booting the same prefs file again shows that both lives and coins were written to the
        // save.
        Scenes.Kill();
        Scenes.Boot(prefs);
        Assert.Equal(5, Main.user.lives);
        Assert.Equal(10, Main.user.coins);
    }

    [Fact]
    public void MoreLivesAsksFriendsOnlyWhenLoggedInShortOfCoinsOpensTheBankAndClosingAtNoLivesShowsAnAd()
    {
        // Zero lives and five levels won: the start opens the lives popup under the no-ads offer,
        // and 50 coins are too few for the refill.
        Scenes.Boot(Prefs("\"coins\":50,\"lives\":0,\"lastLivesAdd\":\"" + Now + "\"", levels: 5));
        // no lives: the level start opens the lives popup (under the no-ads offer)
        Click("NoAds(Clone)/buttonClose");
        Assert.True(Shown<GetMoreLives>());

        // Short of coins, the refill button opens the bank and charges nothing.
        Click("GetMoreLives(Clone)/buttonMoreLives");
        Assert.True(Shown<Bank>());
        Assert.Equal(50, Main.user.coins);
        Click("Bank(Clone)/buttonClose");

        // Closing the lives popup at zero lives shows one interstitial ad.
        Click("GetMoreLives(Clone)/buttonClose");
        Assert.Equal(1, AppLovin.InterstitialsShown);

        // While not logged in, asking friends closes the popup and opens nothing; once isLoggedOn
        // is set, the same button opens AskForHelp.
        Click("livesBlock");
        Click("GetMoreLives(Clone)/buttonAskIdle");
        Assert.False(Shown<GetMoreLives>());
        Assert.False(Shown<AskForHelp>());

        Main.user.isLoggedOn = true; // as a Facebook login leaves it
        Click("livesBlock");
        Click("GetMoreLives(Clone)/buttonAskIdle");
        Assert.True(Shown<AskForHelp>());
    }

    // ---- coins -----------------------------------------------------------------------------------

    [Fact]
    public void ABankPackTheStoreCompletesAddsItsCoinsShowsCoinsBoughtAndMarksAPayer()
    {
        string prefs = Prefs("\"coins\":40");
        Scenes.Boot(prefs);
        Click("coinsBlock");
        Assert.True(Shown<Bank>());
        // The bank lists eight packs, and the first one is checked for its price and for the bonus
        // text.
        Assert.Equal(8, Bank.Instance.bankItems.Count);
        BankItem pack = Bank.Instance.bankItems[0];
        // the store holds no prices: the pack's own, and its bonus
        Assert.Equal("$19.99", pack.tf_price.text);
        // Player.Show returns a text dump of the scene, in which a freeGoldField reads 250, the
        // bonus counted in the purchase below.
        Assert.Contains("freeGoldField \"250\"", Player.Show());

        // offline: nothing is bought
        Player.Reachability = NetworkReachability.NotReachable;
        // With no network, the buy button only raises an alert.
        Click("bankItem(Clone)/buttonBuy");
        Assert.True(Shown<Alert>());
        Click("Alert(Clone)/buttonClose");
        Player.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        // the billing service answers unpaid
        Click("bankItem(Clone)/buttonBuy");
        // Without CompleteNextPurchase the purchase never finishes: coins, the payer flag and the
        // button stay as they were, and the loading animation is not left running.
        Assert.Equal(40, Main.user.coins);
        Assert.False(Main.user.Pays);
        Assert.True(pack.buttonBuy.interactable);
        Assert.False(LevelPreloaderAnimation.Instance.Loading);

        // CompleteNextPurchase lets the next purchase succeed: 40 + 1000 pack coins + 250 bonus =
        // 1290, the coins-bought badge appears, and FirstPay is stored in PlayerPrefs.
        SoomlaStore.CompleteNextPurchase();
        Click("bankItem(Clone)/buttonBuy");
        Assert.Equal(40 + 1000 + 250, Main.user.coins);
        Assert.True(Bank.Instance.coinsBought.gameObject.activeSelf);
        Assert.True(Main.user.Pays);
        Assert.True(PlayerPrefs.HasKey("FirstPay"));

        // A fresh boot reads 1290 coins and the payer flag back from the saved prefs.
        Scenes.Kill();
        Scenes.Boot(prefs);
        Assert.Equal(1290, Main.user.coins);
        Assert.True(Main.user.Pays);
    }

    [Fact]
    public void TheBankVideoPaysFreeCoinsAfterTwoVideosAndIsHiddenBeforeLevelThree()
    {
        // With one level won the bank has no video button, so Player.Click returns false instead
        // of failing.
        Scenes.Boot(Prefs("\"coins\":40", levels: 1));
        Click("coinsBlock");
        Assert.False(Player.Click("VideoButton"));
        Click("Bank(Clone)/buttonClose");

        // With the default three levels won, the video button is there.
        Scenes.Boot(Prefs("\"coins\":40"));
        Click("coinsBlock");
        // The first video brings only an alert and no coins; the second pays
        // FreeEditionConfig.COUNT_COINS.
        Click("VideoButton");
        Assert.Equal(40, Main.user.coins);
        Assert.True(Shown<Alert>());
        Click("Alert(Clone)/buttonClose");
        Click("VideoButton");
        Assert.Equal(40 + FreeEditionConfig.COUNT_COINS, Main.user.coins);
    }

    [Fact]
    public void AShopBundleBoughtWithCoinsAddsItsBoostersAndShortOfCoinsTheBankOpens()
    {
        string prefs = Prefs("\"coins\":500");
        Scenes.Boot(prefs);
        Click("buttonShop");
        Assert.True(Shown<Shop>());

        // The first bundle costs 400 (500 − 400 = 100), adds three each of boosters 1, 7 and 14,
        // and opens BoosterBought.
        Click("item1/buttonBuy");
        Assert.Equal(100, Main.user.coins);
        Assert.Equal(new[] { 3, 3, 3 }, Boosters(1, 7, 14));
        Assert.True(Shown<BoosterBought>());
        Click("BoosterBought(Clone)/buttonClose");

        // The second bundle costs more than the 100 left, so the bank opens and neither the coins
        // nor boosters 5, 9 and 13 change.
        Click("item2/buttonBuy");
        Assert.True(Shown<Bank>());
        Assert.Equal(100, Main.user.coins);
        Assert.Equal(new[] { 0, 0, 0 }, Boosters(5, 9, 13));

        // every coin and booster change is in the save the next start reads
        Scenes.Kill();
        Scenes.Boot(prefs);
        Assert.Equal(100, Main.user.coins);
        Assert.Equal(new[] { 3, 3, 3 }, Boosters(1, 7, 14));
    }

    // ---- offers ----------------------------------------------------------------------------------

    static int DaysAgo(int days) => DateTime.Now.DayOfYear > days ? DateTime.Now.DayOfYear - days : DateTime.Now.DayOfYear + days;

    /// <summary>
    /// DaysAgo subtracts the days from today's day of year while the result stays positive (day 100
    /// minus 3 is 97); otherwise it adds them.
    /// </summary>
    [Fact]
    public void TheSaleOfferOfTheDayBoughtInTheStoreGrantsTheOffersCoins()
    {
        // installed three days ago: the first coins offer, 100 coins sold under the 30-coin pack's id
        Scenes.Boot(Prefs("\"coins\":50", dayInstall: DaysAgo(3)));
        // Closing the no-ads offer lets the start show the day's offer, which reads 100 coins; the
        // scene dump has no booster-coins line.
        Click("NoAds(Clone)/buttonClose");
        Assert.True(Shown<OfferPopup>());
        Assert.Equal("100\nCoins", OfferPopup.Instance.text_count_coins.text);
        Assert.DoesNotContain("text_count_boosterCoins", Player.Show());

        // Left incomplete, the purchase keeps 50 coins and the popup open. Once completed: 50 +
        // 100 = 150, the payer flag is set, the popup closes, and no exception is logged.
        Click("OfferPopup(Clone)/btnBuy");
        Assert.Equal(50, Main.user.coins);
        Assert.False(LevelPreloaderAnimation.Instance.Loading);
        Assert.True(Shown<OfferPopup>());

        SoomlaStore.CompleteNextPurchase();
        Click("OfferPopup(Clone)/btnBuy");
        Assert.Equal(150, Main.user.coins);
        Assert.True(Main.user.Pays);
        Assert.False(Shown<OfferPopup>());
        Assert.Empty(Player.Errors.Where(e => e.Contains("Exception")));
    }

    [Fact]
    public void OffersArePickedByDaysSinceInstallOrFirstPayAndABoostersOfferGrantsItsBoosters()
    {
        Scenes.Boot(Prefs("\"coins\":0"));
        // installed today: no offer
        OfferPopup.Instance.InitInfo(OfferPopup.TypeOffer.Coins);
        // Called directly on the install day, InitInfo opens no popup.
        Assert.False(Shown<OfferPopup>());

        // the boosters offer after losses, 9 days after the install
        Main.user.DayInstall = DaysAgo(9);
        OfferPopup.Instance.InitInfo(OfferPopup.TypeOffer.Boosters);
        SoomlaStore.CompleteNextPurchase();
        Click("OfferPopup(Clone)/btnBuy");
        Assert.Equal(100, Main.user.coins);
        Assert.Equal(new[] { 3, 3, 3 }, Boosters(1, 7, 9));

        // a payer: 5 days after the first pay the 700-coin offer, once
        PlayerPrefs.SetInt("FirstPay", DaysAgo(5));
        // With FirstPay five days back, the coins offer becomes the 700-coin one: 100 + 700 = 800.
        // Asking again afterwards opens nothing.
        OfferPopup.Instance.InitInfo(OfferPopup.TypeOffer.Coins);
        Assert.Equal("700\nCoins", OfferPopup.Instance.text_count_coins.text);
        SoomlaStore.CompleteNextPurchase();
        Click("OfferPopup(Clone)/btnBuy");
        Assert.Equal(800, Main.user.coins);
        OfferPopup.Instance.InitInfo(OfferPopup.TypeOffer.Coins);
        Assert.False(Shown<OfferPopup>());
    }

    [Fact]
    public void NoAdsBoughtInTheStoreMarksAPayerAndIsNotOfferedAgain()
    {
        // The no-ads offer appears at the start for a non-payer; an incomplete purchase leaves it
        // open and the payer flag clear.
        string prefs = Prefs();
        Scenes.Boot(prefs);
        Assert.True(Shown<NoAds>());
        Click("NoAds(Clone)/btnBuy");
        Assert.False(Main.user.Pays);
        Assert.True(Shown<NoAds>());

        // Once completed, the purchase marks a payer and closes the offer, and a reboot from the
        // same save no longer shows it.
        SoomlaStore.CompleteNextPurchase();
        Click("NoAds(Clone)/btnBuy");
        Assert.True(Main.user.Pays);
        Assert.False(Shown<NoAds>());

        Scenes.Kill();
        Scenes.Boot(prefs);
        Assert.False(Shown<NoAds>());
    }

    // ---- daily bonus and gifts -------------------------------------------------------------------

    [Fact]
    public void TheDailyWheelOnceADayAddsThePrizeItStopsOn()
    {
        // 86401 s is one second more than a day, so the wheel is available at boot.
        string prefs = Prefs("\"lastBonusAddedTime\":\"" + (Now - 86401) + "\"");
        Scenes.Boot(prefs);
        // By the weights in TheWheelWeighsItsPrizes, 32 falls in the band 32-51, which is prize 5,
        // the special candy.
        Roll(32);
        Click("buttonDailyBonusIdle");
        // Six seconds after stopping let the wheel settle before its prize name is read.
        Click("buttonStop");
        Player.Seconds(6f);
        Assert.Equal("Special Candy", DailyBonus.Instance.textFieldBoosterName.text);
        // Claiming adds one special candy, closes the wheel and hides its button. It also stamps
        // lastBonusAddedTime with the current time (five seconds' slack) and schedules
        // DAILY_BONUS_RESTORED 86400 s ahead.
        Click("buttonClaim");

        Assert.Equal(1, BoosterSpecial.instance.count);
        Assert.False(Shown<DailyBonus>());
        Assert.False(Player.Click("buttonDailyBonusIdle"));
        Assert.InRange(Main.user.lastBonusAddedTime, Now - 5, Now);
        Assert.Contains(Device.LocalNotifications.List, n => n.Id == "DAILY_BONUS_RESTORED" && n.DelaySeconds == 86400);

        // The prefs still hold the old time, so the candy and the unavailable wheel after reboot
        // show that the claim reached the save.
        Scenes.Kill();
        Scenes.Boot(prefs);
        Assert.Equal(1, BoosterSpecial.instance.count);
        Assert.False(Player.Click("buttonDailyBonusIdle"));
    }

    [Fact]
    public void TheWheelWeighsItsPrizes()
    {
        Scenes.Boot(Prefs());
        // GetIdPrize is private and is reached by reflection; each call uses one roll.
        MethodInfo prize = typeof(DailyBonus).GetMethod("GetIdPrize", BindingFlags.NonPublic | BindingFlags.Instance);
        // jackpot 1 %, vertical fan 5 %, sweet teeth 5 %, colour bomb 5 %, swap 15 %, special 20 %, lollipop 24 %, horizontal fan 25 %
        int[] rolls = { 1, 2, 6, 7, 11, 12, 16, 17, 31, 32, 51, 52, 75, 76, 100 };
        // The rolls sit on both edges of each band. The cumulative weights give 1, 2-6, 7-11,
        // 12-16, 17-31, 32-51, 52-75 and 76-100 for prizes 0 to 7, so 31 is still prize 4 and 32
        // is prize 5.
        Roll(rolls);
        // Select is lazy, so the invocations run in order while Assert.Equal enumerates them,
        // after Roll has queued the rolls.
        Assert.Equal(new[] { 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7 }, rolls.Select(r => (int)prize.Invoke(DailyBonus.Instance, null)));
    }

    [Fact]
    public void ANotificationGiftAddsItsCoinsOrBoosters()
    {
        // no push handler sets a gift: the start shows none
        Scenes.Boot(Prefs("\"coins\":10"));
        Assert.False(Shown<NotificationGift>());

        // SetGift(1000, 25) then ShowGift opens the gift and adds 25 coins at once (10 + 25 = 35);
        // buttonContinue only closes it.
        NotificationGift.Instance.SetGift(1000, 25);
        NotificationGift.Instance.ShowGift();
        Assert.True(Shown<NotificationGift>());
        Assert.Equal(35, Main.user.coins);
        Click("buttonContinue");
        Assert.False(Shown<NotificationGift>());

        // The type-1 gift of two stays set after the unknown type 12, so ShowGift grants two
        // lollipops.
        NotificationGift.Instance.SetGift(1, 2);
        // an unknown gift type is ignored: the lollipops stay the gift
        NotificationGift.Instance.SetGift(12, 5);
        NotificationGift.Instance.ShowGift();
        Assert.Equal(2, BoosterLolipop.instance.count);
    }

    // ---- episodes --------------------------------------------------------------------------------

    [Fact]
    public void WinningAnEpisodesLastLevelOpensTheNextEpisode()
    {
        // With 34 levels won, the current level is 35, an episode's last.
        string prefs = Prefs("\"coins\":100", levels: 34);
        Scenes.Boot(prefs);
        Click("NoAds(Clone)/buttonClose");
        Assert.Equal(35, GameLevel.current.id);

        WinAndClose();

        // Winning it opens episode 2 at once, with UnlockLocationTime left at 0 and all 100 coins
        // kept; after reboot the episode stays open and the current level is 36.
        Assert.Equal(new List<int> { 2 }, Main.user.unlockedEpisodes);
        Assert.Equal(0, Main.user.UnlockLocationTime);
        // the unlock dialog (coins, video, friends) is never shown: nothing is paid
        Assert.Equal(100, Main.user.coins);
        Scenes.Kill();
        Scenes.Boot(prefs);
        Assert.Equal(new List<int> { 2 }, Main.user.unlockedEpisodes);
        Assert.Equal(36, GameLevel.current.id);
    }

    [Fact]
    public void ThreeFriendsOpenAnEpisodeAndAReplayedEpisodeEndOpensNothingMore()
    {
        Scenes.Boot(Prefs(levels: 34));
        Click("NoAds(Clone)/buttonClose");
        // Level 35 is won by hand, so the end dialogs stay open while friends are added.
        Click("buttonPlay");
        Player.Seconds(6f);
        Click("winLevel");
        Player.Seconds(3f);
        // a repeated friend counts once
        foreach (string friend in new[] { "f1", "f1", "f2" }) Map.Instance.AddUnlock(friend);
        // Two distinct friends are not enough; the third opens episode 2, and closing the dialogs
        // adds nothing more.
        Assert.Empty(Main.user.unlockedEpisodes);
        Map.Instance.AddUnlock("f3");
        Assert.Equal(new List<int> { 2 }, Main.user.unlockedEpisodes);
        CloseAll();
        Assert.Equal(new List<int> { 2 }, Main.user.unlockedEpisodes);

        // level 35 played again after level 40 (as a map chip would open it)
        Scenes.Boot(Prefs("\"unlockedEpisodes\":[2]", levels: 40));
        Click("NoAds(Clone)/buttonClose");
        // InitInfo(35) points the level start at 35 again; winning it with episode 2 already open
        // leaves the list unchanged and logs no exception.
        LevelStart.Instance.InitInfo(35);
        WinAndClose();
        Assert.Equal(new List<int> { 2 }, Main.user.unlockedEpisodes);
        Assert.Empty(Player.Errors.Where(e => e.Contains("Exception")));
    }

    [Fact]
    public void AnEpisodeLeftLockedAtItsLastLevelOpensAtTheNextStart()
    {
        // through its gate at once
        Scenes.Boot(Prefs("\"UnlockLocationTime\":" + (Now - 60), levels: 35));
        // An UnlockLocationTime 60 s in the past makes the boot open episode 2 and reset the time
        // to 0.
        Assert.Equal(new List<int> { 2 }, Main.user.unlockedEpisodes);
        Assert.Equal(0, Main.user.UnlockLocationTime);

        // a day after its last level, before the start reaches the gate (the save keeps this time
        // as a float: to about two minutes)
        Scenes.Boot(Prefs("\"UnlockLocationTime\":" + (Now - 86400 - 600), levels: 35));
        // A day and ten minutes back is beyond the save's float rounding, so the boot opens
        // episode 2 and the start moves on to level 36.
        Assert.Equal(new List<int> { 2 }, Main.user.unlockedEpisodes);
        Assert.Equal(36, GameLevel.current.id);
    }

    [Fact]
    public void TheLastEpisodeOpeningADayAfterLevel160LeavesTheGameStartable()
    {
        // Episodes 2-7 already open and level 160 won a day ago: the boot adds 8, the level start
        // still shows, and the current level stays 160.
        Scenes.Boot(Prefs("\"UnlockLocationTime\":" + (Now - 86400 - 600) + ",\"unlockedEpisodes\":[2,3,4,5,6,7]", levels: 160));
        Assert.Equal(new List<int> { 2, 3, 4, 5, 6, 7, 8 }, Main.user.unlockedEpisodes);
        Assert.True(Shown<LevelStart>());
        Assert.Equal(160, GameLevel.current.id);
    }
}
