// Stand-in for DOTween (DG.Tweening.Core): reads the tweened value.
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
}
