/*
 * Survives scene loads and preloads an AppLovin interstitial. When a rewarded ad is approved, it
 * runs the pending EventAnalysis callback once, clears it and loads the next rewarded ad.
 */
using UnityEngine;

public class ApplovinListener : MonoBehaviour {

	void Start () {
        DontDestroyOnLoad(this);
        AppLovin.PreloadInterstitial ();
	}

    private void onAppLovinEventReceived(string ev)
    {
        if(ev == "REWARDAPPROVED" && EventAnalysis.AL_Callback != null)
        {
            EventAnalysis.AL_Callback();
            EventAnalysis.AL_Callback = null;
            AppLovin.LoadRewardedInterstitial();
        }
    }
}
