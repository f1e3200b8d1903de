/*
 * Out-of-lives popup with three ways to recover. The player can buy a full refill (shop item 12),
 * watch a reward video for one life, or ask Facebook friends. Awake wires the buttons and saves
 * the buy and ads buttons' home positions. InitInfo opens the popup only when lives are below the
 * maximum; first, SetAdsButton decides whether the video option is shown. It hides that option
 * once the ads manager refuses a reward, after a max-reward session event, or after a pay-change
 * event. While the dialog is active, the refill countdown is redrawn every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetMoreLives : Dialog
{

    private static GetMoreLives _instance;

    public Image popupBG;

    public Button buttonAskIdle;
    public Button buttonMoreLives;
    public Text textFieldAsk;
    public Text textFieldLeftTime;

    public Text tf_minutes;
    public Text tf_seconds;
    public Text textFieldTitle;

    public Text tf_price;
    public Image heart;

    public Text tf_free;
    public Button buttonAds;

    /// <summary>
    /// Anchored position the buy button moves to when the ads button is hidden, so the single
    /// remaining button sits centred.
    /// </summary>
    private Vector2 pos_btn_centr = new Vector2(249f, -500f);

    private RectTransform rectBuy;
    private RectTransform rectAds;
    private Vector3 defaultPositionBuy;
    private Vector3 defaultPositionAds;

    /// <summary>
    /// Tracks whether the ads button is currently hidden, so the hide and show methods move the
    /// buttons only on a real change and calling them twice is harmless.
    /// </summary>
    private bool disableAds;

    /// <summary>
    /// One-way flags: each handler sets its flag and unsubscribes itself, so after the first event
    /// the flag stays true for this instance and the ads option stays off.
    /// </summary>
    private bool maxReward;
    private bool changePay;

    public static GetMoreLives Instance
    {
        get
        {
            if (_instance == null)
            {
                SetInstance(out _instance);
            }

            return _instance;
        }
    }

    public override void Awake()
    {
        _instance = this;

        buttonClose = gameObject.transform.FindChild("buttonClose").gameObject.GetComponent<Button>();
        buttonClose.onClick.AddListener(OnClose);
        buttonAskIdle.onClick.AddListener(ShowAskFriends);

        base.Awake();

        buttonMoreLives.onClick.AddListener(BuyLivesHandler);
        buttonAds.onClick.AddListener(ClickVideoAds);

        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();

        rectBuy = buttonMoreLives.GetComponent<RectTransform>();
        rectAds = buttonAds.GetComponent<RectTransform>();
        // Captured after Awake's setup so ActiveFreeAds can put the buy button back where the
        // layout placed it.
        defaultPositionBuy = rectBuy.anchoredPosition;
        defaultPositionAds = rectAds.anchoredPosition;

        GameEvents.ChangePay += ChangePayHandler;
        GameEvents.OnMaxRewardSession += OnMaxRewardSessionHandler;
    }

    private void OnClose()
    {
        Debug.Log("OnClose no lives = " + Main.user.lives);
        // The analytics event fires only when the dialog is closed with zero lives, not on other
        // closes.
        if (Main.user.lives == 0)
        {
            EventAnalysis.NoLivesAds();
        }
    }

    private void DesableFreeAds()
    {
        if (disableAds)
            return;
        disableAds = true;
        rectBuy.anchoredPosition = pos_btn_centr;
        rectAds.gameObject.SetActive(false);
    }

    private void ActiveFreeAds()
    {
        if (!disableAds)
            return;
        disableAds = false;

        buttonAds.gameObject.SetActive(true);
        rectBuy.anchoredPosition = defaultPositionBuy;
    }

    private void OnMaxRewardSessionHandler()
    {
        maxReward = true;
        GameEvents.OnMaxRewardSession -= OnMaxRewardSessionHandler;
    }

    private void ChangePayHandler()
    {
        changePay = true;
        GameEvents.ChangePay -= ChangePayHandler;
    }

    private void ClickVideoAds()
    {
        // The fourth argument is 1 minus the stored "lives_ads" count divided by
        // COUNT_LIVES_REVIEW. With no stored value it defaults to the full count and gives 0; with
        // a count of 3 and a stored 1, it gives 1 - 1/3 ≈ 0.667.
        EventAnalysis.videoAdsManager.ShowRewardVideo("out_of_lives", FreeEditionConfig.COUNT_LIVES_REVIEW, Reward, 1.0f - (float)PlayerPrefs.GetInt("lives_ads", FreeEditionConfig.COUNT_LIVES_REVIEW) / (float)FreeEditionConfig.COUNT_LIVES_REVIEW, TypeAds.Test, 0);
    }

    private void Reward()
    {
        EventAnalysis.RewardSendEvent(EventAnalysis.videoAdsManager.currentAds.ToString(), "out_of_lives", Main.user.GetCurrentLevelInHistory.ToString());
        // A watched video grants exactly one life, which may still leave the player below the
        // maximum, unlike a purchase, which fills up to maxLives.
        Main.user.lives++;
        DialogManager.HideDialog(this);
        EventAnalysis.videoAdsManager.UpdateRewardSessionCount();
    }

    private void BuyLivesHandler()
	{
		SoundCollection.PlaySound("sound_click_button");
		// Disabled to block double purchases; OnBuySuccess, Fail and OnFail each turn it back on.
		buttonMoreLives.interactable = false;

        EventAnalysis.Events("Lives_Refill", new string[] { "level", Main.user.GetCurrentLevelInHistory.ToString() });
		// A user with a login id first syncs coins with the server and buys only inside the
		// callback. OnFail is attached for the length of that request and detached again on
		// success, so a network failure re-enables the button.
		if (Main.user.lastLoginId != string.Empty) {
			Http.OnFail += OnFail;
			ServerAPI.SyncCoin (json => 
                {
			        ServerData.StartGame (json);
                    Http.OnFail -= OnFail;
                    BoosterOffer.Instance.BuyBoosterById(12, OnBuySuccess, Fail);
                });
		} else {
			
            BoosterOffer.Instance.BuyBoosterById(12, OnBuySuccess, Fail);
		}

		// Runs right after the purchase starts rather than when it finishes. If the user can't
		// afford item 12, the button is usable again at once, without waiting for a callback.
		if (Main.user.coins < ShopGoods.GetItemPrice(12)) {
			buttonMoreLives.interactable = true;
		}
	}

	private void OnBuySuccess(){
		Main.user.lives = Main.user.maxLives;
		buttonMoreLives.interactable = true;

		DialogManager.HideDialog(this);
		DialogManager.HideDialog(Instance);
	}

	private void Fail(){
		buttonMoreLives.interactable = true;
	}

	private void ShowAskFriends()
	{
		SoundCollection.PlaySound("sound_click_button");

        if (Main.user.isLoggedOn)
        {
            // The ask-friends dialog opens only for logged-in users, but this popup hides in
            // either case, so a guest just sees it close.
            AskForHelp.Instance.InitInfo(11);
        }

        DialogManager.HideDialog(this);
	}

	private void Update()
	{
		// Refreshes the countdown every frame while a lives timer exists; with no timer the
		// previous text stays.
		if (Main.user.livesTimer != null)
		{
			tf_minutes.text = Main.user.livesTimer.GetTimeString("MM");
			tf_seconds.text = Main.user.livesTimer.GetTimeString("SS");
		}
	}

	internal void InitInfo()
	{
		// With full lives the call returns before anything is shown, so the price and ads button
		// are left as they were.
		if (Main.user.lives >= Main.user.maxLives) {
			return;
		}
        SetAdsButton();
		SoundCollection.PlaySound("sound_click_button");
        
		// Reads the price from the item package table; ShopGoods must have been initialized, with
		// id 12 present, before this runs.
		tf_price.text = ShopGoods.GetItemPrice(12).ToString();
		DialogManager.ShowDialog(this);
    }

    private void SetAdsButton()
    {
        if (!EventAnalysis.videoAdsManager.CanUseReward(Main.user.GetCurrentLevelInHistory) || maxReward || changePay)
        {
            DesableFreeAds();
        }
        else
        {
            ActiveFreeAds();
        }
    }

    public void OnFail()
	{
		buttonMoreLives.interactable = true;
		Http.OnFail -= OnFail;
	}

	public void UpdateLocalization()
	{
        tf_free.text = Localization.t("free_module_free");
        textFieldAsk.text = Localization.t("button_ask_lives");
        transform.Find("tf_buttonTime").GetComponent<Text>().text = Localization.t("getMoreLives_time");
        textFieldTitle.text = Localization.t("getMoreLives_title");
    }

    public override void DestroyDialog()
    {
        GameEvents.OnLocanizationChanged -= UpdateLocalization;
        _instance = null;
        base.DestroyDialog();
    }
}
