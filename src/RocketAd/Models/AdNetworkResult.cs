/*
 * Network-side ad request outcome: fill, no fill or failure.
 */
namespace RocketAd.Models
{
    public enum AdNetworkResult
    {
        Fill,
        NoFill,
        Fail
    }
}
