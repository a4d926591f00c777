/*
 * Links a MaskBehaviour's mask images to a UIElement's enable state, inverted: the masks are shown
 * when the element reports disabled and hidden when it reports enabled. Initialize fills the
 * element reference from the same GameObject when it is unset.
 */
using UnityEngine;

namespace RalriNex.Behaviours.UI.Users
{
    public class ElementMaskBehaviour : MaskBehaviour
    {
        [SerializeField]
        protected UIElement Element;

        protected override void Awake()
        {
            // base.Awake runs Initialize first, so Element is resolved before the subscription.
            base.Awake();
            Element.EnableStateChanged += OnElementEnableStatusChanged;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Element.EnableStateChanged -= OnElementEnableStatusChanged;
        }

        protected virtual void OnElementEnableStatusChanged(bool status)
        {
            Enable(!status);
        }

        protected override void Initialize()
        {
            if (Initialized)
                return;

            base.Initialize();

            if (!Element)
            {
                Element = GetComponent<UIElement>();
            }
        }
    }
}
