// Stand-in for Unity UI (UnityEngine.UI): an outline effect on a graphic; holds its colour, draws nothing.
namespace UnityEngine.UI
{
    public class Outline : Shadow
    {
    }
}
