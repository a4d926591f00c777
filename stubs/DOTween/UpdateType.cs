// Stand-in for DOTween (DG.Tweening): the frame step (Update, LateUpdate, FixedUpdate) that advances a tween.
namespace DG.Tweening
{
    public enum UpdateType
    {
        Normal,
        Late,
        Fixed
    }
}
