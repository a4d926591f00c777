// Stand-in for the app-store billing service and its review prompt: every purchase answers unpaid; nothing is restored;
// the review prompt only logs.
using System;
using StandInSupport;

namespace Billing
{
    public static class AppStore
    {
        /// <summary>Test seam: the store's answer for a product id (true = paid). Unset, nothing is paid.</summary>
        internal static Func<string, bool> Answer;

        public static void Purchase(string productId, Action<bool, string> done)
        {
            var paid = Answer != null && Answer(productId);
            var reason = paid ? "paid" : "no billing here: purchase not paid";
            Console.Error.WriteLine($"[Store] purchase '{productId}': {reason}");
            StandInLoop.Post(() => done?.Invoke(paid, reason));
        }

        public static void Restore(Action<bool> done)
        {
            Console.Error.WriteLine("[Store] restore: nothing to restore");
            StandInLoop.Post(() => done?.Invoke(false));
        }

        public static void RequestReview()
        {
            Console.Error.WriteLine("[Store] review prompt asked for");
        }
    }
}
