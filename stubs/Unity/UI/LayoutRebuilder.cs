// Stand-in for Unity UI (UnityEngine.UI): layout rebuild requests; there is no layout pass here, so they do nothing.
namespace UnityEngine.UI
{
    public class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }

        public static void MarkLayoutForRebuild(RectTransform rect)
        {
        }
    }
}
