// Stand-in for Unity UI (UnityEngine.UI): the base of interactive controls; interactable unless it or a parent
// CanvasGroup says otherwise.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }

        public Image image
        {
            get => m_TargetGraphic as Image;
            set => m_TargetGraphic = value;
        }

        // As the editor does when the control is added: the graphic on the same object is its target.
        protected override void Awake()
        {
            base.Awake();
            if (m_TargetGraphic == null)
            {
                m_TargetGraphic = GetComponent<Graphic>();
            }
        }

        public virtual bool IsInteractable() => m_Interactable && GroupsAllowInteraction();

        private bool GroupsAllowInteraction()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var ignoreParents = false;
                foreach (var group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.interactable)
                    {
                        return false;
                    }
                    ignoreParents |= group.ignoreParentGroups;
                }
                if (ignoreParents)
                {
                    break;
                }
            }
            return true;
        }

        // Unity's selectables take the press (so it does not reach a parent); transitions are not drawn here.
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }
    }
}
