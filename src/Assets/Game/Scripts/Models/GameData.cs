/*
 * Holds level score thresholds loaded from a JSON resource, plus level range lists parsed from
 * GameConfig. Load must run before the threshold getters, since it fills both the raw long scores
 * and their ScientificFloat copies. Levels inside the table read their threshold directly. Past
 * the table, the threshold at a fixed pivot entry is raised by the configured multiplier once per
 * level beyond the pivot. The Old variants do the same from the raw long array.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Scripts.Models;
using Fentator.FloatingPoint;
using UnityEngine;

namespace Assets.Game.Scripts.Models
{
    [CreateAssetMenu(menuName = "GameData")]
    public class GameData : ScriptableObject
    {
        #region VARIABLES

        public long[] Scores;

        public int[] MinLevelRange;
        public int[] MaxLevelRange;
        public int[] HardLevels;

        public List<ScientificFloat> ScientificScores;

        /// <summary>
        /// Private mirror of the JSON layout for JsonUtility; Load copies only Scores out of it.
        /// </summary>
        private struct gameData
        {
            public long[] Scores;

            public int[] MinLevelRange;
            public int[] MaxLevelRange;
            public int[] HardLevels;
        }

        #endregion

        #region METHODS

        private string _scoreListPath = "Assets/Game/Resources/gameData.json";

        public void Load()
        {
            var data =
                JsonUtility.FromJson<gameData>(Resources.Load<TextAsset>("gameData").ToString());

            Scores = data.Scores;
            // Conversion runs only when the list is null, so an already populated list is kept
            // even if the JSON scores differ.
            if (ScientificScores == null)
            {
                ScientificScores = new List<ScientificFloat>();
                foreach (var score in Scores)
                {
                    ScientificScores.Add((ulong)score);
                }
            }


            // The config values are read as comma-separated text, e.g. "3,5,8" becomes [3, 5, 8];
            // any non-numeric part makes int.Parse throw.
            MaxLevelRange = Singleton<GameConfig>.Instance.MaxLevelRange.ToString().Split(',').Select(int.Parse).ToArray();
            MinLevelRange = Singleton<GameConfig>.Instance.MinLevelRange.ToString().Split(',').Select(int.Parse).ToArray();
     
        }

        /// <summary>
        /// Level is 1-based. With 50 entries, pivot LevelThresholdForLevelCalculation 50 and
        /// multiplier 1.1, level 52 returns entry 49 times 1.1^2.
        /// </summary>
        public ScientificFloat GetCurrentLevelThreshold(int level)
        {
            if (level <= ScientificScores.Count)
            {
                return ScientificScores[level - 1];
            }

            int levelInBetween = level - Singleton<GameConfig>.Instance.LevelThresholdForLevelCalculation;
            return ScientificScores[Singleton<GameConfig>.Instance.LevelThresholdForLevelCalculation - 1] *
                   (ScientificFloat)Mathf.Pow(Singleton<GameConfig>.Instance.ScoreThresholdMultiplier, levelInBetween);
        }

        public ScientificFloat OldGetCurrentLevelThreshold(int level)
        {
            if (level <= Scores.Length)
            {
                return (ScientificFloat)(ulong)Scores[level - 1];
            }

            int levelInBetween = level - Singleton<GameConfig>.Instance.LevelThresholdForLevelCalculation;
            return (ScientificFloat)(Scores[Singleton<GameConfig>.Instance.LevelThresholdForLevelCalculation - 1] *
                                     Mathf.Pow(Singleton<GameConfig>.Instance.ScoreThresholdMultiplier, levelInBetween));
        }

        public ScientificFloat OldGetNextLevelThreshold(int level)
        {
            if (level <= Scores.Length - 1)
            {
                return (ScientificFloat)(ulong)Scores[level];
            }

            int levelInBetween = level - Singleton<GameConfig>.Instance.LevelThresholdForLevelCalculation;
            return (ScientificFloat)(Scores[Singleton<GameConfig>.Instance.LevelThresholdForLevelCalculation - 1] *
                                     Mathf.Pow(Singleton<GameConfig>.Instance.ScoreThresholdMultiplier, levelInBetween));
        }

        /// <summary>
        /// Returns the threshold of level + 1, matching GetCurrentLevelThreshold(level + 1); with
        /// 50 entries, level 50 gives entry 49 times the multiplier to the power 1.
        /// </summary>
        public ScientificFloat GetNextLevelThreshold(int level)
        {
            if (level <= ScientificScores.Count - 1)
            {
                return ScientificScores[level];
            }

            int levelInBetween = level + 1 - Singleton<GameConfig>.Instance.LevelThresholdForLevelCalculation;
            return ScientificScores[Singleton<GameConfig>.Instance.LevelThresholdForLevelCalculation - 1] *
                   (ScientificFloat)Mathf.Pow(Singleton<GameConfig>.Instance.ScoreThresholdMultiplier, levelInBetween);
        }

        #endregion
    }
}
