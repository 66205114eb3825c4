// Stand-in of the app store's billing SDK: a billing service that is not rebuilt. It answers
// unpaid: products can be listed, but a purchase fails, nothing is owned and there is nothing to
// restore. Only a test's own call (ApproveNextPurchaseForTest, FailNextConsumeForTest) makes it
// answer a purchase or fail a consume; no start, setting or class of the program calls them.
using System.Collections.Generic;

namespace Plugins
{
    public static class AppStore
    {
        // The store's answer codes.
        public const int Ok = 0, BillingUnavailable = 3, ItemAlreadyOwned = 7, ItemNotOwned = 8;

        public class Purchase
        {
            public string productId, receipt, signature;
        }

        static readonly Dictionary<string, Purchase> owned = new Dictionary<string, Purchase>();
        static Purchase approved;
        static bool failConsume;

        public static bool LoadProducts() { return true; }

        // The purchase asked for, or null with the answer code.
        public static Purchase Buy(string productId, out int response)
        {
            if (owned.ContainsKey(productId)) { response = ItemAlreadyOwned; return null; }
            if (approved == null) { response = BillingUnavailable; return null; }
            Purchase bought = approved;
            approved = null;
            bought.productId = productId;
            owned[productId] = bought;
            response = Ok;
            return bought;
        }

        public static bool Consume(string productId)
        {
            if (failConsume) { failConsume = false; return false; }
            return owned.Remove(productId);
        }

        public static Purchase Restore(string productId)
        {
            owned.TryGetValue(productId, out Purchase p);
            return p;
        }

        public static void ApproveNextPurchaseForTest(string receipt, string signature)
        {
            approved = new Purchase { receipt = receipt, signature = signature };
        }

        public static void FailNextConsumeForTest() { failConsume = true; }

        public static void ResetForTest()
        {
            owned.Clear();
            approved = null;
            failConsume = false;
        }
    }
}
