/*
 * Supplies the store library's asset description: one virtual currency and one currency pack per
 * product id passed in, with no goods or categories. Each pack uses the lower-cased id as its
 * name, item id and market product id, grants 1 unit and carries a market price of 20.
 */
using System.Collections.Generic;
using Soomla.Store;

public class AndroidPurchase : IStoreAssets
{
    private VirtualCurrency key;
    private List<VirtualCurrencyPack> keyPacks = new List<VirtualCurrencyPack>();

    public AndroidPurchase(string[] data)
    {
        key = new VirtualCurrency("Coins", string.Empty, "com.jollywingsfree");

        for (int i = 0; i < data.Length; i++)
        {
            VirtualCurrencyPack pack = new VirtualCurrencyPack(data[i].ToLower(), "Test", data[i].ToLower(), 1, "com.jollywingsfree", new PurchaseWithMarket(data[i].ToLower(), 20d));
            keyPacks.Add(pack);
        }
    }

    public int GetVersion()
    {
        return 4;
    }

    public VirtualCurrency[] GetCurrencies()
    {
        return new VirtualCurrency[] { key };
    }

    public VirtualGood[] GetGoods()
    {
        return new VirtualGood[0];
    }

    public VirtualCurrencyPack[] GetCurrencyPacks()
    {
        return keyPacks.ToArray();
    }

    public VirtualCategory[] GetCategories()
    {
        return new VirtualCategory[0];
    }
}
