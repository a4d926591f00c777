/*
 * Ad formats, with None as the zero default.
 */
namespace RocketUtils.Models
{
    public enum AdFormat
    {
        None,
        Banner,
        Interstitial,
        RewardedVideo,
        Native
    }
}
