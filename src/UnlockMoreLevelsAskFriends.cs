/*
 * Dialog for the point where the completed-level count reaches the end of a locked episode.
 * InitInfo finds that episode's position in Map.Instance.blockers and then unlocks episode
 * position + 2 right away, through Reward or UnlockTimer depending on the stored ad counter. The
 * buttons offer a coin purchase of item 10 through BoosterOffer, a rewarded video, or asking
 * friends. Every unlock path adds to Main.user.unlockedEpisodes, saves and refreshes the map.
 * Instance creates the dialog lazily through Dialog.SetInstance, and DestroyDialog clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UnlockMoreLevelsAskFriends : Dialog
{
	private static UnlockMoreLevelsAskFriends _instance;

	public Image popupBG;
	public Button buttonEnter;
	public Text tf_buttonEnter;
	public Text tf_discription;
	public Text tf_discriptionUnlock;
	public Text tf_timer;

	public Button buttonBuyIdle;
	public Text textFieldPrice;
	public Image coin;
	public Text tf_title;
	public Text tf_buttonBuyIdle;
	private int currentEpisode;

	internal static SimpleTimer unlockMoreLevelsTimer;
	public static int AVATARS_COUNT = 3;

	/// <summary>
	/// Awake expects children named avatar1 to avatarN for this array's length and wires each to
	/// ShowAskForHelp; a missing child throws there.
	/// </summary>
	public Image[] avatars = new Image[AVATARS_COUNT];

	public static UnlockMoreLevelsAskFriends Instance
	{
		get
		{
			if (_instance == null)
				Dialog.SetInstance(out _instance);

			return _instance;
		}
	}

	public Button buttonAds;
	public Text tf_Ads;

	RectTransform temp_Btn_buy;
	RectTransform temp_Btn_ads;

    public override void Awake()
	{
		_instance = this;
		// The close button is found and all listeners are attached before base.Awake runs.
		buttonClose = transform.FindChild ("buttonClose").GetComponent<Button>();

		for (int i = 0; i < avatars.Length; i++)
		{
			transform.FindChild ("avatar" + (i + 1)).GetComponent<Button> ().onClick.AddListener (ShowAskForHelp);
		}

		buttonBuyIdle.onClick.AddListener(BuyEpisodeHandler);
		buttonEnter.onClick.AddListener(ShowAskForHelp);
        buttonClose.onClick.AddListener(CloseUnlockLevel);
		buttonAds.onClick.AddListener(ClickAds);

		base.Awake();

		GameEvents.OnLocanizationChanged += UpdateLocalization;
		UpdateLocalization();

		// These must be captured before DesableFreeAds, which moves one button onto the other's
		// position.
		temp_Btn_buy = buttonEnter.GetComponent<RectTransform>();
		temp_Btn_ads = buttonAds.GetComponent<RectTransform>();

		DesableFreeAds();
	}

    private void CloseUnlockLevel()
    {
		// The coin offer opens only while ShowUnlocker is true, and the flag flips on every close,
		// so the offer appears on alternate closes.
		if (OfferPopup.Instance.ShowUnlocker)
        {
			OfferPopup.Instance.InitInfo(OfferPopup.TypeOffer.Coins);
        }

		OfferPopup.Instance.ShowUnlocker = !OfferPopup.Instance.ShowUnlocker;
        
    }

	void ClickAds(){

		// The fourth argument is 1 minus the stored "open_location_ads" value divided by
		// COUNT_UNLOCK_REVIEW. With the key unset it defaults to that count, which gives 0. The
		// last argument is the number of sids in the current episode.
		EventAnalysis.videoAdsManager.ShowRewardVideo("open_location_ads", FreeEditionConfig.COUNT_UNLOCK_REVIEW, Reward, 1.0f - (float)PlayerPrefs.GetInt("open_location_ads", FreeEditionConfig.COUNT_UNLOCK_REVIEW)/(float)FreeEditionConfig.COUNT_UNLOCK_REVIEW, TypeAds.Test, Map.Instance.currentEpisode.sids.Count);

		// Example: a stored value of 5 and an episode with 3 sids shows the watch text followed by
		// 2.
		tf_Ads.text = Localization.t ("free_module_watch") + " " + (PlayerPrefs.GetInt ("open_location_ads", FreeEditionConfig.COUNT_UNLOCK_REVIEW) - Map.Instance.currentEpisode.sids.Count);
	}

    void Reward()
    {
        // Also called by InitInfo with no ad shown, which still logs the Show_Ads event.
        EventAnalysis.Events("Show_Ads", new string[] { "partner", EventAnalysis.videoAdsManager.currentAds.ToString(), "event", "Content Locker", "level", (Main.user.levelsHistory.Count + 1).ToString() });
        // The +2 offset matches the Contains check in InitInfo, so this episode will not be
        // offered again.
        Main.user.unlockedEpisodes.Add(currentEpisode + 2);
        Main.user.UnlockLocationTime = 0;
        buttonBuyIdle.interactable = true;
        LocalStorage.Save();
        Map.Instance.BlowCoins();
        Map.Instance.UpdateEpisodes();
        Map.Instance.UpdateLevelChips();
        DialogManager.HideDialog(this);
    }

	void DesableFreeAds(){

		// buttonEnter takes over the ad button's position, and the ad button is hidden from Awake
		// onward.
		temp_Btn_buy.anchoredPosition = temp_Btn_ads.anchoredPosition;
		buttonAds.gameObject.SetActive (false);
	}

	private void BuyEpisodeHandler()
	{
		SoundCollection.PlaySound("sound_click_button");
		// Disabled so the purchase cannot be sent twice. Fail or OnBuyEpisodeDone turn it back on,
		// or the check below does.
		buttonBuyIdle.interactable = false;
		EventAnalysis.Events("Content_Lock_Coins", new string[] {"episode", (Main.user.unlockedEpisodes.Count + 1).ToString()});
		
		BoosterOffer.Instance.BuyBoosterById(10, OnBuyEpisodeDone, Fail);
		// Checked after the purchase call: if the balance is below item 10's price, the button is
		// turned back on at once.
		if(Main.user.coins < ShopGoods.GetItemPrice(10))
			buttonBuyIdle.interactable = true;
	}

	void Fail(){
		
		buttonBuyIdle.interactable = true;
	}

	void OnFail()
	{
		buttonBuyIdle.interactable = true;
		Http.OnFail -= OnFail;
	}

	void OnBuyEpisodeDone()
	{
		EventAnalysis.Events("Content_Lock_Complete", new string[] {"episode", (Main.user.unlockedEpisodes.Count + 1).ToString()});
		Main.user.unlockedEpisodes.Add(currentEpisode + 2);
		Main.user.UnlockLocationTime = 0;
		buttonBuyIdle.interactable = true;
		LocalStorage.Save();
		Map.Instance.BlowCoins();
		Map.Instance.UpdateEpisodes();
		Map.Instance.UpdateLevelChips();
		DialogManager.HideDialog(this);
	}

	/// <summary>
	/// Performs the same unlock as a purchase, but keeps the dialog open and opens the next level's
	/// start screen after 3 seconds.
	/// </summary>
	public void SwapContentLocker(){
		EventAnalysis.Events("Content_Lock_Complete", new string[] {"episode", (Main.user.unlockedEpisodes.Count + 1).ToString()});
		Main.user.unlockedEpisodes.Add(currentEpisode + 2);
		Main.user.UnlockLocationTime = 0;
		buttonBuyIdle.interactable = true;
		LocalStorage.Save();

		Map.Instance.BlowCoins();
		Map.Instance.UpdateEpisodes();
		Map.Instance.UpdateLevelChips();

		// The level argument is computed now, not when the timeout fires.
		SimpleTimer.SetTimeout<int>(LevelStart.Instance.InitInfo, 3.0f, Main.user.levelsHistory.Count + 1);
	}

	private void ShowAskForHelp()
	{
        // The dialog closes first. Ask-for-help opens only when logged on; otherwise clicking just
        // closes.
        DialogManager.HideDialog(this);
		EventAnalysis.Events("Content_Lock_Complete", new string[] {"episode", (Main.user.unlockedEpisodes.Count + 1).ToString()});
		SoundCollection.PlaySound("sound_click_button");
		if(Main.user.isLoggedOn)
			AskForHelp.Instance.InitInfo(10);
	}

	public void UpdateLocalization()
	{
		tf_title.text = Localization.t("button_ask");
		tf_buttonEnter.text = Localization.t("button_ask");
		tf_buttonBuyIdle.text = Localization.t("button_buy");
		tf_discription.text = Localization.t("hint_ask_friends");
        tf_discriptionUnlock.text = Localization.t("hint_unlock_location");
	}

	void Update()
	{
		tf_timer.text = unlockMoreLevelsTimer.GetTimeString("HH:MM:SS");
	}

	public void InitInfo()
	{
		SimpleTimer.RemoveTimer(unlockMoreLevelsTimer);
		List <EpisodeUnlockItem> episodes = Map.Instance.episodes;
		// The completed-level count is an entry in blockers at the end of a locked episode. A replayed
		// episode end (the count past it, or its episode already open) unlocks nothing.
		currentEpisode = Map.Instance.blockers.IndexOf(Main.user.levelsHistory.Count);
		// Example: with blockers [20, 40] and 40 levels completed, currentEpisode is 1, and
		// episode 3 is checked and unlocked.
		if (currentEpisode < 0 || Main.user.unlockedEpisodes.Contains(currentEpisode + 2))
			return;
		// The episodes list is indexed by the same position as blockers.
		Map.Instance.currentEpisode = episodes[currentEpisode];

		tf_Ads.text = Localization.t ("free_module_watch") + " " + (PlayerPrefs.GetInt ("open_location_ads", FreeEditionConfig.COUNT_UNLOCK_REVIEW) - Map.Instance.currentEpisode.sids.Count);

		// Example: a stored value of 5 with 6 sids gives -1, so Reward unlocks directly. With 3
		// sids it gives 2, and UnlockTimer unlocks. Either way the episode opens.
		if (PlayerPrefs.GetInt ("open_location_ads", FreeEditionConfig.COUNT_UNLOCK_REVIEW) - Map.Instance.currentEpisode.sids.Count < 1) {

			Reward ();

		} else {
			UnlockTimer();
		}
	}

	/// <summary>
	/// Same unlock steps as OnBuyEpisodeDone, plus removing the unlock timer.
	/// </summary>
	private void UnlockTimer(){

		EventAnalysis.Events("Content_Lock_Complete", new string[] {"episode", (Main.user.unlockedEpisodes.Count + 1).ToString()});
		Main.user.unlockedEpisodes.Add(currentEpisode + 2);
		Main.user.UnlockLocationTime = 0;
		buttonBuyIdle.interactable = true;
		LocalStorage.Save();
		Map.Instance.BlowCoins();
		Map.Instance.UpdateEpisodes();
		Map.Instance.UpdateLevelChips();
		DialogManager.HideDialog(this);

		SimpleTimer.RemoveTimer(unlockMoreLevelsTimer);
	}

	public override void DestroyDialog()
	{
		GameEvents.OnLocanizationChanged -= UpdateLocalization;

		// Clearing the reference makes the next Instance access create a new dialog through
		// SetInstance.
		_instance = null;

		base.DestroyDialog();
	}
}
