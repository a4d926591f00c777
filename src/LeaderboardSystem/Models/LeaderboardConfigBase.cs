/*
 * Singleton base that supplies leaderboard settings as virtual properties, so each subclass
 * overrides only what differs: enabled, refresh 10, data expiry 60, receive timeout 5.
 */
#region

using CodeStage.AntiCheat.ObscuredTypes;
using Game.Scripts.Models;

#endregion

namespace LeaderboardSystem.Models
{
    /// <summary>
    /// The base class for each leaderboard config.
    /// </summary>
    public class LeaderboardConfigBase<T> : Singleton<T> where T : class, new()
    {
        public virtual bool LeaderboardEnabled => true;
        public virtual float ExpiredLeaderboardRefreshInterval => 10f;
        public virtual float LeaderboardDataExpireDuration => 60f;
        public virtual float LeaderboardDataReceiveTimeout => 5f;
    }
}
