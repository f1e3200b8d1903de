/*
 * Runs in-app purchases through the store library. Awake builds the product list and the store
 * assets, Start registers purchase callbacks and initializes the store, and the Buy methods start
 * a market purchase after a connection check. Purchase results return through FinishBuy and
 * CanselPurchase, which use the buyingOffer flag and the product id to decide whether a coin pack,
 * an offer or ad removal was bought. Market refresh results are cached in marketItems for
 * GetMarketItem.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Soomla;
using Soomla.Store;

public class Payments : MonoBehaviour {
	
	/// <summary>
	/// Set in Start, so it is null until the first Start runs.
	/// </summary>
	public static Payments Instance;
	private AndroidPurchase androidPurch;
	private string[] purchase;
	
	public string[] coins = new string[]
	{
		"com.parrotstory.cons.pack_30",
		"com.parrotstory.cons.pack_50",
		"com.parrotstory.cons.pack_100",
		"com.parrotstory.cons.pack_150",
		"com.parrotstory.cons.pack_180",
		"com.parrotstory.cons.pack_250",
		"com.parrotstory.cons.pack_500",
		"com.parrotstory.cons.pack_1000",
	};

	public string[] offers = new string[]
	{
		"com.parrotstory.cons.pack_30",
		"com.parrotstory.cons.pack_50",
		"com.parrotstory.cons.pack_100",
		"com.parrotstory.cons.pack_150",
		"com.parrotstory.cons.pack_180",
		"com.parrotstory.cons.pack_250",
		"com.parrotstory.cons.pack_500",
		"com.parrotstory.cons.pack_1000",
	};

    // Offers are sold under the coin packs' product ids: the purchase under way tells them apart.
    private bool buyingOffer;

    /// <summary>
    /// Market data keyed by product id, filled by GetInfoInMarket.
    /// </summary>
    private Dictionary<string, PaymentMarketItem> marketItems = new Dictionary<string, PaymentMarketItem>();

    [Space(5f)]
    public string noAds = "com.meltavia.rainbow.wings.noads";
	// Use this for initialization
    private void Awake()
    {
        // The list holds every coin id, every offer id and the ad removal id; since offers reuse
        // coin ids, the same ids appear twice.
        List<string> _purchase = new List<string>();
		_purchase.AddRange(coins);
		_purchase.AddRange(offers);
		_purchase.Add(noAds);

		purchase = _purchase.ToArray();

		androidPurch = new AndroidPurchase(purchase);
        StoreEvents.OnMarketItemsRefreshFinished += this.GetInfoInMarket;

        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        Instance = this;

        StoreEvents.OnMarketPurchase += this.FinishBuy;
        StoreEvents.OnMarketPurchaseCancelled += this.CanselPurchase;

        StoreEvents.OnSoomlaStoreInitialized += this.InitSoomla;

        SoomlaStore.Initialize(androidPurch);
    }

  public void BuyCoins(int id)
	{
		if(FacebookInterface.Instance.facebookController.IsConnectionToServerOk())
		{
	        Debug.LogError(coins[id]);
			// Reset so FinishBuy and CanselPurchase treat the result as a coin pack.
			buyingOffer = false;
			LevelPreloaderAnimation.Instance.ShowLoader();
			SoomlaStore.BuyMarketItem(coins[id], "access");
		}
		else
		{
			Alert.Instance.ShowMessage(Localization.t("no_internet"));
		}
   	}
  
  	public void BuyOffer(int id)
	{
		if(FacebookInterface.Instance.facebookController.IsConnectionToServerOk())
		{
			buyingOffer = true;
			LevelPreloaderAnimation.Instance.ShowLoader();
			SoomlaStore.BuyMarketItem(offers[id], "access");
		}
		else
		{
			Alert.Instance.ShowMessage(Localization.t("no_internet"));
		}
   	}

  	public void BuyNoAds()
	{
		if(FacebookInterface.Instance.facebookController.IsConnectionToServerOk())
		{
			Debug.LogError(noAds);
			LevelPreloaderAnimation.Instance.ShowLoader();
			SoomlaStore.BuyMarketItem(noAds, "access");
		}
		else
		{
			Alert.Instance.ShowMessage(Localization.t("no_internet"));
		}
   	}

   private void FinishBuy(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
   {
        // The receipt is a small JSON object with the product name and purchase token; extra must
        // contain purchaseToken, or the dictionary lookup throws.
        string receipt = string.Format("{{\"productID\":\"{0}\", \"receipt\":\"{1}\"}}", pvi.Name, extra["purchaseToken"]);
        int level = 0;
        int price = 0;
        int tier = 0;
        string from = string.Empty;

        // Uses the current level when its id is positive, otherwise the number of levels in the
        // user's history.
        if (GameLevel.current != null && GameLevel.current.id > 0)
        {
            level = GameLevel.current.id;
        }
        else
        {
            level = Main.user.levelsHistory.Count;
        }

		// Order matters: a coin id counts as coins only when no offer was being bought. The ad
		// removal id is checked by name, so a stale buyingOffer flag does not affect it, and
		// anything else is handled as an offer.
		if(!buyingOffer && Array.IndexOf(coins,pvi.Name) != -1)
		{
			Bank.Instance.BuyItemFinish(Array.IndexOf(coins,pvi.Name),extra["purchaseToken"]);
			BankItem item = Bank.Instance.GetBankItem(Array.IndexOf(coins,pvi.Name));
			price = item.value;
			tier = item.tier;
            from = Bank.Instance.CallFrom;

            EventAnalysis.Events("Coins_buy_Success", new string[] { "level", Main.user.levelsHistory.Count.ToString(), "count", price.ToString(), "place", Globals.gameType.ToString() });
		}
		else if(pvi.Name == noAds)
		{
			NoAds.Instance.BuyNoAds();
            tier = 1;
		}
		else
		{
			OfferPopup.Instance.BuyOffer(Array.IndexOf(offers,pvi.Name));
			OfferItem item = OfferPopup.Instance.GetItem(Array.IndexOf(offers,pvi.Name));
			price = item.value;
            tier = item.tier;
            from = "offer";
		}

        MeltaviaTrackingController.SendOrder(tier, extra["purchaseToken"], pvi.Name, level, "main", from);
        D2DController.Payment(extra["purchaseToken"], price, pvi.Name, receipt);
		Bank.Instance.CallFromClear();
		LevelPreloaderAnimation.Instance.HideLoader();

        Main.user.Pays = true;

        // FirstPay is written once and holds the day of the year of the first payment.
        if(!PlayerPrefs.HasKey("FirstPay"))
            PlayerPrefs.SetInt("FirstPay", DateTime.Now.DayOfYear);

   }

    void InitSoomla()
    {
        Debug.LogError("Success");
    }

    private void CanselPurchase(PurchasableVirtualItem pvi)
    {
        string receipt = string.Format("{{\"productID\":\"{0}\", \"receipt\":\"{1}\"}}", pvi.Name, "stub handler");

        // Only a cancelled coin purchase is reported to Bank; the loader is hidden for every
        // cancellation.
        if (!buyingOffer && Array.IndexOf(coins, pvi.Name) != -1)
        {
            Bank.Instance.CanselBuy(Array.IndexOf(coins, pvi.Name));
        }
        
        LevelPreloaderAnimation.Instance.HideLoader();
    }

    /// <summary>Получает информацию из маркета: цена, код валюты и стоимость</summary>
    private void GetInfoInMarket(List<MarketItem> items)
    {
        PaymentMarketItem soomlaItem = null;
        for (int i = 0; i < items.Count; i++)
        {
            soomlaItem = new PaymentMarketItem(items[i]);

            // A later refresh overwrites entries with the same product id.
            marketItems[items[i].ProductId] = soomlaItem;
        }
    }

    public PaymentMarketItem GetMarketItem(string productId)
    {
        // Returns null for a null or empty id, or for one the market has not reported.
        if (string.IsNullOrEmpty(productId) || !marketItems.ContainsKey(productId))
            return null;

        return marketItems[productId];
    }
}
