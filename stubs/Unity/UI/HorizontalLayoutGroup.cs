// Stand-in for Unity UI (UnityEngine.UI): lays its active children out in a row from its left edge, each at its own
// width (no padding, spacing or forced sizes); their total width is its preferred width, which a ContentSizeFitter on
// the object applies first. The pass runs after the frame's updates, as Unity's layout rebuild does.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : UIBehaviour
    {
        private void LateUpdate()
        {
            var rect = (RectTransform)transform;
            var width = 0f;
            foreach (Transform child in rect)
            {
                if (child.gameObject.activeSelf && child is RectTransform c)
                {
                    width += c.rect.width;
                }
            }
            var fitter = GetComponent<ContentSizeFitter>();
            if (fitter != null && fitter.horizontalFit == ContentSizeFitter.FitMode.PreferredSize)
            {
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
            }
            var x = rect.rect.xMin;
            foreach (Transform child in rect)
            {
                if (child.gameObject.activeSelf && child is RectTransform c)
                {
                    c.localPosition = new Vector3(x + c.pivot.x * c.rect.width, c.localPosition.y, c.localPosition.z);
                    x += c.rect.width;
                }
            }
        }
    }
}
