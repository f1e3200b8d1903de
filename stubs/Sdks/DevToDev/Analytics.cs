// Stand-in for the devtodev analytics SDK (legacy static API): events wait in a buffer until sent; both lists are readable.
using System.Collections.Generic;
using System.Linq;

namespace DevToDev
{
    public class CustomEventParams
    {
        public readonly Dictionary<string, object> Params = new Dictionary<string, object>();

        public void AddParam(string key, int value) { Params[key] = value; }

        public void AddParam(string key, string value) { Params[key] = value; }
    }

    public static class Analytics
    {
        public static readonly List<(string Name, Dictionary<string, object> Params)> Buffered = new List<(string, Dictionary<string, object>)>();
        public static readonly List<(string Name, Dictionary<string, object> Params)> Sent = new List<(string, Dictionary<string, object>)>();

        public static void CustomEvent(string eventName, CustomEventParams eventParams) { Buffered.Add((eventName, eventParams.Params)); }

        public static void RealPayment(string transactionId, float inAppPrice, string inAppName, string inAppCurrencyISOCode)
        {
            Buffered.Add(("RealPayment", new Dictionary<string, object> { { "transactionId", transactionId }, { "price", inAppPrice }, { "name", inAppName }, { "currency", inAppCurrencyISOCode } }));
        }

        public static void InAppPurchase(string purchaseId, string purchaseType, int purchaseAmount, int purchasePrice, string purchaseCurrency)
        {
            Buffered.Add(("InAppPurchase", new Dictionary<string, object> { { "id", purchaseId }, { "type", purchaseType }, { "amount", purchaseAmount }, { "price", purchasePrice }, { "currency", purchaseCurrency } }));
        }

        public static void LevelUp(int level, Dictionary<string, int> resources)
        {
            Dictionary<string, object> param = resources.ToDictionary(r => r.Key, r => (object)r.Value);
            param["level"] = level;
            Buffered.Add(("LevelUp", param));
        }

        /// <summary>
        /// Sending stays in memory here: the buffer only moves into Sent, where the real devtodev
        /// SDK uploads buffered events to its servers.
        /// </summary>
        public static void SendBufferedEvents()
        {
            Sent.AddRange(Buffered);
            Buffered.Clear();
        }

        public static void EndSession()
        {
            Buffered.Add(("EndSession", new Dictionary<string, object>()));
            SendBufferedEvents();
        }
    }
}
