// Stand-in for the app store's billing service (not a real store): a purchase request is logged and
// answered unpaid, unless a test sets answersPaid.
namespace Store
{
    public static class BillingService
    {
        /// <summary>What purchase answers; false unless a test sets it.</summary>
        public static bool answersPaid;

        /// <summary>Logs the request; true means paid.</summary>
        public static bool purchase(string productId)
        {
            UnityEngine.Debug.Log("Store purchase " + productId + ": " + (answersPaid ? "paid" : "unpaid"));
            return answersPaid;
        }
    }
}
