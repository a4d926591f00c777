/*
 * Receives drags on the carousel surface and passes each one to the slider and then to the
 * ScrollRect. The order matters: BeginDrag kills any snap tween before the ScrollRect starts
 * dragging, and DragEnd reads the scroller's velocity before ScrollRect.OnEndDrag handles the
 * release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Scripts.UI.Slider
{
    public class NewSliderSurfaceElement: MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] private NewCarouselSlider _slider;
        [SerializeField] private ScrollRect _scroller;

        public void OnBeginDrag(PointerEventData eventData)
        {
            _slider.BeginDrag(eventData);
            _scroller.OnBeginDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            _slider.OnDrag(eventData);
            _scroller.OnDrag(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            _slider.DragEnd(eventData);
            _scroller.OnEndDrag(eventData);
        }
    }
}
