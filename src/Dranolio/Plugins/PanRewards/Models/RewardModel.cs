/*
 * Runtime form of a reward with its custom reward data deserialized; GetId returns the same
 * "type:id" string as RewardDTO.GetId.
 */
namespace Dranolio.Plugins.PanRewards.Models
{
    using UnityEngine;

    /// <summary>
    /// Used to hold data of game specific reward process. Should be
    /// derived by each game.
    /// 
    /// Single source of RewardDTO. A custom reward could hold many 
    /// different rewards per different source types.
    /// </summary>
    public class RewardModel
    {
        public int SourceType { get; }

        public int SourceId { get; }
            
        public CustomRewardBase CustomReward { get; }

        public RewardModel(int sourceType, int sourceId, CustomRewardBase reward)
        {
            SourceType = sourceType;
            SourceId = sourceId;
            CustomReward = reward;
        }

        public string GetDescriptor() =>
                string.Join(":", SourceType, CustomReward.GetDescriptor());
        
        /// <summary>
        /// Checks for null before calling CustomReward.Validate, so a model whose mapper produced
        /// no custom reward is rejected instead of throwing.
        /// </summary>
        public bool Validate() => CustomReward != null && CustomReward.Validate();

        public string GetId()
        {
            return string.Join(":", SourceType, SourceId);
        }
    }
}
