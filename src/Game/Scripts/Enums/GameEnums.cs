/*
 * Shared enums for timer phases, power-up kinds, ball kinds and shop items, each numbered from
 * zero.
 */
namespace Game.Scripts.Enums
{
    public enum TimerState
    {
        Started,
        Running,
        Ended,
    }
    
    public enum PowerUpType
    {
        Undo,
        Bomb,
        Rainbow
    }
    
    public enum EBallType
    {
        Normal,
        Rainbow,
        Bomb,
    }
    
    public enum ShopItem
    {
        Undo,
        PopOne,
        RainbowBall
    }
}
