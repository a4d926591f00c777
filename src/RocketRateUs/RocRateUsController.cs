using RocketLog;

namespace RocketRateUs
{
    // Stands in for the app store's review prompt: it only logs that the prompt was asked for.
    public static class RocRateUsController
    {
        private static readonly RocLog Log = new RocLog(nameof(RocRateUsController), DebugLevels.Debug);

        public static void ShowRateUs()
        {
            Log.Info("Store review prompt asked for.");
        }
    }
}
