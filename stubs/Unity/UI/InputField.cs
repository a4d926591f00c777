// Stand-in for Unity UI (UnityEngine.UI): a text entry. The host types by setting text, then invoking onEndEdit with
// it (as leaving the field does).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string m_Text = "";
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();

        public string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }

        public SubmitEvent onEndEdit
        {
            get => m_OnEndEdit;
            set => m_OnEndEdit = value;
        }
    }
}
