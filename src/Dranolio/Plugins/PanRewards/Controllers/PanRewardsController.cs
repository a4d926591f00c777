/*
 * Keeps the player's unclaimed rewards and turns them into popups. AddRewards appends incoming
 * DTOs to RewardData's unclaimed list, skips any whose source type and id are already stored, and
 * saves the list. NotifyRewards maps the stored DTOs to models, drops invalid ones and merges
 * those with equal descriptors. It then replaces the stored list with the merged result and
 * registers a popup for each reward not already pending. When a popup closes it calls ClaimReward
 * with the reward id, which removes that id from storage and from the pending list.
 */
namespace Dranolio.Plugins.PanRewards.Controllers
{
    using System.Collections.Generic;
    using Game.Scripts.Models;
    using RewardSystem.Models;
    using RocketLog;
    using PanNavigation;
    using PanNavigation.Models;
    using DraneVel.Models;
    using Models;
    using Dranolio.Plugins.Utility.Serialization;
    using LeaderboardSystem.Game.Models;
    using Assets.Game.Scripts.UI.Popups;
    using CodeStage.AntiCheat.ObscuredTypes;
    using UnityEngine;
    using RewardData = Game.Scripts.Models.Singleton<RewardSystem.Models.RewardData>;

    public class PanRewardsController
    {
        /// <summary>
        /// Ids that already have a popup queued: NotifyRewardsAsPack adds them and ClaimReward
        /// removes them. The list is static and not saved, so it starts empty every session.
        /// </summary>
        private static List<string> _pendingRewardIds = new List<string>();
        private static RocLog _log = new RocLog("PanRewardsController", DebugLevels.Info);

        public static PanGmRewards Rewards { get; private set; } = new PanGmRewards();
        public static void AddRewards(RewardCollectionDTO rewardCollection)
        {
            // A reward is added only when no stored entry has the same source type and id.
            // Duplicates inside one incoming collection are also dropped, because the first copy
            // is added before the next one is checked.
            foreach (var incomingReward in rewardCollection.Rewards)
            {
                var found = false;

                foreach (var rewardDto in RewardData.Instance.UnclaimedRewards)
                {
                    if (rewardDto.SourceId == incomingReward.SourceId && rewardDto.SourceType == incomingReward.SourceType)
                    {
                        found = true;
                        break;
                    }
                }

                if (found == false)
                {
                    RewardData.Instance.UnclaimedRewards.Add(incomingReward);
                    // The list is saved under "reward_unclaimedRewards" right after each addition.
                    ObscuredPrefs.SetString("reward_unclaimedRewards", RewardData.Instance._unclaimedRewards.Current);
                }
            }
        }

        public static void QuickReward(int rewardSource, CustomRewardBase reward)
        {
            // Shows a popup directly without storing the reward. The id part is
            // rewardSource.GetHashCode(), which for an int is the value itself, so source 1 gives
            // id "1:1".
            Nav.Popup.Register(new PanRewardPopupParams(new RewardModel(rewardSource, rewardSource.GetHashCode(), reward)));
        }   

        public static void ClaimReward(string rewardId)
        {
            foreach (var rewardDTO in RewardData.Instance.UnclaimedRewards)
            {
                // Removing inside the foreach works only because the loop breaks at once; another
                // iteration would throw InvalidOperationException.
                if (rewardDTO.GetId() == rewardId)
                {
                    RewardData.Instance.UnclaimedRewards.Remove(rewardDTO);
                    _pendingRewardIds.Remove(rewardId);
                    break;
                }
            }

            ObscuredPrefs.SetString("reward_unclaimedRewards", RewardData.Instance._unclaimedRewards.Current);
        }

        public static void NotifyRewards()
        {   
            if (HasRewards() == false)
            {
                return;
            }

            NotifyRewardsAsPack(ExtractAndMergeRewards());
        }

        public static bool HasRewards()
        {
            return RewardData.Instance.UnclaimedRewards.Count > 0;
        }

        /// <summary>
        /// Builds the merged list in stored order: each valid model is merged into the first
        /// earlier model with an equal descriptor, or appended otherwise. For stored A, B, C where
        /// A and C share a descriptor, the result is A with C merged into it, then B; C's source id
        /// is not kept.
        /// </summary>
        private static List<RewardModel> ExtractAndMergeRewards()
        {
            var rewardMapper = PanTypeMapper.GetMapper<RewardDTO, RewardModel>();
            var rewards = new List<RewardModel>();

            foreach (var rewardDTO in RewardData.Instance.UnclaimedRewards)
            {
                var rewardModel = rewardMapper.Map(rewardDTO);

                if (rewardModel.Validate() == false)
                {
                    continue;
                }
                
                var merged = false;

                foreach (var earlierModel in rewards)
                {
                    if (rewardModel.CustomReward.GetDescriptor() == earlierModel.CustomReward.GetDescriptor())
                    {
                        earlierModel.CustomReward.Merge(rewardModel.CustomReward);
                        merged = true;
                        break;
                    }
                }
                
                if (merged == false)
                {
                    rewards.Add(rewardModel);
                }
            }

            return rewards;
        }

        private static void NotifyRewardsAsPack(List<RewardModel> rewardsList)
        {
            _log.Debug("Begin notify: " + JsonUtility.ToJson(new
            {
                rewards = rewardsList
            }));
            // The stored list is cleared and refilled with the merged DTOs only, so invalid
            // rewards and rewards merged into another are removed from it here.
            RewardData.Instance.UnclaimedRewards.Clear();
            
            var rewardMapper = PanTypeMapper.GetMapper<RewardModel, RewardDTO>();
            
            foreach (var rewardModel in rewardsList)
            {
                var rewardDTO = rewardMapper.Map(rewardModel);
                
                _log.Debug(string.Format("Request to notify with popup => reward id: {0}", rewardDTO.GetHashCode()));
                
                RewardData.Instance.UnclaimedRewards.Add(rewardDTO);
                
                // Rewards whose id is already pending go back into storage but are not queued
                // again, so repeated NotifyRewards calls do not stack popups for the same reward.
                if (_pendingRewardIds.Contains(rewardModel.GetId()) == false)
                {
                    _log.Debug(string.Format("Not pending, notify reward: {0} => {1}",
                            rewardDTO.GetHashCode(),
                            rewardDTO.ToString()));
                    
                    // Leaderboard rewards get the league popup; other source types get the plain
                    // reward popup, which claims the reward when it closes.
                    switch (rewardModel.SourceType)
                    {
                        case RewardSourceType.Leaderboard:
                        {
                            if (Singleton<LeaderboardConfig>.Instance.LeaderboardEnabled)
                            {
                                Nav.Popup.Register(new LeagueRewardPopupParams(rewardModel));
                            }
                            else
                            {
                                // With leaderboards disabled the reward is dropped from storage.
                                // RewardDTO is a struct, so Remove matches the value just added by
                                // its field values.
                                RewardData.Instance.UnclaimedRewards.Remove(rewardDTO);    
                            }
                            break;
                        }
                        default:
                        {
                            Nav.Popup.Register(new PanRewardPopupParams(rewardModel));
                            break;
                        }
                    }
                    
                    _pendingRewardIds.Add(rewardDTO.GetId());
                }
            }
        }
    }
}
