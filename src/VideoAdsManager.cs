using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rewarded videos (through AppLovin). A reward may take several videos: the videos still to
/// watch are kept in a PlayerPrefs counter per offer, and the reward is paid through the caller's
/// callback once the last one has been watched.
/// </summary>
public class VideoAdsManager
{
    /// <summary>Videos are offered from this level on.</summary>
    private const int REWARD_LEVEL = 3;
    /// <summary>Rewards one game session may give; the last one raises OnMaxRewardSession.</summary>
    private const int MAX_REWARD_SESSION = 5;

    /// <summary>PlayerPrefs counter of each offer that can take more than one video.</summary>
    private static readonly Dictionary<string, string> counters = new Dictionary<string, string>
    {
        {"bank", "bank_ads"},
        {"offer_ads", "offer_ads"},
        {"out_of_lives", "lives_ads"},
        {"out_of_moves", "movies_ads"},
        {"open_location_ads", "open_location_ads"}
    };

    /// <summary>The network of the last video shown.</summary>
    public TypeAds currentAds = TypeAds.Applovin;

    private int rewardSessionCount = 0;

    public bool CanUseReward(int level)
    {
        return level >= REWARD_LEVEL && AppLovin.IsIncentInterstitialReady();
    }

    /// <summary>
    /// Shows one video of the reward placement. reviewCount is how many videos the reward takes,
    /// progress the fraction of them already watched (1 - counter / reviewCount) and helped what
    /// counts as watched besides videos (friends who helped to unlock an episode). Only AppLovin
    /// serves videos, whatever network type names.
    /// </summary>
    public void ShowRewardVideo(string placement, int reviewCount, Action onReward, float progress, TypeAds type = TypeAds.Test, int helped = 0)
    {
        EventAnalysis.AL_Callback = delegate { Watched(placement, reviewCount, onReward, progress, helped); };
        AppLovin.ShowRewardedInterstitial();
    }

    private void Watched(string placement, int reviewCount, Action onReward, float progress, int helped)
    {
        int watched = (int)Math.Round(progress * reviewCount) + 1;
        string counter;
        counters.TryGetValue(placement, out counter);

        if (watched + helped >= reviewCount)
        {
            // The next reward of this offer starts over.
            if (counter != null) PlayerPrefs.SetInt(counter, reviewCount);
            onReward();
            return;
        }

        PlayerPrefs.SetInt(counter, reviewCount - watched);
        if ((float)watched / reviewCount >= FreeEditionConfig.SHOW_PROGRESS)
        {
            Alert.Instance.ShowMessage(Localization.t("free_module_watch") + " " + (reviewCount - watched - helped));
        }
    }

    /// <summary>Counts a reward paid in this session.</summary>
    public void UpdateRewardSessionCount()
    {
        rewardSessionCount++;
        if (rewardSessionCount == MAX_REWARD_SESSION)
        {
            GameEvents.OnMaxRewardSession();
        }
    }
}
