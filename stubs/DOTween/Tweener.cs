// Stand-in for DOTween (DG.Tweening): a tween that drives one value.
namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
        protected Tweener(float duration) : base(duration)
        {
        }
    }
}
