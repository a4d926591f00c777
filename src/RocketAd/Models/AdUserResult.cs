/*
 * User-side ad outcome: watched, aborted, unavailable or error, numbered from zero.
 */
namespace RocketAd.Models
{
    public enum AdUserResult
    {
        Watched,
        Aborted,
        NotAvailable,
        Error
    }
}
