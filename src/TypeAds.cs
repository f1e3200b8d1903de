/// <summary>
/// Enumerates six ad network choices, one of them a test option.
/// </summary>
public enum TypeAds {

	Test,

	Chartboost,

	Applovin,

	UnityAds,

	MediaBrix,

	Vungle
}
