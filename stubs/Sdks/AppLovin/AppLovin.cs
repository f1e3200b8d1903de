// Stand-in for the AppLovin Unity plugin (legacy static API): ads are filled once loaded; a shown rewarded video plays through the next frame, then sends "REWARDAPPROVED" to the ApplovinListener object as the plugin does.
using UnityEngine;

public class AppLovin
{
    static bool interstitialLoaded, rewardedLoaded;

    // Ads shown, for tests.
    public static int InterstitialsShown, RewardedVideosShown;

    public static void PreloadInterstitial() { interstitialLoaded = true; }

    public static bool HasPreloadedInterstitial() { return interstitialLoaded; }

    // An interstitial stays loaded after it is shown (the next one is preloaded).
    public static void ShowInterstitial()
    {
        if (interstitialLoaded) InterstitialsShown++;
    }

    public static void LoadRewardedInterstitial() { rewardedLoaded = true; }

    public static bool IsIncentInterstitialReady() { return rewardedLoaded; }

    // A rewarded video plays once per load.
    public static void ShowRewardedInterstitial()
    {
        if (!rewardedLoaded) return;
        rewardedLoaded = false;
        RewardedVideosShown++;
        new GameObject("AppLovinRewardedVideo").AddComponent<AppLovinRewardedVideo>();
    }
}

// The video on screen: at its end (its first frame update) the reward goes to the listener and the video closes.
class AppLovinRewardedVideo : MonoBehaviour
{
    void Update()
    {
        GameObject listener = GameObject.Find("ApplovinListener");
        if (listener != null) listener.SendMessage("onAppLovinEventReceived", "REWARDAPPROVED");
        Destroy(gameObject);
    }
}
