// Stand-in for the Prime31 Amazon IAP plug-in: products not found, purchases refused unless a test's own call pays.
using System;
using System.Collections.Generic;

namespace Prime31
{
    public class AmazonItem
    {
        public string sku, price, description, title;
    }

    public class AmazonReceipt
    {
        public string type, sku, token;
    }

    public static class AmazonIAP
    {
        public static readonly List<AmazonItem> availableItems = new();
        public static readonly List<string[]> itemDataRequests = new();
        public static readonly List<string> purchaseRequests = new();
        static readonly Dictionary<string, string> _armed = new();
        static int _tokens;

        /// <summary>
        /// This answers at once from availableItems and raises itemDataRequestFinishedEvent before
        /// returning. The plug-in asks Amazon's store and reports later through AmazonIAPManager's
        /// events.
        /// </summary>
        public static void initiateItemDataRequest(string[] skus)
        {
            itemDataRequests.Add((string[])skus.Clone());
            var unavailable = new List<string>();
            var found = new List<AmazonItem>();
            foreach (var sku in skus)
            {
                var item = availableItems.Find(i => i.sku == sku);
                if (item == null)
                    unavailable.Add(sku);
                else
                    found.Add(item);
            }
            AmazonIAPManager.itemDataRequestFinishedEvent?.Invoke(unavailable, found);
        }

        // Paid only if armed by Pay(sku), once per arming.
        public static void initiatePurchaseRequest(string sku)
        {
            // The purchase is settled at once with no store dialog, unlike the plug-in, whose
            // outcome comes later through AmazonIAPManager's events.
            purchaseRequests.Add(sku);
            string type;
            if (_armed.TryGetValue(sku, out type))
                _armed.Remove(sku);
            if (type == null)
            {
                AmazonIAPManager.purchaseFailedEvent?.Invoke(availableItems.Exists(i => i.sku == sku) ? "FAILED" : "INVALID_SKU");
                return;
            }
            var receipt = new AmazonReceipt { type = type, sku = sku, token = "token" + (++_tokens) };
            AmazonIAPManager.purchaseSuccessfulEvent?.Invoke(receipt);
        }

        // type: "CONSUMABLE" or "ENTITLED".
        public static void Pay(string sku, string type = "CONSUMABLE") { _armed[sku] = type; }

        public static void RaisePurchaseUpdates(List<string> revokedSkus, List<AmazonReceipt> receipts)
        {
            AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent?.Invoke(revokedSkus ?? new List<string>(), receipts ?? new List<AmazonReceipt>());
        }

        public static void Reset()
        {
            availableItems.Clear();
            itemDataRequests.Clear();
            purchaseRequests.Clear();
            _armed.Clear();
            _tokens = 0;
            StandIn.ClearEvents(typeof(AmazonIAPManager));
        }
    }

    public static class AmazonIAPManager
    {
        public static Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
        public static Action itemDataRequestFailedEvent;
        public static Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
        public static Action purchaseUpdatesRequestFailedEvent;
        public static Action<AmazonReceipt> purchaseSuccessfulEvent;
        public static Action<string> purchaseFailedEvent;
        public static Action<bool> onSdkAvailableEvent;
    }
}
