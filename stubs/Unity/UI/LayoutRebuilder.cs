// Stand-in for Unity UI (UnityEngine.UI): layout rebuild requests; the one layout pass here (HorizontalLayoutGroup's) runs every frame, so they do nothing.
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
