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

        public PurchaseWithMarket(string productId, double price) { MarketItem = new MarketItem(productId, price); }
    }

    // A product as the market lists it; the stand-in market prices in US dollars, the amount written
    // as the device's locale (the current culture) writes money, as a store localizes its prices.
    public class MarketItem
    {
        public string ProductId;
        public string MarketPriceAndCurrency;
        public string MarketCurrencyCode = "USD";

        public MarketItem(string productId, double price)
        {
            ProductId = productId;
            MarketPriceAndCurrency = price.ToString("C", System.Globalization.CultureInfo.CurrentCulture);
        }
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
