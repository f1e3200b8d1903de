// Stand-in for the Soomla store SDK: the store and its events, over a billing service that answers unpaid (cancelled) unless a test has called CompleteNextPurchase.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soomla.Store
{
    public static class StoreEvents
    {
        public static Action OnSoomlaStoreInitialized = delegate { };
        public static Action<List<MarketItem>> OnMarketItemsRefreshFinished = delegate { };
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
    }

    public static class SoomlaStore
    {
        static readonly Dictionary<string, PurchasableVirtualItem> products = new Dictionary<string, PurchasableVirtualItem>();
        static bool completeNext;

        // Takes the market products of the assets (packs and goods sold for money) and raises the initialized and refresh-finished events.
        // The refresh lists the products the market holds prices for: this market holds none, so it lists none.
        public static void Initialize(IStoreAssets storeAssets)
        {
            products.Clear();
            foreach (PurchasableVirtualItem item in storeAssets.GetCurrencyPacks().Concat<PurchasableVirtualItem>(storeAssets.GetGoods()))
            {
                if (item.PurchaseType is PurchaseWithMarket market) products[market.MarketItem.ProductId] = item;
            }
            StoreEvents.OnSoomlaStoreInitialized();
            StoreEvents.OnMarketItemsRefreshFinished(new List<MarketItem>());
        }

        // Test switch: the next purchase is paid. Nothing else completes a purchase.
        public static void CompleteNextPurchase() { completeNext = true; }

        public static void BuyMarketItem(string productId, string payload)
        {
            PurchasableVirtualItem item = products[productId];
            if (!completeNext)
            {
                StoreEvents.OnMarketPurchaseCancelled(item);
                return;
            }
            completeNext = false;
            StoreEvents.OnMarketPurchase(item, payload, new Dictionary<string, string> { { "purchaseToken", Guid.NewGuid().ToString("N") } });
        }
    }
}
