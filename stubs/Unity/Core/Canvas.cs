// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
namespace UnityEngine
{
    // A root canvas covers the screen, as Unity's screen-space overlay canvas: its rect is the screen in
    // pixels divided by scaleFactor, centred on the screen, so world positions under it are screen pixels.
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        private float _scaleFactor = 1f;

        public int sortingOrder { get; set; }

        internal void FitToScreen()
        {
            if (!(transform is RectTransform rt) || rt.parent != null)
            {
                return;
            }
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.zero;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(Screen.width / _scaleFactor, Screen.height / _scaleFactor);
            rt.localScale = new Vector3(_scaleFactor, _scaleFactor, _scaleFactor);
            rt.localRotation = Quaternion.identity;
            rt.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        }
    }
}
