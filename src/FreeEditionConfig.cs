/// <summary>
/// Rewards of the free edition, paid for with rewarded videos. A COUNT_*_REVIEW is how many videos
/// one reward takes; the videos still to watch are kept in PlayerPrefs (bank_ads, offer_ads,
/// lives_ads, movies_ads, open_location_ads) and start at that count.
/// </summary>
public class FreeEditionConfig
{
    public const int COUNT_BANK_REVIEW = 2;
    /// <summary>Coins the bank's video reward gives.</summary>
    public const int COUNT_COINS = 20;
    public const int COUNT_BOOSTERS_REVIEW = 2;
    public const int COUNT_LIVES_REVIEW = 1;
    public const int COUNT_MOVIES_REVIEW = 1;
    /// <summary>One video per friend that has not helped: 3 friends also unlock an episode.</summary>
    public const int COUNT_UNLOCK_REVIEW = 3;
    /// <summary>Above 0 the booster dialogs offer a booster for a video; 0 turns that off.</summary>
    public const int COUNT_PRIZE = 1;
    /// <summary>
    /// The least progress (fraction of a reward's videos already watched) that is shown to the
    /// player after a video.
    /// </summary>
    public const float SHOW_PROGRESS = 0.1f;
}
