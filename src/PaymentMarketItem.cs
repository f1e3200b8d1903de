/*
 * Holds one store product's id, price string, parsed price, currency code and symbol, built either
 * from raw strings or from the store library's MarketItem.
 */
using UnityEngine;
using System.Globalization;

using Soomla.Store;

public class PaymentMarketItem
{
    public string productId;
    public string marketPriceAndCurrency;
    public float price;
    public string currencyCode;
    public string simbol;

    public PaymentMarketItem(string productId, string marketPriceAndCurrency)
    {
        this.productId = productId;
        this.marketPriceAndCurrency = marketPriceAndCurrency;
        this.price = this.GetPrice(this.marketPriceAndCurrency);
    }

    /// <summary>
    /// A null item leaves every field at its default, so price is 0 here rather than the -1 a
    /// failed parse gives.
    /// </summary>
    public PaymentMarketItem(MarketItem market)
    {
        if(market == null)
            return;

        productId = market.ProductId;
        marketPriceAndCurrency = market.MarketPriceAndCurrency;
        price = GetPrice(marketPriceAndCurrency);

        currencyCode = market.MarketCurrencyCode;
        simbol = GetCurrencySymbol(market.MarketPriceAndCurrency);

    }

    private float GetPrice(string marketPriceAndCurrency)
    {
        // Parses with the current culture and returns -1 on failure; signs, whitespace, thousands
        // separators, the culture's currency symbol and parentheses are accepted, so "(1.50)"
        // gives -1.5.
        float price = -1;
        try
        {
            price = float.Parse(marketPriceAndCurrency, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowParentheses | NumberStyles.AllowCurrencySymbol | NumberStyles.AllowTrailingSign | NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands | NumberStyles.AllowDecimalPoint);
        }
        catch { }

        return price;
    }

    public static string GetCurrencySymbol(string code)
    {
        // Takes only the first character of the string, so it needs a non-empty argument.
        return code[0].ToString();
    }

    public void Print()
    {
        string text = string.Empty;
        text = text + "ProductId: " + this.productId + "\n";
        text = text + "CurrencyCode: " + this.currencyCode + "\n"; ;
        text = text + "Price: " + this.price + "\n";
        text = text + "Simbol: " + this.simbol + "\n";
        text = text + "MarketPriceAndCurrency:" + this.marketPriceAndCurrency + "\n";

        Debug.Log(text);
    }
}
