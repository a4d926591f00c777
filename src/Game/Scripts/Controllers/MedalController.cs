/*
 * Tracks the player's rank from the highest ball value after each merge and maps ranks to
 * inspector-configured medal icons and text. The merge subscription is made on awake and removed
 * on destroy. RankChanged is raised only when the rank rises.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Scripts.Enums;
using Game.Scripts.Models;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using UnityEngine;

namespace Game.Scripts.Controllers
{
    public class MedalController : SingletonBehaviour<MedalController>
    {
        [UnityEngine.SerializeField] private List<MedalDictionary> _medalDictionary;
        public static event Action RankChanged;
        public List<MedalDictionary> MedalDictionary => _medalDictionary;
        
        protected override void OnAwake(){
            BallSortingController.Merged += OnMerged;
        }

        private void OnDestroy()
        {
            BallSortingController.Merged -= OnMerged;
        }

        private void OnMerged()
        {            
            // Needs a current level at merge time to read its highest ball value.
            UpdateRank(GameController.Instance.CurrentLevel.BallSortingController.MaxBallValue.Value);
        }

        private void UpdateRank(int power = 21)
        {
            // Integer division groups powers in tens: 1–10 give rank 0, 11–20 give 1, and 21 gives
            // 2. A lower value never reduces the stored rank.
            var currentRank = (power - 1) / 10;
            if (PlayerData.Rank < (Rank)currentRank)
            {
                PlayerData.Rank = (Rank)currentRank;
                var rank = (Rank)currentRank;
                UnityEngine.Debug.Log(String.Format("Rank: {0}", rank));
                RankChanged?.Invoke();
            }
        }

        public MedalData GetMedalDataByRank(Rank rank)
        {
            // Returns the first matching entry, or an empty MedalData with no icon or text when
            // the rank is not listed.
            foreach (var data in _medalDictionary.Where(data => rank == data.Rank)) return data.Data;
            return new MedalData();
        }
    }

    [Serializable]
    public struct MedalData
    {
        public Sprite Icon;
        public string PlaceHolderText;
    }

    [Serializable]
    public struct MedalDictionary
    {
        public Rank Rank;
        public MedalData Data;
    }
}
