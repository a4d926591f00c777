// Stand-in for DOTween (DG.Tweening): callback of a tween event.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
