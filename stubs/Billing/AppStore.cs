// Stand-in for the platform's app store billing: no real store; every purchase answers unpaid unless a test's own
// call sets AppStore.AnswerPaid = true. Paid purchases get a receipt that the game server checks once (Verify).
using System;
using System.Collections.Generic;

namespace Billing
{
    public static class AppStore
    {
        public static bool AnswerPaid;

        private static readonly Dictionary<string, string> openReceipts = new Dictionary<string, string>();

        public static void Purchase(string productId, Action<bool, string> onDone)
        {
            string receipt = null;
            if (AnswerPaid)
            {
                receipt = "receipt-" + Guid.NewGuid().ToString("N");
                lock (openReceipts) openReceipts[receipt] = productId;
            }
            onDone(receipt != null, receipt);
        }

        // True once for a receipt this store issued for that product.
        public static bool Verify(string receipt, string productId)
        {
            lock (openReceipts)
            {
                string product;
                return receipt != null && openReceipts.TryGetValue(receipt, out product) && product == productId
                    && openReceipts.Remove(receipt);
            }
        }
    }
}
