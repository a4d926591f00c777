/*
 * Empty handlers for the three drag interfaces make this object take drags that start on it, so
 * those drags reach no parent scroll view.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game.Scripts.UI.Slider
{
    public class ExternalSliderBlocker : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        public void OnDrag(PointerEventData eventData)
        {
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
        }

        public void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}
