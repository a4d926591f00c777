/*
 * Two bonus kinds; a default-initialized value is PointsBonus, numbered zero.
 */
namespace Game.Scripts.Models
{
    public enum BonusType
    {
        PointsBonus,
        BallReward
    }
}
