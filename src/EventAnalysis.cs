using System;
using UnityEngine;

/// <summary>
/// Analytics and ads in one place: devtodev events go through the owned D2DController, app events
/// through Facebook, videos and interstitials through AppLovin. Paying players (Pays, also set by
/// the no-ads purchase) see no interstitials.
/// </summary>
public class EventAnalysis
{
    /// <summary>Interstitials are shown from this level on.</summary>
    private const int ADS_LEVEL = 5;

    private static D2DController d2d = new D2DController();

    public static VideoAdsManager videoAdsManager = new VideoAdsManager();

    /// <summary>
    /// Run once by ApplovinListener when AppLovin approves a rewarded video, then cleared.
    /// </summary>
    public static Action AL_Callback;

    /// <summary>Ball and type of the level's last pour, kept from the engine's "lastPour" event.</summary>
    public static string lastPourBall = string.Empty;
    public static string lastPourType = string.Empty;

    /// <summary>Fetches the first rewarded video; ApplovinListener fetches the next after each reward.</summary>
    public static void Init()
    {
        AppLovin.LoadRewardedInterstitial();
    }

    /// <summary>
    /// kv holds alternating names and values, e.g. Events("Play_Level", "level", "12", ...).
    /// </summary>
    public static void Events(string name, params string[] kv)
    {
        if (name == "lastPour")
        {
            lastPourBall = d2d.GetValue("ball", kv);
            lastPourType = d2d.GetValue("type", kv);
        }
        d2d.Events(name, kv);
    }

    /// <summary>A devtodev event without parameters.</summary>
    public static void SimpleEvent(string name)
    {
        DevToDev.Analytics.CustomEvent(name, new DevToDev.CustomEventParams());
    }

    /// <summary>A rewarded video paid its reward: partner is the ad network, placement the offer.</summary>
    public static void RewardSendEvent(string partner, string placement, string level)
    {
        Events("Show_Ads", "partner", partner, "reward", placement, "level", level, "mac", UnityMeltaviaSDK.Instance().mac_adress);
    }

    /// <summary>The session's start event with the device.</summary>
    public static void Login()
    {
        Events("enterGame", "typeDevice", SystemInfo.deviceType.ToString(), "modelDevice", SystemInfo.deviceModel, "mac", UnityMeltaviaSDK.Instance().mac_adress);
    }

    /// <summary>Fetches the first interstitial, once the saved game tells whether the player pays.</summary>
    public static void LoadAd()
    {
        if (!Main.user.Pays)
        {
            AppLovin.PreloadInterstitial();
        }
    }

    public static void EnterGame()
    {
        FacebookInterface.Instance.facebookController.EnterGame();
    }

    /// <summary>notExit is false when the player left the level through the exit button.</summary>
    public static void LevelFailed(int level, bool notExit)
    {
        if (notExit)
        {
            FacebookInterface.Instance.facebookController.LevelFailed(level);
        }
    }

    /// <summary>Called when a level has loaded: the interstitial for its end is fetched now.</summary>
    public static void CacheInterstitialAds(int level)
    {
        if (!Main.user.Pays && level >= ADS_LEVEL && !AppLovin.HasPreloadedInterstitial())
        {
            AppLovin.PreloadInterstitial();
        }
    }

    public static void LevelCompliteAds()
    {
        ShowInterstitial("level_complete");
    }

    /// <summary>The lives dialog was closed with no lives left.</summary>
    public static void NoLivesAds()
    {
        ShowInterstitial("no_lives");
    }

    private static void ShowInterstitial(string place)
    {
        int level = Main.user.GetCurrentLevelInHistory;
        if (!Main.user.Pays && level >= ADS_LEVEL && AppLovin.HasPreloadedInterstitial())
        {
            AppLovin.ShowInterstitial();
            Events("Show_Int", "level", level.ToString(), "partner", TypeAds.Applovin.ToString(), "event", place, "mac", UnityMeltaviaSDK.Instance().mac_adress);
        }
    }

    /// <summary>The bank was closed without buying or watching anything.</summary>
    public static void BankClose()
    {
        SimpleEvent("Bank_Close");
    }

    public static void TrackOrientation()
    {
        Events("Track_Orientation", "orientation", Screen.width > Screen.height ? "landscape" : "portrait",
            "typeDevice", SystemInfo.deviceType.ToString(), "modelDevice", SystemInfo.deviceModel, "mac", UnityMeltaviaSDK.Instance().mac_adress);
    }

    /// <summary>
    /// Called before the win is written to the history: the first win of the player's newest
    /// level is a level-up.
    /// </summary>
    public static void TrackWinLevel(int level)
    {
        if (level > Main.user.levelsHistory.Count)
        {
            Events("levelUp", "level", level.ToString(), "balance", Main.user.coins.ToString());
        }
    }
}
