using Billing;

namespace RocketRateUs
{
    // Asks the app store for its review prompt.
    public static class RocRateUsController
    {
        public static void ShowRateUs()
        {
            AppStore.RequestReview();
        }
    }
}
