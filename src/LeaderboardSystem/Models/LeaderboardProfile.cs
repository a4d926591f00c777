/*
 * Serializable leaderboard entry: name, level and region are public fields, while id, rank and
 * score are protected and exposed through properties. Unity's JsonUtility reads and writes only
 * the public fields, so mappers fill id, rank and score afterwards through SetData.
 */
#region

using Game.Scripts.Controllers;
using UnityEngine;

#endregion

namespace LeaderboardSystem.Models
{
    [System.Serializable]
    public class LeaderboardProfile
    {
        protected long playerId;
        protected uint rank, score;
        
        public string playerName;
        public int playerLevel;
        public string region;

        /// <summary>
        /// True when this entry belongs to the local player.
        /// </summary>
        public bool IsPlayer => PlayerId == GameController.Instance.PlayerId;

        public uint Score
        {
            get => score;
            set => score = value;
        }
        
        public uint Rank
        {
            get => rank;
            set => rank = value;
        }
        
        public long PlayerId
        {
            get => playerId;
            set => playerId = value;
        }
        
        public int PlayerLevel
        {
            get => playerLevel;
            set => playerLevel = value;
        }

        public void SetData(long id, uint rank, uint score, string playerName, int playerLevel, string region)
        {
            playerId = id;
            this.rank = rank;
            this.score = score;
            this.playerName = playerName;
            this.playerLevel = playerLevel;
            this.region = region;
        }
    }
}
