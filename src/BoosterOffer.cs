/*
 * Sells one booster through a popup. InitInfo stores the booster and the caller tag, fills the
 * name, hint, count and price from ShopGoods, hides the high-score panel if it is open, and shows
 * the dialog; it must run before any buy path, since they all read currentBooster. A purchase goes
 * through BuyBooster, an optional server coin sync, then Pay. Pay either charges coins through
 * SendEventSpentCoins and grants the pack in BuyBoosterRespond, or opens the Bank. A rewarded
 * video grants the free pack instead, through Reward.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BoosterOffer : Dialog
{
    private static BoosterOffer _instance;

    public Image popupBG;
    public Text tfBootsterName;
    public Text tfBoosterHint;
    public Button buttonBuy;
    public Text tf_price;
    public Text tf_count;
    public Image boosterIconHolder;
    public Image icon;
    /// <summary>
    /// Set when InitInfo hid the high-score panel, so Close can bring it back.
    /// </summary>
    private bool needShowHighScores = false;
    /// <summary>
    /// Copied from InitInfo's editFlurry; it picks which purchase event BuyBoosterRespond sends.
    /// </summary>
    private bool BoosterMenu = false;
    public Text TitlePopup;

    public Button buttonAds;
    public Text tf_Ads;

    private RectTransform temp_Btn_buy;
    private RectTransform temp_Btn_ads;

    /// <summary>
    /// Anchored positions for the buy button, used by SetAdsButton: right when the ads button is
    /// shown, centered when it is hidden.
    /// </summary>
    Vector2 pos_btn_right = new Vector2(355, -536);
    Vector2 pos_btn_centr = new Vector2(255, -536);

    public static BoosterOffer Instance
    {
        get
        {
            // Builds the dialog from its prefab through Dialog.SetInstance when none exists yet;
            // Awake also stores the live object here.
            if (_instance == null)
                SetInstance(out _instance);
            return _instance;
        }
    }

    /// <summary>
    /// Caller tag set by InitInfo; it becomes the reason sent with coin spending and the source
    /// passed to the Bank on a shortage.
    /// </summary>
    private string _callFrom;

    public Booster currentBooster;
    private int currentBoosterId;
    /// <summary>
    /// Stored by BuyBoosterById; callback is also run by SendBuyBooster, and onFailCallback by
    /// OnFail when set.
    /// </summary>
    public Action callback;
    public Action onFailCallback;

    public override void Awake()
    {
        _instance = this;

        // Looked up by child name before base.Awake, so the base Start can also attach its own
        // close handler to this button.
        buttonClose = gameObject.transform.FindChild("buttonClose").gameObject.GetComponent<Button>();

        base.Awake();

        // Removing before adding leaves exactly one copy of each of these two handlers on their
        // buttons.
        buttonClose.onClick.RemoveListener(Close);
        buttonBuy.onClick.RemoveListener(BuyBooster);

        buttonClose.onClick.AddListener(Close);
        buttonBuy.onClick.AddListener(BuyBooster);
        buttonAds.onClick.AddListener(ClickVideoAds);
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
        temp_Btn_buy = buttonBuy.GetComponent<RectTransform>();
        temp_Btn_ads = buttonAds.GetComponent<RectTransform>();
        // Runs after UpdateLocalization, so the ads label reads "Free" until the next localization
        // change.
        tf_Ads.text = "Free";
        // The ads button starts hidden, with the buy button moved into its place.
        DesableFreeAds();
    }

    private void Close()
    {
        SoundCollection.PlaySound("sound_click_button");
        if (needShowHighScores)
        {
            needShowHighScores = false;
            HighScores.Instance.gameObject.SetActive(true);
        }
    }

    private void ClickVideoAds()
    {
        // The last argument is the share of views used up: with COUNT_BOOSTERS_REVIEW 5 and 2
        // stored under "offer_ads" it is 1 - 2/5 = 0.6. With the key absent, the default makes it
        // 0. The float cast keeps the division from truncating.
        EventAnalysis.videoAdsManager.ShowRewardVideo("offer_ads", FreeEditionConfig.COUNT_BOOSTERS_REVIEW, Reward, 1 - (float)PlayerPrefs.GetInt("offer_ads", FreeEditionConfig.COUNT_BOOSTERS_REVIEW) / FreeEditionConfig.COUNT_BOOSTERS_REVIEW);
    }

    private void Reward()
    {
        // Logs the view with the level taken as history count plus one, then grants the item's
        // count_free rather than its paid count and opens BoosterBought with that amount.
        EventAnalysis.Events("Show_Ads", "partner", EventAnalysis.videoAdsManager.currentAds.ToString(), "event", this.currentBooster.type.ToString(), "level", (Main.user.levelsHistory.Count + 1).ToString());
        //Дабавляем бустер
        currentBooster.AddBoost(ShopGoods.GetItemById(currentBooster.id).count_free, "boosterOfferAds");
        currentBooster.UpdateCount();
        // Re-enabled so the button works the next time this dialog is shown.
        buttonBuy.interactable = true;
        DialogManager.HideDialog(this);
        BoosterBought.Instance.InitInfo(currentBooster, ShopGoods.GetItemById(currentBooster.id).count_free);
    }

    private void DesableFreeAds()
    {
        Vector2 ads_pos = temp_Btn_ads.anchoredPosition;
        Vector2 buy_pos = temp_Btn_buy.anchoredPosition;
        buttonAds.gameObject.SetActive(false);
        // Puts the buy button halfway between the two buttons' x positions, at the ads button's
        // height; ads at x 100 and buy at x 400 move buy to x 250. Each call moves it again from
        // wherever it currently sits.
        temp_Btn_buy.anchoredPosition = new Vector2((ads_pos.x + buy_pos.x)/2, ads_pos.y);
    }

    public void BuyBooster()
    {
        // Disabled until a result arrives, so a second tap can't start another purchase; a
        // shortage in Pay, OnFail and BuyBoosterRespond each re-enable it.
        buttonBuy.interactable = false;
        //Покупка через Сервер
        if (Main.user.lastLoginId != string.Empty)
        {
            // Subscribed before the request so a failed sync re-enables the button and runs
            // onFailCallback; the success lambda removes it again.
            Http.OnFail += OnFail;
            ServerAPI.SyncCoin((JSONObject json) =>
            {
                Http.OnFail -= OnFail;
                ServerData.StartGame(json);
                Pay();
            });
        }
        else
        {
            Pay();
        }
        // Plays at the tap, before any server reply.
        SoundCollection.PlaySound("sound_click_button");
    }

    private void Pay()
    {
        // Coins equal to the price are enough: 100 coins and a price of 100 buy the pack.
        if (Main.user.coins >= ShopGoods.GetItemPrice(currentBooster.id))
        {
            SendEventSpentCoins(currentBooster.id);
            BuyBoosterRespond();
        }
        else
        {
            buttonBuy.interactable = true;
            // On a shortage the Bank opens with the caller tag, and this dialog stays open.
            Bank.Instance.InitInfo(_callFrom);
        }
    }

    public void BuyBoosters()
    {
        Http.OnFail += OnFail;
        // On a reply that BuyItemRespond accepts, both Facebook handlers are detached and the pack
        // is granted locally; on a rejected reply nothing else runs.
        ServerAPI.BuyItems((JSONObject json) =>
        {
            Http.OnFail -= OnFail;

            if (ServerData.BuyItemRespond(json))
            {
                FacebookController.onConnectCanceled -= OnConnectCanceled;
                FacebookController.onConnectSuccess -= SendBuyBooster;
                BuyBoosterRespond();
            }
        }, ShopGoods.GetItemById(currentBooster.id).id);
    }

    private void BuyBoosterRespond()
    {
        // Grants the item's paid count; no coins are deducted here, so callers charge first.
        currentBooster.AddBoost(ShopGoods.GetItemById(currentBooster.id).count, "boosterOfferBuy");
        currentBooster.UpdateCount();
        if (!this.BoosterMenu)
        {
            // Reads GameLevel.current.id, so a current level must exist at this point.
            EventAnalysis.Events("Buy_Booster_Success", "level", GameLevel.current.id.ToString(), "name", currentBooster.type.ToString(), "price", ShopGoods.GetItemPrice(currentBooster.id).ToString());
        }
        else
        {
            EventAnalysis.Events("Booster_Popup_Buy", "level", GameLevel.current.id.ToString(), "award", currentBooster.type.ToString(), "place", Globals.gameType.ToString());
        }
        buttonBuy.interactable = true;
        DialogManager.HideDialog(this);
        BoosterBought.Instance.InitInfo(currentBooster, ShopGoods.GetItemById(currentBooster.id).count);
    }

    public void BuyBoosterById(int id, Action callback, Action onFailCallback = null)
    {
        // Charges for any shop id, not only currentBooster, then hides the dialog and runs
        // callback at once. A shortage opens the Bank with "Lives" and never calls callback.
        currentBoosterId = id;

        if (Main.user.coins >= ShopGoods.GetItemPrice(id))
        {
            SendEventSpentCoins(id);
            DialogManager.HideDialog(this);
            this.callback = callback;
            this.onFailCallback = onFailCallback;
            callback();
        }
        else
        {
            Bank.Instance.InitInfo("Lives");
        }
    }

    private void SendEventSpentCoins(int id)
    {
        string eventName = "none";
        string reason = "none";

        // The event name is the booster type when the id maps to a booster. For ITEM_LIFE both
        // name and reason become "RefillLives". Otherwise the name stays "none" and the caller tag
        // is the reason.
        Booster boost = Booster.GetBoosterByType(id);

        reason = this._callFrom;
        if (boost != null)
        {
            eventName = boost.type.ToString();
        }
        else
        {
            if (id == Booster.ITEM_LIFE)
            {
                eventName = "RefillLives";
                reason = "RefillLives";
            }
        }

        int level = 0;

        // Falls back to the next unplayed level: with no current level and 12 entries in history,
        // level is 13.
        if (GameLevel.current != null && GameLevel.current.id > 0)
        {
            level = GameLevel.current.id;
        }
        else
        {
            level = Main.user.levelsHistory.Count + 1;
        }
        // This is where coins for the price of id are actually deducted.
        Main.user.SpentCoins(ShopGoods.GetItemPrice(id), eventName, reason, level);
    }

    private void OnConnectCanceled()
    {
        // A cancelled connection counts as a failure; both Facebook handlers are then detached so
        // neither fires again.
        OnFail();
        FacebookController.onConnectCanceled -= OnConnectCanceled;
        FacebookController.onConnectSuccess -= SendBuyBooster;
    }

    private void SendBuyBooster()
    {
        // Requires callback to have been set, as BuyBoosterById does.
        callback();
    }

    public void OnFail()
    {
        buttonBuy.interactable = true;
        // Unsubscribes itself, so one failure runs this handler only once.
        Http.OnFail -= OnFail;

        if (this.onFailCallback != null)
        {
            this.onFailCallback();
        }
    }

    internal void InitInfo(Booster booster, string callFrom, bool editFlurry = false)
    {
        this._callFrom = callFrom;
        // editFlurry only selects the analytics event for a later purchase.
        this.BoosterMenu = editFlurry;

        // Re-enabled in case an earlier purchase left the button disabled.
        buttonBuy.interactable = true;

        booster.SetIcon(icon);
        
        tfBootsterName.text = booster.title;
        tfBoosterHint.text = booster.hintText;
        // Shows the pack size, for example "x3" for an item with count 3.
        tf_count.text = "x" + ShopGoods.GetItemById(booster.id).count.ToString();
        tf_price.text = ShopGoods.GetItemPrice(booster.id).ToString();
        currentBooster = booster;

        // The panel is hidden only when it is active, and the flag lets Close restore it.
        if (HighScores.Instance.gameObject.activeSelf)
        {
            needShowHighScores = true;
            HighScores.Instance.HideThis();
        }

        DialogManager.ShowDialog(this);
    }

    private void SetAdsButton(Booster booster)
    {
        // Changes the layout only for a user without payments while COUNT_PRIZE is positive. An
        // item with ads_show 0 gets no ads button and a centered buy button; any other value shows
        // the ads button and moves buy to the right.
        if (!Main.user.Pays && FreeEditionConfig.COUNT_PRIZE > 0)
        {
            if (ShopGoods.GetItemById(booster.id).ads_show == 0)
            {
                buttonAds.gameObject.SetActive(false);
                buttonBuy.GetComponent<RectTransform>().anchoredPosition = pos_btn_centr;
            }
            else
            {
                buttonAds.gameObject.SetActive(true);
                //Рекламная кнопка для бусетра

                buttonBuy.GetComponent<RectTransform>().anchoredPosition = pos_btn_right;

            }
        }
    }

    public void UpdateLocalization()
    {
        tf_Ads.text = Localization.t("free_module_free");
        // The buy label is the button's child named "textField".
        buttonBuy.transform.Find("textField").GetComponent<Text>().text = Localization.t("button_buy");
        TitlePopup.text = Localization.t("popup_booster_help_title");
    }

    public override void DestroyDialog()
    {
        // Detaching from the static event and clearing _instance means the next Instance access
        // builds a fresh dialog from the prefab.
        GameEvents.OnLocanizationChanged -= UpdateLocalization;
        buttonBuy.onClick.RemoveAllListeners();
        _instance = null;
        base.DestroyDialog();
    }
}
