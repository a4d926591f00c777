/*
 * Immutable angular bonus zone with a reward type and amount, plus a test of whether an arrow
 * angle lies inside it.
 */
using UnityEngine;

namespace Game.Scripts.Models
{
    public  struct BonusArea
    {
        
        public float  BonusAreaStart { get; }
        public float  BonusAreaEnd { get; }
        public BonusType  BonusType { get; }
        public int  RewardAmount { get; }
        
        public BonusArea(float areaStart,float areaEnd, BonusType type,int rewardAmount) : this()
        {
            BonusAreaStart = areaStart;
            BonusAreaEnd = areaEnd;
            BonusType = type;
            RewardAmount = rewardAmount;
        }

        /// <summary>
        /// Inclusive, and Start must be the larger angle: Start 30, End -30 accepts 0 or -30; if
        /// Start is below End nothing matches.
        /// </summary>
        public bool IsArrowInArea(float currentAngle)
        {
            if (currentAngle <= BonusAreaStart && currentAngle >= BonusAreaEnd)
            {
                return true;
            }

            return false;
        }
    }
}
