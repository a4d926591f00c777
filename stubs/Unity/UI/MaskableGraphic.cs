// Stand-in for Unity UI (UnityEngine.UI): a Graphic that a mask could clip (nothing is clipped here).
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
