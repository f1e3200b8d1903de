// Stand-in for the Soomla store SDK: the entities and store assets the client declares its products with.
namespace Soomla
{
    public abstract class SoomlaEntity
    {
        public string Name;

        protected SoomlaEntity(string name) { Name = name; }
    }
}

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
    }

    public class VirtualCategory { }

    public class VirtualCurrency : SoomlaEntity
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name) { }
    }

    public abstract class PurchaseType { }

    public class PurchaseWithMarket : PurchaseType
    {
        public MarketItem MarketItem;

        // price: what the app declares; the market keeps its own prices
        public PurchaseWithMarket(string productId, double price) { MarketItem = new MarketItem { ProductId = productId }; }
    }

    // A product as the market lists it, at the price and currency the market holds for it.
    public class MarketItem
    {
        public string ProductId;
        public string MarketPriceAndCurrency;
        public string MarketCurrencyCode;
    }

    public abstract class PurchasableVirtualItem : SoomlaEntity
    {
        public PurchaseType PurchaseType;

        protected PurchasableVirtualItem(string name, PurchaseType purchaseType) : base(name) { PurchaseType = purchaseType; }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, PurchaseType purchaseType) : base(name, purchaseType) { }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
            : base(name, purchaseType) { }
    }
}
