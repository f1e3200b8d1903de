/*
 * Runs the coin shop dialog. On the first open it builds one BankItem row per entry of the JSON
 * text asset, lays the rows out in the scroll container and selects the first; later opens only
 * show the dialog again. Coins are credited directly by BuyItem, or through store completion calls
 * that pass a JSON position, which BuyItemFinish, CanselBuy and GetBankItem map onto the reversed
 * bankItems list. A free-coins video row is shown or hidden on each open, depending on the ad
 * manager and on two flags that game events latch. Closing toggles OfferPopup's ShowBank flag and,
 * on alternate toggles, shows a coins offer.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using System;

public enum TypeIAPFail
{
    timeout,
    PaymentInvalid,
    PaymentNotAllowed,
    ProductUnavailable,
    SKErrorClientInvalid,
    SKErrorPaymentCancelled,
    UnknownError,
    UNITY_ERROR_CODE_AUTHENTICATION_FAILED,
    SKErrorUnknown
}

public class Bank : Dialog {
    private static Bank _instance;
    public BankItem currentItem;
    public CoinsBought coinsBought;
    public GameObject BoughtGO;
    public Image popupBG;
    public GameObject bankItem;
    public ScrollRect scrollContainer;
    public Image itemsContainer;
    public Text tf_title;
    public Text tf_SecPayments;
    public Text tf_lenta_title;
    public Text tf_lenta_descr;

    //JSON parse
    public int ITEMS_COUNT = 1;
    public List<BankItem> bankItems = new List<BankItem>();
    public TextAsset jsonData;
    /// <summary>
    /// Coin values are appended each time JsonToItems runs, in reverse JSON order, and the list is
    /// never cleared here.
    /// </summary>
    public List<int> currency = new List<int>();
    public string[] roundExclude = {
            "COP",
            "CLP",
            "CRC",
            "HUF",
            "ISK",
            "IDR",
            "KRW",
            "PYG",
            "TWD",
            "VND"
        };
    /// <summary>
    /// Maps a currency code to its display symbol; it is filled in Awake, and several codes share
    /// the £ sign.
    /// </summary>
    public Dictionary<string, string> currencySymbols = new Dictionary<string, string>();

    public Button VideoButton;
    public GameObject go_Ads;
    public Text tf_Ads;
    /// <summary>
    /// The scroll container's RectTransform, moved 30 units up when the ad row is hidden and back
    /// down when it is shown.
    /// </summary>
    private RectTransform temp_bank;
    /// <summary>
    /// Tracks whether the ad row is hidden, so each 30-unit shift is applied once per state change;
    /// without it, repeated opens would make the list drift.
    /// </summary>
    private bool disableAds = false;

    /// <summary>
    /// Set after the first initPrices, so later InitCash calls only show the dialog and do not
    /// rebuild the rows.
    /// </summary>
    public bool initializedBank;
    /// <summary>
    /// Caller tag set by InitInfo, exposed through CallFrom and reset by CallFromClear.
    /// </summary>
    private string _openedFrom = String.Empty;

    /// <summary>
    /// Becomes true after a coin purchase or an ad reward during the current opening and is reset
    /// by every InitInfo; a close while it is still false sends BankClose.
    /// </summary>
    private bool UseBank = false;

    //----------Message maxReward-----------
    bool maxReward = false;
    //--------------------------------------


    //----------Message ChangePay-----------

    bool changePay = false;
    //--------------------------------------

    public static Bank Instance {
        get {
            if (_instance == null) {
                SetInstance(out _instance);
            }
            return _instance;
        }
    }
    override public void Awake() {
        _instance = this;
        destroyable = false;
        
        
        buttonClose = gameObject.gameObject.transform.FindChild("buttonClose").gameObject.GetComponent<Button>();
        
        
        VideoButton.onClick.AddListener(ClickVideoAds);
        
        Initialize();

        // особые символы для коммерческих валют
        currencySymbols["USD"] = "$";
        currencySymbols["EUR"] = "€";
        currencySymbols["BRL"] = "R$";
        currencySymbols["JPY"] = "¥";
        currencySymbols["GBP"] = "£";
        currencySymbols["GIP"] = "£";
        currencySymbols["EGP"] = "£";
        currencySymbols["LBP"] = "£";
        currencySymbols["SHP"] = "£";
        currencySymbols["SYP"] = "£";
        currencySymbols["SDG"] = "£";
        currencySymbols["FKP"] = "£";

        GameEvents.OnLocanizationChanged += UpdateLocalization;
        GameEvents.ChangePay += ChangePay;
        GameEvents.OnMaxRewardSession += MaxRewardHendler;
        UpdateLocalization();
        BoughtGO.SetActive(false);
        coinsBought.Hide();
        base.Awake();
        buttonClose.onClick.AddListener(CloseBank);
        // ActiveFreeAds and DesableFreeAds dereference temp_bank, so InitInfo has to run after
        // Awake.
        temp_bank = scrollContainer.GetComponent<RectTransform>();
    }


    void CloseBank()
    {
        // For example, if ShowBank is true the coins offer opens and the flag becomes false; on
        // the next close no offer appears and the flag flips back to true.
        if (OfferPopup.Instance.ShowBank)
        {
            OfferPopup.Instance.InitInfo(OfferPopup.TypeOffer.Coins);
        }

        if (!UseBank)
        {
            EventAnalysis.BankClose();
        }

        OfferPopup.Instance.ShowBank = !OfferPopup.Instance.ShowBank;
    }

    void DesableFreeAds()
    {
        if (disableAds) return;
        disableAds = true;

        go_Ads.SetActive(false);

        temp_bank.anchoredPosition += new Vector2(0, 30);
    }

    void ActiveFreeAds()
    {
        if (!disableAds) return; 
        disableAds = false;

        go_Ads.SetActive(true);

        temp_bank.anchoredPosition -= new Vector2(0, 30);
    }

    void MaxRewardHendler()
    {  
        maxReward=true;
        // The handler removes itself, so maxReward stays true for the rest of this Bank's
        // lifetime.
        GameEvents.OnMaxRewardSession -= MaxRewardHendler;
    }


    void ChangePay()
    {
        changePay = true;
        // Like maxReward, this flag latches once and then keeps the ad row hidden on every later
        // open.
        GameEvents.ChangePay -= ChangePay;
    }
    
    //-----------------------------Video----------------------------------
    void ClickVideoAds()
    {
        // The last argument is the share of COUNT_BANK_REVIEW already used, read from PlayerPrefs
        // "bank_ads", which defaults to the full count. For example, with a count of 5 and a
        // stored 2 it gives 1 - 2/5 = 0.6, and with no stored value it gives 0. The float casts
        // keep the division from truncating.
        EventAnalysis.videoAdsManager.ShowRewardVideo("bank", FreeEditionConfig.COUNT_BANK_REVIEW, Reward, 1 - (float)PlayerPrefs.GetInt("bank_ads", FreeEditionConfig.COUNT_BANK_REVIEW) / (float)FreeEditionConfig.COUNT_BANK_REVIEW);
    }
    
    void Reward()
    {	
        EventAnalysis.RewardSendEvent(EventAnalysis.videoAdsManager.currentAds.ToString(), "bank", Main.user.GetCurrentLevelInHistory.ToString());
        UseBank = true;
        // The reward credits COUNT_COINS coins with an empty item tag and the source "bankAds".
        Main.user.AddCoins(FreeEditionConfig.COUNT_COINS, string.Empty, "bankAds");
        EventAnalysis.videoAdsManager.UpdateRewardSessionCount();
    }
    //----------------------------End Video-------------------------------
    
    public void UpdateLocalization() {
        tf_title.text = Localization.t("popup_bank_title");
        tf_lenta_title.text = Localization.t("bank_info_title");
        tf_lenta_descr.text = Localization.t("bank_info_descr");
        tf_Ads.text = Localization.t("free_module_free");
    }

    internal void InitInfo(string callFrom) {
        SoundCollection.PlaySound("sound_click_button");
        _openedFrom = callFrom;
        UseBank = false;
        BoughtGO.SetActive(false);
        coinsBought.Hide();
        InitCash();

        // The video row is hidden when the ad manager refuses a reward for the current level, or
        // when either latched flag is set.
        if (!EventAnalysis.videoAdsManager.CanUseReward(Main.user.GetCurrentLevelInHistory) || changePay||maxReward) DesableFreeAds();
        else ActiveFreeAds(); 
    }

    public void InitCash() {

        if (initializedBank) DialogManager.ShowDialog(Instance);
        else initPrices();
    }

    private void initPrices()
    {
        JsonToItems();
        int count = bankItems.Count;
        UpdatePriceInMarket();		
        // bankItems[0] holds the last JSON entry, so that entry is preselected; an empty currency
        // array leaves nothing at index 0.
        currentItem = bankItems[0];
        currentItem.checkBuy.isOn = true;
        RectTransform rect = itemsContainer.GetComponent<RectTransform>();
        // Container height is (rows + 2) * 80 + 20; for example, 5 rows give 580.
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, (count + 2) * 80 + 20);

        initializedBank = true;

        DialogManager.ShowDialog(Instance);
    }

    void JsonToItems() {
        bankItems = new List<BankItem>();
        int i;

        JSONObject itemsJSON = new JSONObject(jsonData.ToString());
        int max = itemsJSON["currency"].list.Count;
        // The loop walks the JSON from the last entry to the first, so bankItems ends up reversed:
        // with 5 entries, bankItems[0] is JSON entry 4, with id 5.
        for (i = itemsJSON["currency"].list.Count; i >= 1; i--) {
            JSONObject itemJSON = itemsJSON["currency"][i - 1];
            int value = (int)itemJSON["value"].n;
            currency.Add(value);

            var newBankItem = Instantiate(bankItem.gameObject, bankItem.transform.position, bankItem.transform.rotation);
            BankItem item = newBankItem.GetComponent<BankItem>();

            item.transform.SetParent(itemsContainer.transform);

            // Gives y = 18 - (max - i) * 70 + 40 * (max + 1); with max 5, i 5 gives 258 and i 4
            // gives 188, so rows are spaced 70 apart going down.
            item.rect.anchoredPosition = new Vector2(0, 18 + (-(max - i) * 70 + 40 * (itemsJSON["currency"].list.Count + 1)));
            // The sprite index is clamped to 0..4, so entries past the fifth reuse the last coin
            // sprite.
            item.mainIco.sprite = item.coins[Mathf.Clamp(i - 1, 0, 4)];
            item.mainIco.SetNativeSize();

            item.transform.localScale = bankItem.transform.localScale;

            item.value = value;
            item.discount = (float)itemJSON["discount"].n;
            item.tf_count.text = value.ToString();
            if (itemJSON.HasField("bonus")) {
                item.SetFreeGold(itemJSON["bonus"].ToString());
                // The bonus is added to the credited value after tf_count was set, so the label
                // shows only the base amount.
                item.value += (int) itemJSON["bonus"].n;
            }

            float price = (float)itemJSON["cost"].n;

            item.tier = (int)itemJSON["tier"].n;
            item.price = price;
            item.tf_price.text =  "$" + price.ToString();
            item.type = (int)itemJSON["type"].n;           
            // The id is the 1-based JSON position, so JSON entry 0 gets id 1.
            item.id = i;

            bankItems.Add(item);			
        }
    }

    void UpdatePriceInMarket() {
        for (int i=0;i< bankItems.Count;i++) {
            bankItems[i].SetPriceMarket();
        }

    }

    public void BuyItem(BankItem item) {
        SoundControl.playSound("sound_buy");
        Main.user.AddCoins(item.value, item.id.ToString(), "bankBuy");
        BoughtGO.SetActive(true);
        coinsBought.Show(item.id - 1);
        UseBank = true;
    }

    internal void BuyItemFinish(int index, string receipt) {
        // index is the JSON position, and count - index converts it back: with 5 rows, index 0
        // maps to bankItems[4], which is JSON entry 0.
        int count = bankItems.Count - 1;
        // With an empty lastLoginId the coins are credited locally. Otherwise SaveBalance sends
        // the value, and the confirmation appears only if BuyItemRespond accepts the reply.
        if (Main.user.lastLoginId == string.Empty) {
            Main.user.AddCoins(bankItems[count - index].value, bankItems[count - index].id.ToString(), "bank");
            BoughtGO.SetActive(true);
            coinsBought.Show(count - index);
        } else {
            Debug.Log("index = " + index);
            Debug.LogError("bankItems.Count = " + bankItems.Count);
            if (bankItems.Count > 0) {
                Debug.Log(bankItems[count - index].value + " coins bought");

                ServerAPI.SaveBalance(delegate (JSONObject json) {
                    if (ServerData.BuyItemRespond(json)) {
                        BoughtGO.SetActive(true);
                        coinsBought.Show(count - index);
                    }
                }, bankItems[count - index].value);
            }
        }

        // The buy button is re-enabled right away on both paths, before any server reply arrives.
        bankItems[count - index].buttonBuy.interactable = true;
    }

    public void CanselBuy(int index) {
        int count = bankItems.Count - 1;
        bankItems[count - index].buttonBuy.interactable = true;
    }

    public BankItem GetBankItem(int index) {
        int count = bankItems.Count - 1;
        return bankItems[count - index];
    }

    override protected void setCenterPos() {
        RectTransform rect = gameObject.GetComponent<RectTransform>();
        rect.position = new Vector3(0, 0, 0);
        float widthScale = rect.localScale.x;
        float heightScale = rect.localScale.y;
        Transform popupBG = gameObject.transform.FindChild("popupBG");
        RectTransform rectBG = popupBG.gameObject.GetComponent<RectTransform>();

        int width = (int)(((rectBG.sizeDelta.x / 2) * widthScale));
        // Height is (Screen.height / 2.7 + half the background height times the x scale),
        // truncated to an int and then halved with integer division; for example, a sum of 801.6
        // becomes 801 and then 400.
        int height = (int)(Screen.height / 2.7 + (rectBG.sizeDelta.y / 2) * widthScale) / 2;
        // The negative x of half the scaled background width moves the dialog left by half its
        // width.
        rect.anchoredPosition = new Vector3(-width, height, 0);
    }

    override public void DestroyDialog() {
        GameEvents.OnLocanizationChanged -= UpdateLocalization;
        buttonClose.onClick.RemoveListener(CloseBank);
        _instance = null;
        base.DestroyDialog();
    }

    public void CallFromClear()
    {
        _openedFrom = String.Empty;
    }
    public string CallFrom {
        get { return _openedFrom; }
    }
}
