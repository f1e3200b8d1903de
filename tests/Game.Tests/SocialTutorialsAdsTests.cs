/*
 * Runs the whole game in the host and checks the Facebook and game-server features, settings,
 * help, tutorials, ads, analytics and debug tools by clicking objects by name and advancing frames
 * or seconds. Most tests begin with Start, which boots a new prefs file, writes played levels and
 * any seed into it and then boots again, so the game starts from that saved state. Social tests
 * first set the Facebook environment variables through Facebook, and can Post to the game server
 * as other players. Server calls take real time, so Connect and other server steps call Settle,
 * which keeps stepping frames until Http has no requests open. Dispose kills the scenes and clears
 * the Facebook variables after each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using GameHost;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static TempPrefs;

// Facebook, friends and the game server; settings, help, tutorials, more games;
// ads, analytics and the debug tools.
public class SocialTutorialsAdsTests : IDisposable
{
    public void Dispose()
    {
        // Clearing both variables means a later test that never calls Facebook sees no user or
        // friends from this one.
        Scenes.Kill();
        Environment.SetEnvironmentVariable("FB_USER_ID", null);
        Environment.SetEnvironmentVariable("FB_FRIENDS", null);
    }

    // ---- Facebook, friends, game server ----------------------------------------------------------

    [Fact]
    public void ConnectingToFacebookLoadsFriendsAndTheServerGivesTheGiftAndShowsAvatars()
    {
        // New ids every time, because players stored on the game server are still there after a
        // test ends.
        string me = Id(), ann = Id();
        Facebook(me, ann + ":Ann Lee");
        Start(4);
        Post(ann, "method=MobileSync&android=x&scores=100,100,100,100,100,100,100&coin=-1");

        Connect();

        Assert.True(Main.user.isLoggedOn);
        Assert.False(Main.user.firstConnect);
        // Three lollipops after the first connect is how the test checks the gift.
        Assert.Equal(3, BoosterLolipop.instance.count);
        Assert.Equal(me, FacebookInterface.Instance.myself.Id);
        // For the friend entry "Ann Lee", FirstName reads "Lee".
        Assert.Equal("Lee", FacebookInterface.Instance.friends.Single(f => f.Id == ann).FirstName);
        Assert.Equal(7, ServerData.GetEntityById(ann).levelsHistory.Count);
        // Four levels are played, so my avatar shows on level 5, and no avatar is on level 6.
        Assert.True(Avatar(5));   // mine, on the next level
        Assert.True(Avatar(7));   // Ann's, on the furthest level she played
        Assert.False(Avatar(6));
    }

    [Fact]
    public void OfflineTheConnectShowsNoInternetAndStaysLoggedOut()
    {
        Start(4);
        // Network access is cut after Start, so the boot ran normally and only the connect runs
        // offline.
        Player.Reachability = NetworkReachability.NotReachable;

        Connect();

        Assert.False(FB.IsLoggedIn);
        Assert.False(Main.user.isLoggedOn);
        Assert.Equal(Localization.t("no_internet"), Assert.IsType<Alert>(DialogManager.showList.Last()).tf_text.text);
    }

    [Fact]
    public void LoggingOutForgetsFriendsMessagesAndAvatars()
    {
        string me = Id(), ann = Id();
        Facebook(me, ann + ":Ann Lee");
        Start(4);
        // Ann posts one type 3, item 11 notification to me, so after the connect there is one
        // message.
        Post(ann, "method=SendNotified&fids=" + me + "&type=3&item=11&message=&sids=&id=0");
        Connect();
        Assert.Equal(1, Main.user.messages);

        Settings("buttonFacebook");
        Assert.True(Player.Click("FacebookLogout(Clone)/buttonConnect"));

        Assert.False(FB.IsLoggedIn);
        Assert.False(Main.user.isLoggedOn);
        Assert.Empty(FacebookInterface.Instance.friends);
        Assert.Equal(0, Main.user.messages);
        Assert.False(Avatar(5));
    }

    [Fact]
    public void TheInboxAcceptsALifeAndAnUnlockAndAcceptAllAnswersAnAsk()
    {
        string me = Id(), ann = Id(), bob = Id();
        Facebook(me, ann + ":Ann Lee," + bob + ":Bob Ray");
        // Lives start at 3, so accepting Ann's life shows as 4.
        Start(4, u => u.lives = 3);
        Post(ann, "method=SendNotified&fids=" + me + "&type=3&item=11&message=&sids=&id=0");
        Post(bob, "method=SendNotified&fids=" + me + "&type=3&item=10&message=&sids=&id=0");
        Post(bob, "method=SendNotified&fids=" + me + "&type=2&item=11&message=&sids=&id=0");
        Connect();

        Assert.True(Player.Click("messagesBlock"));
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<MessageItem>().Length);
        Assert.True(Player.Click("messageItem(Clone)/buttonAccept"));   // Ann's life
        // Two frames let the accepted life be applied before lives are read.
        Player.Frames(2);
        Assert.Equal(4, Main.user.lives);
        Assert.True(Player.Click("buttonAcceptAll"));                   // Bob's unlock and ask
        Settle();

        Assert.Equal(0, Main.user.messages);
        // Lives stay at 4, so neither Bob's unlock nor answering his ask adds a life.
        Assert.Equal(4, Main.user.lives);
        // The server inbox is read back as "[]", so accepted messages are removed there too.
        Assert.Equal("[]", Inbox(me));
        // Answering Bob's ask sends him the same type 3, item 11 notification that Ann sent me.
        Assert.Contains("\"sid\":\"" + me + "\",\"type\":3,\"item\":11", Inbox(bob));
    }

    [Fact]
    public void AskingFriendsForLivesSendsTheAskToTheTickedFriends()
    {
        string me = Id(), ann = Id(), bob = Id();
        Facebook(me, ann + ":Ann Lee," + bob + ":Bob Ray");
        // Two lives, so the lives popup offers to ask friends.
        Start(4, u => u.lives = 2);
        Connect();

        Player.Click("livesBlock");
        Assert.True(Player.Click("buttonAskIdle"));
        Assert.False(Player.Click("buttonSend"));                       // nobody ticked yet
        Assert.True(Player.Click("friendItem(Clone)/buttonPlusIdle"));  // Ann
        Assert.True(Player.Click("buttonSend"));
        Settle();

        Assert.Contains("\"sid\":\"" + me + "\",\"type\":2,\"item\":11", Inbox(ann));
        // Bob was not ticked, so his server inbox stays empty.
        Assert.Equal("[]", Inbox(bob));
        // The ask popup closes once the send has gone out.
        Assert.DoesNotContain(DialogManager.showList, d => d is AskForHelp);
    }

    [Fact]
    public void ConnectingSyncsProgressAndCoinsWithTheGameServer()
    {
        string me = Id(), ann = Id();
        Facebook(me, ann + ":Ann Lee");
        // The local history is 2000,500,500,500, and the other device stored eight scores of 900
        // with 500 coins.
        Start(4, u => u.levelsHistory = new List<long> { 2000, 500, 500, 500 });
        Post(me, "method=MobileSync&android=x&scores=900,900,900,900,900,900,900,900&coin=500");   // another device

        Connect();

        // best of both histories; the first sync from this install sends its coins (30) as the balance
        Assert.Equal(new long[] { 2000, 900, 900, 900 }, Main.user.levelsHistory.Take(4));
        // Merging keeps the higher score for each level (2000 beats 900, 900 beats 500) and keeps
        // the longer history, so there are 8 entries.
        Assert.Equal(8, Main.user.levelsHistory.Count);
        // The 500 coins posted from the other device are not taken on the first sync.
        Assert.Equal(30, Main.user.coins);
        // Ann's GetFriends call shows my history on the server starting at 2000, so the merged
        // history was written back.
        Assert.Contains("\"history\":[{\"scores\":2000", Post(ann, "method=GetFriends&sids=" + me + "&level=1&type=all"));

        // a later connect takes the server's balance
        Main.user.coins = 5;
        Settings("buttonFacebook");
        Player.Click("FacebookLogout(Clone)/buttonConnect");
        Connect();
        // The local 5 is replaced by the 30 that the first sync stored on the server.
        Assert.Equal(30, Main.user.coins);
    }

    [Fact]
    public void AServerThatDoesNotAnswerShowsNoInternet()
    {
        var server = new GameServer.Server();
        // Port 0 lets the operating system pick a free port, and the server stops at once, so
        // nothing answers at that URL.
        string url = server.Start(0);
        server.Stop();
        // The real server's URL is saved so the finally block can restore it for later tests.
        string running = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        Facebook(Id(), "");
        Start(4);
        // The URL is switched only after Start, so the boot used the real server and only the
        // connect hits the dead one.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
        try
        {
            Connect();
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", running);
        }

        Assert.False(Main.user.isLoggedOn);
        Assert.Equal(Localization.t("no_internet"), Assert.IsType<Alert>(DialogManager.showList.Last()).tf_text.text);
    }

    // ---- settings, help, tutorials, more games ---------------------------------------------------

    [Fact]
    public void MusicAndSoundSwitchOffAndOnFromTheSettingsPanelAndInGame()
    {
        // The prefs path is kept so the test can reboot later and read the saved settings.
        string prefs = Start(4);
        // buttonMusicOn turns music off when clicked.
        Settings("buttonMusicOn");
        Assert.False(Main.user.MusicSettings);

        Play();
        Assert.Equal("menu_music", SoundCollection.Instance.audioSource.clip.name);   // in-game music not started
        Assert.True(Player.Click("menu/buttonMusicOff"));
        Assert.True(Main.user.MusicSettings);
        Assert.StartsWith("ingame_music", SoundCollection.Instance.audioSource.clip.name);
        // Like the music button, buttonSoundOn switches sound off, so after on, off, on the sound
        // ends up off, as the reboot shows.
        Assert.True(Player.Click("menu/buttonSoundOn"));
        Assert.True(Player.Click("menu/buttonSoundOff"));
        Assert.True(Player.Click("menu/buttonSoundOn"));

        // Rebooting on the same prefs shows that both settings were saved.
        Scenes.Boot(prefs);
        Assert.True(Main.user.MusicSettings);
        Assert.False(Main.user.SoundSettings);
    }

    [Fact]
    public void HelpPagesGoNextAndPreviousRoundTheThreePages()
    {
        Start(4);
        Settings("buttonHelp");
        Help help = Assert.IsType<Help>(DialogManager.showList.Last());
        Assert.Equal("1/3", help.tf_buttonStepCount.text);

        Player.Click("buttonNext");
        Assert.Equal("2/3", help.tf_buttonStepCount.text);
        // From page 2, the first Previous goes to page 1 and the second wraps round to page 3; the
        // frame lets the page count text update.
        Player.Click("buttonPrevious");
        Player.Click("buttonPrevious");
        Player.Frames(1);
        Assert.Equal("3/3", help.tf_buttonStepCount.text);
        // From page 3, Next wraps round to page 1.
        Player.Click("buttonNext");
        Player.Frames(1);
        Assert.Equal("1/3", help.tf_buttonStepCount.text);
    }

    [Fact]
    public void LevelOneTutorialAllowsOnlyItsSwapThenATapAndIsRemembered()
    {
        // A new prefs file means a first start, which goes straight into level 1 and its tutorial
        // within the 8 seconds.
        string prefs = NewPrefs();
        Scenes.Boot(prefs);
        Player.Seconds(8);

        Assert.Contains(Tutorial.Instance, DialogManager.showList);
        Assert.Equal("Matched pieces disappear and new ones fall in.",   // the portrait popup's text
            GameObject.Find("step1/tf_discriptionVertical").GetComponent<UnityEngine.UI.Text>().text);
        // The step's own cells have no shadow, so (5, 7) is open and (0, 0) is shadowed.
        Assert.True(Shadowed(0, 0));
        Assert.False(Shadowed(5, 7));
        Assert.False(Player.Click("ball_0_0"));          // cells outside the step take no tap
        // Swapping (5, 7) with (5, 8) is the one move the step allows.
        Player.Click("ball_5_7");
        Player.Click("ball_5_8");
        Player.Frames(30);
        Assert.Single(Events("Match"));                  // the engine took the swap
        // After the swap, the tutorial waits for a tap on its popup, which ends it.
        Assert.True(Globals.tutorialTapStep);
        Assert.True(Player.Click("Tutorial/popupBG"));

        Assert.DoesNotContain(Tutorial.Instance, DialogManager.showList);
        Assert.False(Globals.tutorialTapStep);
        // Quitting saves the prefs, and the reboot shows level 1 recorded as a finished tutorial.
        Player.Quit();
        Scenes.Boot(prefs);
        Assert.Equal(new List<int> { 1 }, Main.user.tutorial);
    }

    [Fact]
    public void TutorialBackAsksToLeaveAndSkipEndsItAsDoneAndFreesTheBoard()
    {
        Scenes.Boot(NewPrefs());
        Player.Seconds(8);
        // Escape during the tutorial asks whether to leave; No keeps the tutorial on top.
        Player.PressKey(KeyCode.Escape);
        Player.Frames(1);
        Assert.True(Player.Click("btnNo"));
        Assert.Equal(Tutorial.Instance, DialogManager.showList.Last());

        Assert.True(Player.Click("popupVertical/buttonSkip"));

        Assert.DoesNotContain(Tutorial.Instance, DialogManager.showList);
        Assert.Equal(new List<int> { 1 }, Main.user.tutorial);
        // After the skip, (0, 0) loses its shadow and takes a tap again.
        Assert.False(Shadowed(0, 0));
        Assert.True(Player.Click("ball_0_0"));
        // The analytics Tutorial event records "skip" under its "complite" parameter.
        Assert.Equal("skip", Events("Tutorial").Last()["complite"]);
    }

    [Fact]
    public void TutorialBoosterStepsWaitForTheirBoosterOnLevelStartAndInGame()
    {
        // level 18: the colour bomb, unlocked at 17, on LevelStart (under the start's offers)
        string prefs = Start(17, u => BoosterBomb.instance.count = 2);
        Assert.Contains(Tutorial.Instance, DialogManager.showList);
        Assert.True(LevelStart.Instance.gameObject.activeSelf);
        // Tapping the booster under the tutorial's shadow both selects it on LevelStart and ends
        // the step.
        Assert.True(Player.Click("shadow/Booster"));
        Assert.Contains(BoosterBomb.instance, LevelStart.Instance.selectedBoosters);
        Assert.DoesNotContain(Tutorial.Instance, DialogManager.showList);
        // The step is saved as done, so a reboot on the same prefs does not show it again.
        Scenes.Boot(prefs);
        Assert.DoesNotContain(Tutorial.Instance, DialogManager.showList);   // done: not again

        // level 5: the lollipop, unlocked at 4, in game
        Start(4, u => BoosterLolipop.instance.count = 1);
        Play();
        Assert.Contains(Tutorial.Instance, DialogManager.showList);
        // Start used a new prefs file, so this level's step is the only entry in the tutorial
        // list.
        Assert.True(Player.Click("boosters/shadow/boosterPrefab(Clone)"));
        Assert.True(Booster.activatedOne);
        Assert.Equal(new List<int> { 5 }, Main.user.tutorial);
    }

    [Fact]
    public void TheMoreGamesButtonShowsOnceChartboostHasLoadedThePageAndItsClickShowsIt()
    {
        Start(4);

        // Show lists what is on screen; the More Games button appears there once the page is
        // loaded.
        Assert.Contains("buttonMoreGame [button]", Player.Show());
        Assert.True(Player.Click("buttonMoreGame"));
        // MoreGamesShown counts how many times the page was shown.
        Assert.Equal(1, Chartboost.MoreGamesShown);
    }

    // ---- ads, analytics, debug tools -------------------------------------------------------------

    [Fact]
    public void AWinShowsAnInterstitial()
    {
        // Five levels are played, so the game is on level 6, past the level-five limit for
        // interstitials.
        Start(5);
        Play();
        // winLevel is the debug tools' instant win; the 5 seconds let the win sequence and the ad
        // run.
        Player.Click("winLevel");
        Player.Seconds(5);
        Assert.Equal(1, AppLovin.InterstitialsShown);
    }

    [Fact]
    public void AdsNoInterstitialBeforeLevelFiveOrForAPayerAndNoFreeLivesVideoBeforeLevelThree()
    {
        // With one level played, the game is on level 2, so the free-lives video button can't be
        // clicked; two lives make the lives popup open.
        Start(1, u => u.lives = 2);
        Player.Click("livesBlock");
        Assert.False(Player.Click("GetMoreLives(Clone)/buttonAds"));
        Player.Click("GetMoreLives(Clone)/buttonClose");
        Play();
        Player.Click("winLevel");
        Player.Seconds(5);
        Assert.Equal(0, AppLovin.InterstitialsShown);

        // Level 6 again, but a paying player gets no interstitial.
        Start(5, u => u.Pays = true);
        Play();
        Player.Click("winLevel");
        Player.Seconds(5);
        Assert.Equal(0, AppLovin.InterstitialsShown);
    }

    [Fact]
    public void TheEventsOfAPlayedLevelReachDevtodev()
    {
        Start(5);
        Play();
        Player.Click("winLevel");
        Player.Seconds(5);

        Assert.Equal(SystemInfo.deviceModel, Events("enterGame").Single()["modelDevice"]);
        // Five levels are played, so the level played and levelled up to is 6.
        Assert.Equal(6, Events("Play_Level").Single()["level"]);
        Assert.Equal(3, Events("Level_Win").Single()["stars"]);
        Assert.Equal(6, Events("LevelUp").Single()["level"]);
        Assert.Equal("level_complete", Events("Show_Int").Single()["event"]);
        Assert.Equal("portrait", Events("Track_Orientation").Single()["orientation"]);
        Assert.Empty(DevToDev.Analytics.Buffered.Where(e => e.Name == "Level_Win"));   // flushed at once
    }

    [Fact]
    public void LeavingAPuzzleDropLevelReportsItsPuzzleDropsStillToCollect()
    {
        // Eleven levels are played, so this is level 12, the puzzle-drop level.
        Start(11);
        Play();
        Player.PressKey(KeyCode.Escape);
        Player.Frames(1);
        Player.Click("btnYes");
        Player.Seconds(1);

        // The exit event reports the puzzle drops not yet collected as "pd:2".
        Assert.Equal("pd:2", Events("Level_Exit").Single()["target1"]);
    }

    [Fact]
    public void AnalyticsAnEventWithALevelThatIsNoNumberIsNotSent()
    {
        // Runs without booting a game; the count with a numeric level is the baseline.
        EventAnalysis.Events("Match", "level", "12", "count_match", "1");
        int sent = Events("Match").Count;

        EventAnalysis.Events("Match", "level", "twelve", "count_match", "1");

        // The count is unchanged, so the event with level "twelve" was neither sent nor buffered.
        Assert.Equal(sent, Events("Match").Count);
    }

    [Fact]
    public void DebugPanelSetsProgressWinButtonWinsAndContextMenusResetAndOpenAll()
    {
        Start(5);
        Play();

        MainGameVertical.Instance.inputField.text = "20";   // typed into the debug panel
        // The debug panel's play button sets the history to the typed count, 20 entries.
        Assert.True(Player.Click("MainGameVertical(Clone)/buttonPlayLevel"));
        Assert.Equal(20, Main.user.levelsHistory.Count);
        // The new entry for level 20 (index 19) is that level's first star threshold.
        Assert.Equal(LevelsData.getLevel(20).scoresStars[0], Main.user.levelsHistory[19]);
        Assert.True(Player.Click("winLevel"));
        Player.Seconds(5);
        Assert.Contains(DialogManager.showList, d => d is LevelCompleted);
        // The debug win on level 6 stores 1000000 as its score at index 5.
        Assert.Equal(1000000, Main.user.levelsHistory[5]);

        ContextMenu("ResetAllProgress");
        Assert.Empty(Main.user.levelsHistory);
        // The menu methods are found by their ContextMenu attribute text and run on
        // GameMain.Instance.
        ContextMenu("OpenAllHistory");
        Assert.Equal(GameConfig.LEVELS_COUNT, Main.user.levelsHistory.Count);
        // Opening all history also unlocks episodes 2 through 7.
        Assert.Equal(new List<int> { 2, 3, 4, 5, 6, 7 }, Main.user.unlockedEpisodes);
    }

    // ---- helpers ---------------------------------------------------------------------------------

    static int ids = Environment.TickCount & 0xffff;

    // A Facebook id no other test uses (the game server's players outlive a test).
    static string Id() => "9" + Interlocked.Increment(ref ids).ToString("D7");

    /// <summary>
    /// The friends string is a comma-separated list of "id:First Last" entries; an empty string
    /// means no friends.
    /// </summary>
    static void Facebook(string me, string friends)
    {
        Environment.SetEnvironmentVariable("FB_USER_ID", me);
        Environment.SetEnvironmentVariable("FB_FRIENDS", friends);
    }

    // A start with levelsDone levels played (seed: more saved state), the start's offers closed
    // over the level-start popup. Returns the prefs file.
    static string Start(int levelsDone, Action<AppUser> seed = null)
    {
        // The first boot creates the prefs file, and the history and seed are written into it
        // before Quit saves it.
        string prefs = NewPrefs();
        Scenes.Boot(prefs);
        // Each played level gets a score of 5000; for example, Start(4) writes four entries, so
        // the game continues at level 5.
        Main.user.levelsHistory = Enumerable.Repeat(5000L, levelsDone).ToList();
        seed?.Invoke(Main.user);
        Player.Quit();
        // The second boot starts from the saved state, as a returning player's start would.
        Scenes.Boot(prefs);
        CloseToLevelStart();
        return prefs;
    }

    static void CloseToLevelStart()
    {
        // Closes whatever popup is on top, using its name's buttonClose, until LevelStart or a
        // Tutorial is on top; after five tries it stops even if neither is reached.
        for (int i = 0; i < 5 && !(DialogManager.showList.Last() is LevelStart || DialogManager.showList.Last() is Tutorial); i++)
            Player.Click(DialogManager.showList.Last().name + "/buttonClose");
    }

    static void Play()
    {
        CloseToLevelStart();
        // Play on LevelStart, then 8 seconds for the board to load.
        Player.Click("buttonPlay");
        Player.Seconds(8);
    }

    static void Connect()
    {
        // Clicking the Facebook button starts the login, and Settle waits for the server calls
        // that follow.
        Settings("buttonFacebook");
        Settle();
    }

    // A button of the status bar's settings panel, the panel opened first if it is closed.
    static void Settings(string button)
    {
        // The sound settings object being active means the panel is already open, and a second
        // click on buttonSettings would close it.
        if (!StatusBar.Instance.soundSettings.gameObject.activeSelf) Player.Click("buttonSettings");
        Player.Click("settingsOn/" + button);
    }

    // Frames until the game's server requests are answered (they take real time).
    static void Settle()
    {
        // Runs at least two frames, then keeps going while requests are open, up to 500 frames
        // with 5 ms sleeps; one more frame lets the last answers be applied.
        for (int i = 0; i < 500 && (i < 2 || Http.Instance.nRequests > 0); i++)
        {
            Player.Frames(1);
            Thread.Sleep(5);
        }
        Player.Frames(1);
    }

    // What another player's client posts to the game server.
    static string Post(string sid, string form)
    {
        using (var client = new HttpClient())
        {
            // Every post carries a token, "fb" as the network and the player's SID ahead of the
            // method fields.
            var body = new StringContent("token=t&sns=fb&SID=" + sid + "&" + form, Encoding.UTF8, "application/x-www-form-urlencoded");
            // Blocks on .Result and returns the server's answer as text.
            return client.PostAsync(Environment.GetEnvironmentVariable("GAME_SERVER_URL"), body).Result.Content.ReadAsStringAsync().Result;
        }
    }

    static string Inbox(string sid)
    {
        string answer = Post(sid, "method=GetNotified");
        // Cuts from the first '[' to the last ']' inclusive; for "a[1]b", IndexOf gives 1 and
        // LastIndexOf gives 3, so the length is 3 and the result is "[1]".
        return answer.Substring(answer.IndexOf('['), answer.LastIndexOf(']') - answer.IndexOf('[') + 1);
    }

    /// <summary>
    /// The avatar counts as shown when the level chip's icon holder is active.
    /// </summary>
    static bool Avatar(int level) => GameObject.Find("levelChip" + level).GetComponent<LevelChip>().iconHolder.gameObject.activeSelf;

    /// <summary>
    /// A cell counts as shadowed when its cellshadow object is active.
    /// </summary>
    static bool Shadowed(int x, int y) => GameCell.GetCell(x, y).graphic.cellshadow.gameObject.activeSelf;

    /// <summary>
    /// Sent and buffered events are both searched, so a check passes whether or not the event was
    /// flushed; only their parameter dictionaries are returned.
    /// </summary>
    static List<Dictionary<string, object>> Events(string name) =>
        DevToDev.Analytics.Sent.Concat(DevToDev.Analytics.Buffered).Where(e => e.Name == name).Select(e => e.Params).ToList();

    // What the editor's context menu on GameMain runs.
    static void ContextMenu(string item) => typeof(GameMain).GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
        .Single(m => m.GetCustomAttributesData().Any(a => a.AttributeType == typeof(UnityEngine.ContextMenu) && (string)a.ConstructorArguments[0].Value == item))
        .Invoke(GameMain.Instance, null);
}
