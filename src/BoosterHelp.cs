/*
 * Offers one randomly chosen booster for coins before a level starts. InitInfo rolls a number to
 * choose among three boosters, fills the price, multiplier and icon from ShopGoods and shows the
 * dialog, or goes straight to LevelStart when no booster is unlocked. A purchase spends coins,
 * adds COUNT_BOOST boosters and shows BoosterBought, and opens the Bank instead when coins are
 * short. A reward-video button, hidden in Awake, grants the shop item's free count instead.
 * Closing returns to LevelStart for the current level.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

public class BoosterHelp : Dialog {
    private static BoosterHelp _instance;

    public Image popupBG;
    public Text tf_title;
    public Text tf_price;
    public Button buttonBuyIdle;
    public Text tf_buttonBuy;
    public Text tf_multiplier;
    public Image boosterHolder;
    public Image icon;

    private Booster booster;

    /// <summary>
    /// Number of boosters added by a coin purchase and passed on to BoosterBought.
    /// </summary>
    private const int COUNT_BOOST = 3;

    //----------------------Buttin Video---------------
    public Button buttonAds;
    public Text tf_Ads;
    RectTransform temp_Btn_buy, temp_Btn_ads;
    /// <summary>
    /// Buy-button positions used by SetAdsButton: centred when the ad button is hidden, shifted
    /// right when it is shown.
    /// </summary>
    private Vector2 pos_btn_right = new Vector2(345, -387), pos_btn_centr = new Vector2(268, -387);
    //--------------End Buttin Video-------------------

    public static BoosterHelp Instance {
        get {
            if (_instance == null) {
                SetInstance(out _instance);
            }
            return _instance;
        }
    }

    override public void Awake() {
        _instance = this;
        buttonClose = transform.FindChild("buttonClose").GetComponent<Button>();
        buttonClose.onClick.AddListener(Close);
        buttonBuyIdle.onClick.AddListener(Buy);
        
        //Video
        buttonAds.onClick.AddListener(ClickVideoAds);
        
        base.Awake();

        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
        
        //Video
        temp_Btn_buy = buttonBuyIdle.GetComponent<RectTransform>();
        temp_Btn_ads = buttonAds.GetComponent<RectTransform>();
        // This runs after UpdateLocalization, so the literal "Free" stays until the next language
        // change.
        tf_Ads.text = "Free";
        DesableFreeAds();
    }
    
    void Close() {
        SoundCollection.PlaySound("sound_click_button");
        // Reopening LevelStart means that declining the offer still leads into the level.
        LevelStart.Instance.InitInfo(GameLevel.current.id);
    }

    void Buy() {
        buttonBuyIdle.interactable = false;
        SoundCollection.PlaySound("sound_click_button");
        Pay();
    }

    //-----------------------------Video----------------------------------
    void ClickVideoAds()
    {
        // The progress fraction works as in the Bank, but with the PlayerPrefs key "offer_ads": a
        // count of 4 and a stored 1 give 0.75.
        EventAnalysis.videoAdsManager.ShowRewardVideo("offer_ads", FreeEditionConfig.COUNT_BOOSTERS_REVIEW, Reward, 1 - (float)PlayerPrefs.GetInt("offer_ads", FreeEditionConfig.COUNT_BOOSTERS_REVIEW) / (float)FreeEditionConfig.COUNT_BOOSTERS_REVIEW);
    }

    void Reward()
    {
        EventAnalysis.Events("Show_Ads", "partner", EventAnalysis.videoAdsManager.currentAds.ToString(), "event", booster.type.ToString(), "level", (Main.user.levelsHistory.Count + 1).ToString());
        // The video reward uses the shop item's count_free rather than COUNT_BOOST, and shows that
        // same amount in BoosterBought.
        booster.AddBoost(ShopGoods.GetItemById(booster.id).count_free, "boosterHelpAds");
        booster.UpdateCount();
        buttonBuyIdle.interactable = true;
        DialogManager.HideDialog(this);
        BoosterBought.Instance.InitInfo(booster, ShopGoods.GetItemById(booster.id).count_free);
    }

    void DesableFreeAds()
    {
        Vector2 pos_left = temp_Btn_ads.anchoredPosition;
        Vector2 pos_right = temp_Btn_buy.anchoredPosition;

        buttonAds.gameObject.SetActive(false);

        // The buy button moves to the x midpoint between the two buttons, at the ad button's y.
        // For example, ad x 200 and buy x 340 give 270. A second call would average again from the
        // already moved position.
        temp_Btn_buy.anchoredPosition = new Vector2((pos_left.x + pos_right.x)/2, pos_left.y);
    }
    //----------------------------End Video-------------------------------

    void Pay() {
        // When coins are short, the buy button is re-enabled and the Bank opens with the caller
        // tag "BoosterHelp".
        if (Main.user.coins >= ShopGoods.GetItemPrice(booster.id)) {
            Main.user.SpentCoins(ShopGoods.GetItemPrice(booster.id), booster.type.ToString(), "boosterHelpBuy");
            booster.AddBoost(COUNT_BOOST, "boosterHelpBuy");
            DialogManager.HideDialog(this);
            LevelStart.Instance.InitInfo(GameLevel.current.id);
            BuyBoosterRespond();
        } else {
            buttonBuyIdle.interactable = true;
            Bank.Instance.InitInfo("BoosterHelp");
        }
    }

    public void BuyBoosters() {
        // OnFail is removed both in the success callback and in OnFail itself, so the handler does
        // not pile up on Http across requests.
        Http.OnFail += OnFail;
        ServerAPI.BuyItems(delegate (JSONObject json) {
            Http.OnFail -= OnFail;
            if (ServerData.BuyItemRespond(json)) {
                BuyBoosterRespond();
            }
        }, ShopGoods.GetItemById(booster.id).id);
    }

    public void OnFail() {
        buttonBuyIdle.interactable = true;
        Http.OnFail -= OnFail;
    }

    void BuyBoosterRespond() {
        EventAnalysis.Events("Buy_Booster_Success",  "level", GameLevel.current.id.ToString(), "name", booster.type.ToString(), "price", ShopGoods.GetItemPrice(booster.id).ToString());

        booster.UpdateCount();
        buttonBuyIdle.interactable = true;
        DialogManager.HideDialog(this);
        BoosterBought.Instance.InitInfo(booster, COUNT_BOOST);
    }


    public void UpdateLocalization() {
        tf_title.text = Localization.t("popup_booster_help_title");
        tf_buttonBuy.text = Localization.t("button_buy");
        tf_Ads.text = Localization.t("free_module_free");
    }

    public void InitInfo() {
        // A roll of 0.75 or above picks SweetTeeth if it is unlocked, and a roll in [0.5, 0.75)
        // picks Swap if it is unlocked. Anything else falls to Lolipop, so a roll of 0.8 with
        // SweetTeeth locked gives Lolipop, not Swap.
        float rnd = UnityEngine.Random.Range(0f, 1f);
        List<Booster> unlockBoosters = Booster.GetUnlockedBoosters(GameLevel.current.taskType, false);
        if (rnd >= 0.75f && unlockBoosters.Contains(BoosterSweetTeeth.instance)) {
            booster = BoosterSweetTeeth.instance;
        } else if (rnd >= 0.5f && rnd < 0.75f && unlockBoosters.Contains(BoosterSwap.instance)) {
            booster = BoosterSwap.instance;
        } else {
            booster = BoosterLolipop.instance;
        }

        // With no unlocked boosters the dialog never shows, and the flow goes straight to
        // LevelStart.
        if (unlockBoosters.Count != 0) 
        {
            tf_price.text = ShopGoods.GetItemById(booster.id).cost.ToString();
            tf_multiplier.text = "x" + ShopGoods.GetItemById(booster.id).count.ToString();
            booster.SetIcon(icon);
            DialogManager.ShowDialog(this);
        } else {
            LevelStart.Instance.InitInfo(GameLevel.current.id);
        }
    }
    
    void SetAdsButton()
    {
        // Returns with no change for paying users or when COUNT_PRIZE is not positive. Otherwise,
        // an ads_show of 0 hides the ad button and centres the buy button.
        if (Main.user.Pays || FreeEditionConfig.COUNT_PRIZE <= 0) return;
        
        if(ShopGoods.GetItemById(booster.id).ads_show == 0)
        {
            buttonAds.gameObject.SetActive(false);
            buttonBuyIdle.GetComponent<RectTransform>().anchoredPosition = pos_btn_centr;
        }else
        {
            buttonAds.gameObject.SetActive(true);
            buttonBuyIdle.GetComponent<RectTransform>().anchoredPosition = pos_btn_right;
        }
    }


    override public void DestroyDialog() {
        GameEvents.OnLocanizationChanged -= UpdateLocalization;
        _instance = null;
        base.DestroyDialog();
    }
}
