/*
 * String constants, each equal to its own name, that StartInterstitial returns and stores as its
 * last result.
 */
namespace RocketAd.Models
{
    public class StartInterstitialResult
    {
        public const string OnCooldown = nameof(OnCooldown);
        public const string RateUs = nameof(RateUs);
        public const string AdFailed = nameof(AdFailed);
        public const string AdStarted = nameof(AdStarted);
    }
}
