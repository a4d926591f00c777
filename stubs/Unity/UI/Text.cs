// Stand-in for Unity UI (UnityEngine.UI): a legacy text label; holds its text and size, draws nothing.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_FontSize = 14;

        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }

        public int fontSize
        {
            get => m_FontSize;
            set => m_FontSize = value;
        }
    }
}
