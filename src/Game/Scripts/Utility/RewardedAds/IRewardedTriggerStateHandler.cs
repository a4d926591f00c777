/*
 * Callbacks for a rewarded-ad trigger: trigger, no connection, ad readiness, and finish with a
 * watched flag.
 */
namespace Game.Scripts.Utility.RewardedAds
{
    public interface IRewardedTriggerStateHandler
    {
        void OnTrigger();
        void OnNoInternet();
        void OnWaitForAd(); 
        void OnAdReady();
        void OnAdNotReady();
        void OnAdFinished(bool watched);
    }
}
