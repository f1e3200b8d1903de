/*
 * Runs the app's start-up in Start. Subsystems and local storage are initialized, a life is
 * deducted if the previous session was left active, the three TextAsset configs are parsed, and
 * the map and welcome screen are prepared. On the first launch, level 1 starts directly and the
 * welcome dialog is hidden once the game reports it is initialized; on later launches, start-up
 * goes through Welcome.Play. Pause and quit update episode unlocks and life notifications, and the
 * static user is read and changed throughout.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using com.nova.core.gameEngine.events.field.endGame;

public class Main : MonoBehaviour
{
    private int frame;

    public static AppUser user = new AppUser();

    public TextAsset shopData;
    public TextAsset progressivData;
    public TextAsset matchesData;

    public bool init = false;

	void Start ()
	{
        Application.targetFrameRate = 60;
        FacebookInterface.Instance.Initialize();
        Booster.Initialize();
        GameEvents.Initialize();
        EventAnalysis.Init();
        Scores.Initialize();

        LocalStorage.Load();

        IOSNotifications.EnableLocalNotificationIOS8();
        Notifications.RemoveNotification();

        // A session still flagged as active at start-up costs one life, and the flag is cleared.
        if (user.hasActiveSession)
        {
            user.hasActiveSession = false;
            user.lives--;
        }

        // init holds back the life notifications in OnApplicationPause and OnApplicationQuit until
        // start-up has reached this point.
        init = true;

        CheckEpisodes();

        ShopGoods.Initialize(new JSONObject(shopData.ToString()));
        ProgressivGoods.Initialize(new JSONObject(progressivData.ToString()));
        MatchesConfig.Initialize(new JSONObject(matchesData.ToString()));

        GameEvents.OnFirstConnect += OnFirstConnectHandler;
        GameEvents.OnLocanizationChanged();
        LocalStorage.Save();

        Map.Instance.UpdateLevelChips();
        Map.Instance.UpdateEpisodes();
        Map.Instance.ShowDailyBonusButtonInStart();
        Map.Instance.SetFocus(user.levelsHistory.Count);
        Welcome.Instance.InitInfo();

        EventAnalysis.Login();
        EventAnalysis.LoadAd();

        EventSystem.current.SendMessage("Update");

        InitializeAnimators.Initialize();
        MeltaviaTrackingController.SendEnterGame();
        try
        {

            Welcome.Instance.HideButton(false);
            // The FirstInstallGame key marks that the first-launch path has run. It is written
            // before level 1 is set up, so later launches take the Welcome.Play path even if that
            // setup threw.
            if (!PlayerPrefs.HasKey("FirstInstallGame"))
            {
                Globals.EndLevel = 1;
                Globals.gameType = GameType.PreGame;
                PlayerPrefs.SetInt("FirstInstallGame", 0);
                Globals.ShowAnimation = true;
                Globals.gameType = GameType.InGame;
                GameLevel.Initialize(1);
                LevelPreloaderAnimation.Instance.ShowLoader();
                // As LevelStart's Play does: the HUDs are there before the level sets its moves.
                Globals.field.DestroyObject();
                Globals.field.Initialize(1);
                // HideMain unsubscribes itself, so it runs once for this level start.
                GameEvents.OnGameInitialized += HideMain;

                FreeGold.Instance.InitInfo();
                // Loading time is the difference between two Unix-second values.
                EventAnalysis.Events("unic_loading", new string[]{
                "time", ((Main.GetUnixTime() - Globals.start_load)).ToString() ,
                "ident", MeltaviaTrackingController.GetId() ,
                "versionOS", MeltaviaTrackingController.GetVersion()
                });
            }
            else
            {
                Welcome.Instance.Play();
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
        }

        // -1 and an empty string mark install data not yet recorded; each is filled once and then
        // saved.
        if (user.DayInstall == -1)
        {
            user.DayInstall = System.DateTime.Now.DayOfYear;
        }
        if (user.DateInstall == string.Empty)
        {
            user.DateInstall = System.DateTime.Now.ToString();
        }
        LocalStorage.Save();
        OfferPopup.Instance.InitButton();
	}

    void HideMain()
    {
        DialogManager.HideDialog(Welcome.Instance);
        Welcome.Instance.DestroyDialog();
        GameEvents.OnGameInitialized -= HideMain;
        // The StartLevel_1 key limits the two first-play analytics events to a single send per
        // preferences store.
        if (!PlayerPrefs.HasKey("StartLevel_1"))
        {
            EventAnalysis.Events("Unic_Play_Level", new string[]{
            "level", "1",
            "install", System.DateTime.Now.ToString(),
            "ident", MeltaviaTrackingController.GetId() ,
            "versionOS", MeltaviaTrackingController.GetVersion()
            });
            EventAnalysis.Events("unic_finish_loading", new string[]{
            "time", ((Main.GetUnixTime() - Globals.start_load)).ToString() ,
            "ident", MeltaviaTrackingController.GetId() ,
            "versionOS", MeltaviaTrackingController.GetVersion()
            });
            PlayerPrefs.SetInt("StartLevel_1", 1);
            Globals.unic_start = true;
        }
    }

    void OnFirstConnectHandler()
    {
        // Keyed by the Facebook user id, so each account gets the three lollipop boosters once.
        if (!PlayerPrefs.HasKey("FirstInstal_" + FB.UserId))
        {
            BoosterLolipop.instance.count += 3;
            BoosterLolipop.instance.UpdateCount();
            PlayerPrefs.SetInt("FirstInstal_" + FB.UserId, 0);
        }
    }

    void OnApplicationPause(bool paused)
    {
        // Notifications are cleared on both pause and resume. Life notifications are scheduled
        // again only when pausing, and only after start-up has finished.
        Notifications.RemoveNotification();
        Map.Instance.checkDailyBonus();
        if (paused)
        {
            CheckEpisodes();
            if (init)
            {
                user.lives = user.lives;
                user.AllLifeNotif();
                user.LifeRestoreNotif();
            }
        }
        DevToDev.Analytics.SendBufferedEvents();
    }

    void OnApplicationQuit()
    {
        Notifications.RemoveNotification();
        Map.Instance.checkDailyBonus();
        CheckEpisodes();
        if (init)
        {
            user.lives = user.lives;
            user.AllLifeNotif();
            user.LifeRestoreNotif();
        }

        DevToDev.Analytics.SendBufferedEvents();
        DevToDev.Analytics.EndSession();
    }

    void CheckEpisodes()
    {
        // A day is 86400 seconds. Once a day has passed since UnlockLocationTime and the
        // played-level count is an episode end other than 10, the next episode number is unlocked.
        // With end levels 10, 25 and 40 and 25 levels played, index 1 gives episode 2. Duplicates
        // are skipped, and lastLoginTime is always updated.
        var day = 24 * 60 * 60;
        if (user.UnlockLocationTime != 0 && (Main.GetUnixTime() - user.UnlockLocationTime) >= day)
        {
            if (Map.Instance.episodeEndLevels.Contains(user.levelsHistory.Count) && user.levelsHistory.Count != 10)
            {
                var i = (Map.Instance.episodeEndLevels.IndexOf(user.levelsHistory.Count) + 1);
                if (!user.unlockedEpisodes.Contains(i))
                {
                    user.unlockedEpisodes.Add(i);
                }
            }
        }
        user.lastLoginTime = GetUnixTime();
    }

    void Update()
    {
        // Escape is ignored until the welcome dialog is destroyed and while a level is loading.
        // Otherwise it closes a dialog if any is shown, or opens the exit popup.
        if (Input.GetKeyDown(KeyCode.Escape) && Welcome.Instance.destroy && !LevelPreloaderAnimation.Instance.Loading)
        {
            if (DialogManager.showList.Count > 0)
            {
                DialogManager.ClickCloseDialog();
            }
            else
            {
                ExitGamePopup.Instance.InitInfo();
            }
        }
    }

    public static int GetUnixTime()
    {

        // Whole seconds since the Unix epoch, truncated to int.
        return (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
    }

    public static IMainGame GetMenuRelativeOrientation()
    {
        // Returns the horizontal game view while it is active, otherwise the vertical one.
        if (MainGame.Instance.gameObject.activeSelf)
        {
            return MainGame.Instance;
        }
        else
        {
            return MainGameVertical.Instance;
        }
    }
}
