// Stand-in for DOTween (DG.Tweening.Core): writes the tweened value.
namespace DG.Tweening.Core
{
    public delegate void DOSetter<in T>(T pNewValue);
}
