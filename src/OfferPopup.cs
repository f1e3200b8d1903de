/*
 * Shows one discounted coins or booster offer and grants its reward when it is bought. Which offer
 * appears depends on how many days have passed since install or since the last purchase. InitInfo
 * sets typeOffer, currentId and buyPayOffer. InitCash then parses the JSON asset on first use.
 * UpdateOffer fills the texts with store prices and a rounded discount before the dialog is shown.
 * ClickBuy logs the click and passes the offer ID to Payments. BuyOffer hands out boosters and
 * coins, records the purchase day and paid-offer flag in PlayerPrefs, and hides the dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class OfferPopup : Dialog {

    /// <summary>
    /// Picks which layout UpdateOffer activates, coinsOffer or boosterOffer, and how analytics
    /// labels are built.
    /// </summary>
    public enum TypeOffer {
        Coins,
        Boosters
    }

    /// <summary>
    /// Ordinals match offer IDs, so casting currentItem.ID gives a readable label for booster
    /// events. InitInfo uses 0–2 for non-paying coin offers, 3, 4 and 1 for paying coin offers, 5
    /// and 6 for boosters.
    /// </summary>
    public enum ManagerOffer {
        FreeCoins_1,
        FreeCoins_2,
        FreeCoins_3,
        PayCoins_1,
        PayCoins_2,
        FreeBooster,
        PayBoosters,
    }

    private static OfferPopup _instance;
    public Image popupBG;
    public List<OfferItem> offers = new List<OfferItem>();
    public GameObject coinsOffer, boosterOffer;
    public bool ShowBank = true;
    public bool ShowLevelLoose = true;
    public bool ShowUnlocker = true;
    public TextAsset OfferJson;
    public Text text_old_priceCoins, text_old_priceBooster, text_new_price, text_discont, tf_lenta_title, tf_lenta_descr, text_title;
    public Button btnBuy;
    public Text text_count_coins, text_count_boosterCoins;
    public GameObject[] boosts;
    /// <summary>
    /// Set once InitOffers has parsed OfferJson, so InitCash parses the asset only once.
    /// </summary>
    bool initOffers = false;
    public TypeOffer typeOffer;
    /// <summary>
    /// Written by InitInfo and resolved to currentItem through GetItem in UpdateOffer.
    /// </summary>
    int currentId;
    OfferItem currentItem;
    public RectTransform light_1, light_2;
    public int countLoose = 0;
    public RectTransform LobbyButton;
    /// <summary>
    /// True only for the paying-user coins offer; BuyOffer then stores "BuyPayOffer" = 1, which
    /// makes InitInfo skip paid coin offers from then on.
    /// </summary>
    bool buyPayOffer;
    public Sprite icobbBoosterBtn;

    /// <summary>
    /// Creates the dialog through SetInstance when none exists; Awake and DestroyDialog set and
    /// clear the same field.
    /// </summary>
    public static OfferPopup Instance {
        get
        {
            if (_instance == null)
            {
                SetInstance(out _instance);
            }
            return _instance;
        }
    }

    public override void Awake() {
        _instance = this;
        ShowBank = true;
        ShowLevelLoose = true;
        ShowUnlocker = true;
        buttonClose = transform.Find("buttonClose").GetComponent<Button>();
        base.Awake();
        // Paired with the unsubscribe in DestroyDialog.
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        btnBuy.onClick.AddListener(ClickBuy);
    }

    /// <summary>
    /// Only logs the click and starts the purchase through Payments; no reward is granted here. A
    /// coins label is built as type, coin value and price, e.g. "Coins_500_2.99". A booster label
    /// uses the ManagerOffer name instead of the value.
    /// </summary>
    void ClickBuy() {
        SoundControl.playSound("sound_buy");
        
        if (typeOffer == TypeOffer.Coins)
        {
            EventAnalysis.Events("Offer_Click", "level", Main.user.levelsHistory.Count.ToString(), "place", Globals.gameType.ToString(), "type", typeOffer.ToString() + "_" + currentItem.value + "_" + currentItem.currentPrice);
        }
        else
        {
            EventAnalysis.Events("Offer_Click", "level", Main.user.levelsHistory.Count.ToString(), "place", Globals.gameType.ToString(), "type", typeOffer.ToString() + "_" + (ManagerOffer)currentItem.ID + "_" + currentItem.currentPrice);
        }

        Payments.Instance.BuyOffer(currentItem.ID);
    }

    public void UpdateLocalization() {
        tf_lenta_title.text = Localization.t("bank_info_title");
        tf_lenta_descr.text = Localization.t("bank_info_descr");
    }

    public void InitButton() {
        // Moves the lobby button 10000 units to the right, far outside the visible area.
        LobbyButton.anchoredPosition += new Vector2(10000, 0);
    }

    /// <summary>
    /// On the first call InitOffers does the update and show itself; later calls reuse the parsed
    /// list.
    /// </summary>
    public void InitCash() {
        UpdateLocalization();
        if (initOffers) {
            UpdateOffer();
            DialogManager.ShowDialog(this);
        }
        else {
            InitOffers();
        }
    }

    void InitBoosterButton() {
        InitInfo(TypeOffer.Boosters);
    }

    void InitCoinsButton() {
        InitInfo(TypeOffer.Coins);
    }

    /// <summary>
    /// Fits popupBG into 90% of the screen and keeps its aspect ratio. E.g. bg 800×600 on 1920×1080
    /// gives scaleX 2.4 and scaleY 1.8, so the scale is min(2.16, 1.62) = 1.62.
    /// </summary>
    protected override void setScale() {
        Transform popupBG_t = gameObject.transform.FindChild("popupBG");
        RectTransform popupBG = popupBG_t.gameObject.GetComponent<RectTransform>();

        float width = popupBG.sizeDelta.x;
        float height = popupBG.sizeDelta.y;

        float scaleX = Screen.width / width;
        float scaleY = Screen.height / height;

        float scale = Mathf.Min(scaleX * 0.9f, scaleY * 0.9f);

        RectTransform popup = gameObject.GetComponent<RectTransform>();
        popup.localScale = new Vector3(scale, scale, 1);
    }

    void UpdateOffer() {
        currentItem = GetItem(currentId);
        string codeMoney = " USD";
        // Discount in percent from the JSON prices, with the ratio truncated. E.g. cost 2.99, old
        // 9.99: 29.93 becomes 29, so the discount is 71.
        float discount = 100 - (int)(currentItem.currentPrice / currentItem.oldPrice * 100);
        // Rounds to a multiple of 5, going up only for remainders 3 and 4. So 71 becomes 70 and 73
        // becomes 75.
        discount = 5 * (int)(discount / 5) + ((discount % 5) > 2 ? 5 : 0);

        PaymentMarketItem itemBank = SetPriceInMarket(currentItem);

        // When the store knows the product, its local price and currency replace the JSON values.
        // The old price is then rebuilt so the shown discount holds, e.g. 2.99 at 70% gives
        // 100·2.99/30 ≈ 9.97. currentItem is the list entry, so these changes stay in offers.
        if (itemBank != null)
        {
            codeMoney = " " + itemBank.currencyCode;
            currentItem.currentPrice = itemBank.price;
            float discount2 = discount;
            float currentOne = 100f - discount2;
            float priceOne = 100 * currentItem.currentPrice / (currentOne);
            currentItem.oldPrice = priceOne;

        }

        if (typeOffer == TypeOffer.Coins) {
            coinsOffer.SetActive(true);
            boosterOffer.SetActive(false);
            text_title.text = Localization.t("popup_summer_sale");
            text_old_priceCoins.text = currentItem.oldPrice.ToString() + codeMoney;
            text_count_coins.text = currentItem.value.ToString() + "\nCoins";
            EventAnalysis.Events("Offer_Show", "level", Main.user.levelsHistory.Count.ToString(), "place", Globals.gameType.ToString(), "type", typeOffer.ToString() + "_" + currentItem.value + "_" + currentItem.currentPrice);
        }
        else {
            coinsOffer.SetActive(false);
            boosterOffer.SetActive(true);
            text_title.text = Localization.t("popup_booster_pack");
            text_old_priceBooster.text = currentItem.oldPrice.ToString() + codeMoney;
            text_count_boosterCoins.text = currentItem.value.ToString() + "\nCoins";

            // boosts needs at least as many slots as boosterIdReward has entries, and boosteCount
            // must be as long.
            for (int i = 0; i < currentItem.boosterIdReward.Length; i++) {
                var boost = Booster.GetBoosterByType(currentItem.boosterIdReward[i]);
                boost.SetIcon(boosts[i].
                    transform.Find("ico").
                    GetComponent<Image>());
                boosts[i].
                    transform.Find("textCount").
                    GetComponent<Text>().
                    text = "x" + currentItem.boosteCount[i];
            }
            EventAnalysis.Events("Offer_Show", "level", Main.user.levelsHistory.Count.ToString(), "place", Globals.gameType.ToString(), "type", typeOffer.ToString() + "_" + (ManagerOffer)currentItem.ID + "_" + currentItem.currentPrice);
        }

        text_new_price.text = currentItem.currentPrice.ToString() + codeMoney;
        // The label shows the rounded discount, not the ratio of the displayed prices.
        int present = (int)discount;
        text_discont.text = "-" + present.ToString() + "%";
    }

    /// <summary>
    /// Maps the offer ID to the product name Payments keeps, then returns that market item. Returns
    /// null when Payments or the item is missing, and UpdateOffer then keeps the JSON prices.
    /// </summary>
    PaymentMarketItem SetPriceInMarket(OfferItem offerItem)
    {
        if (Payments.Instance == null || offerItem == null)
        {
            return null;
        }

        int id = offerItem.ID;
        string nameOffer = Payments.Instance.offers[id];
        return Payments.Instance.GetMarketItem(nameOffer);
    }
    /// <summary>
    /// Each entry of the "currency" array needs id, oldCost, cost, tier and value. booster_id and
    /// booster_count are optional and are read together. Both reward arrays are sized from
    /// booster_id.
    /// </summary>
    void InitOffers() {
        offers = new List<OfferItem>();
        JSONObject statesJSON = new JSONObject(OfferJson.ToString());
        int j = statesJSON["currency"].list.Count;
        for (int i = 0; i < statesJSON["currency"].list.Count; i++) {
            JSONObject offerJson = statesJSON["currency"][i];
            OfferItem offer = new OfferItem();
            offer.ID = (int)offerJson["id"].n;
            offer.oldPrice = (float)offerJson["oldCost"].n;
            offer.tier = (int)offerJson["tier"].n;
            offer.currentPrice = (float)offerJson["cost"].n;
            if (offerJson.HasField("booster_id")) {
                offer.boosterIdReward = new int[offerJson["booster_id"].list.Count];
                offer.boosteCount = new int[offerJson["booster_id"].list.Count];
                int k = 0;
                foreach (JSONObject item in offerJson["booster_id"].list) {

                    offer.boosterIdReward[k] = (int)item.n;
                    k++;
                }

                k = 0;
                foreach (JSONObject item in offerJson["booster_count"].list) {

                    offer.boosteCount[k] = (int)item.n;
                    k++;
                }
            }
            offer.value = (int)offerJson["value"].n;
            offer.tier = (int)offerJson["tier"].n;
            offers.Add(offer);

        }
        // Set before UpdateOffer, so a later InitCash takes the cached branch.
        initOffers = true;
        UpdateOffer();
        DialogManager.ShowDialog(this);
    }

    /// <summary>
    /// Elapsed days are the absolute difference of DayOfYear values. E.g. first pay on day 100, now
    /// day 104: 4 days gives ID 3. Across a year change, days 360 and 3 give 357 and take the last
    /// branch. An early return leaves the dialog hidden, but typeOffer has already been changed.
    /// </summary>
    internal void InitInfo(TypeOffer type) {
        typeOffer = type;
        if (Main.user.Pays) {
            int now = DateTime.Now.DayOfYear;
            int firsttime = PlayerPrefs.GetInt("FirstPay");
            int some_time = Mathf.Abs(now - firsttime);
            if (type == TypeOffer.Coins) {
                // Once a paid coins offer is bought, paying users never get another coins offer
                // here.
                if (PlayerPrefs.GetInt("BuyPayOffer", 0) != 0)
                {
                    return;
                }
                // Paying users: under 2 days shows nothing, 2–4 gives ID 3, 5–7 gives ID 4, 8 or
                // more gives ID 1.
                if (some_time < 2) {
                    return;
                }
                else if (some_time > 1 && some_time < 5) {
                    currentId = 3;
                }
                else if (some_time >= 5 && some_time < 8) {
                    currentId = 4;
                }
                else {
                    currentId = 1;
                }
                buyPayOffer = true;
            }
            else {
                // The paying-user booster offer is always ID 6, with no day check.
                buyPayOffer = false;
                currentId = 6;
            }

        }
        else {
            int now = DateTime.Now.DayOfYear;
            int some_time = Mathf.Abs(now - Main.user.DayInstall);

            // Non-paying users need at least 2 days since install for either type. Coins then use
            // 0 for 2–4 days, 1 for 5–7 and 2 from 8 days on.
            if (some_time < 2) {
                return;
            }
            if (type == TypeOffer.Coins) {
                if (some_time > 1 && some_time < 5) {
                    currentId = 0;
                }
                else if (some_time >= 5 && some_time < 8) {
                    currentId = 1;
                }
                else {
                    currentId = 2;
                }
                buyPayOffer = false;
            }
            else {
                buyPayOffer = false;
                currentId = 5;
            }
        }
        InitCash();
    }



    /// <summary>
    /// Grants the offer with the given ID. The analytics label still uses typeOffer from the last
    /// InitInfo call.
    /// </summary>
    public void BuyOffer(int number) {
        SoundControl.playSound("sound_buy");
        OfferItem itemOffer = GetItem(number);
        if (typeOffer == TypeOffer.Coins)
        {
            EventAnalysis.Events("Offer_Buy", "level", Main.user.levelsHistory.Count.ToString(), "place", Globals.gameType.ToString(), "type", typeOffer.ToString() + "_" + itemOffer.value + "_" + itemOffer.currentPrice);
        }
        else
        {
            EventAnalysis.Events("Offer_Buy", "level", Main.user.levelsHistory.Count.ToString(), "place", Globals.gameType.ToString(), "type", typeOffer.ToString() + "_" + (ManagerOffer)itemOffer.ID + "_" + itemOffer.currentPrice);
        }
        // Each booster ID receives the count at the same index. The booster and any linked item
        // counters are refreshed right after.
        if (itemOffer.boosterIdReward != null) {
            for (int i = 0; i < itemOffer.boosterIdReward.Length; i++) {
                var boost = Booster.GetBoosterByType(itemOffer.boosterIdReward[i]);
                boost.AddBoost(itemOffer.boosteCount[i],"offerPopupBuy");
                boost.UpdateCount();
                if (boost.item != null)
                    boost.item.UpdateCount();
                if (boost.item2 != null)
                    boost.item2.UpdateCount();
            }
        }
        if (buyPayOffer)
        {
            PlayerPrefs.SetInt("BuyPayOffer",1);
        }
        // Without a login ID, coins are added locally. Otherwise the value goes to
        // ServerAPI.SaveBalance and the reply is passed to ServerData.StartGame.
        if (Main.user.lastLoginId == string.Empty) {
            Main.user.AddCoins(itemOffer.value, itemOffer.ID.ToString(), "OfferPopup");
        }
        else {

            Action<JSONObject> callback = delegate (JSONObject obj) {
                ServerData.StartGame(obj);
            };
            ServerAPI.SaveBalance(callback, itemOffer.value);
        }
        // Every purchase resets FirstPay to today and marks the user as paying. This restarts the
        // paying-user schedule in InitInfo from this purchase.
        PlayerPrefs.SetInt("FirstPay", DateTime.Now.DayOfYear);
        Main.user.Pays = true;
        LocalStorage.Save();
        DialogManager.HideDialog(this);
    }

    void Update() {

        // Spins the two light rays in opposite directions at 15 degrees per second.
        light_1.Rotate(0, 0, 15 * Time.deltaTime);
        light_2.Rotate(0, 0, -15 * Time.deltaTime);
    }

    /// <summary>
    /// Linear search that returns the first item with a matching ID, or null.
    /// </summary>
    public OfferItem GetItem(int id) {
        foreach (OfferItem item in offers) {
            if (item.ID == id) {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Shifts the popup left by half the scaled bg width. It moves up by (Screen.height/2.7 +
    /// scaled half bg height)/2, e.g. (1080/2.7 + 300·1.62)/2 = 443.
    /// </summary>
    protected override void setCenterPos() {
        RectTransform popup = gameObject.GetComponent<RectTransform>();
        popup.position = new Vector3(0, 0, 0);
        float scaleX = popup.localScale.x;
        float scaleY = popup.localScale.y;

        Transform popupBG_t = gameObject.transform.FindChild("popupBG");
        RectTransform popupBG = popupBG_t.gameObject.GetComponent<RectTransform>();
        int wp = (int)((popupBG.sizeDelta.x / 2) * scaleX);
        int hp = (int)((Screen.height / 2.7 + popupBG.sizeDelta.y / 2 * scaleX)) / 2;

        popup.anchoredPosition = new Vector3(-wp, hp, 0);
    }

    public override void DestroyDialog() {
        GameEvents.OnLocanizationChanged -= UpdateLocalization;
        // Clearing the field lets the next Instance access create a fresh dialog.
        _instance = null;
        base.DestroyDialog();
    }

}
