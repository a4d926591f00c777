// Stand-in for DOTween (DG.Tweening): Fast takes the shortest way, FastBeyond360 turns the whole given angle.
namespace DG.Tweening
{
    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }
}
