/*
 * Turns a leaderboard reward DTO into a custom reward: for the league source type it parses the
 * DTO's reward JSON into a LeagueReward, and for any other type it returns null.
 */
using LeaderboardSystem.Variations.HR.Models;
using Dranolio.Plugins.PanRewards.Models;
using Dranolio.Plugins.Utility.Serialization;
using UnityEngine;

namespace Game.Scripts.LeaderboardRelated
{
    public class RewardMapper : ObjectMapper<RewardDTO, CustomRewardBase>
    {
        public override CustomRewardBase Map(RewardDTO source)
        {
            switch (source.SourceType)
            {
                //burada source type var ise ona göre custom reward atıyoruz
                case((int)RewardType.League):
                    return JsonUtility.FromJson<LeagueReward>(source.Reward);
                default:
                    return null;
            }
        }
    }
}
