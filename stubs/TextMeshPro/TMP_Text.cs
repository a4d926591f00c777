// Stand-in for TextMesh Pro (TMPro): a text label; holds its text and lays out one quad a character for
// textInfo, draws nothing.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        private const float QuadHeight = 36f;

        [SerializeField] protected string m_text = "";

        private TMP_TextInfo _textInfo;

        public virtual string text
        {
            get => m_text;
            set
            {
                m_text = value ?? "";
                havePropertiesChanged = true;
            }
        }

        public bool havePropertiesChanged { get; set; } = true;

        public TMP_TextInfo textInfo => _textInfo ??= new TMP_TextInfo();

        // Lays the characters out left to right, each a quad half as wide as it is high.
        public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false)
        {
            var info = textInfo;
            var count = m_text.Length;
            var width = QuadHeight * 0.5f;
            info.characterCount = count;
            info.characterInfo = new TMP_CharacterInfo[count];
            var vertices = new Vector3[count * 4];
            for (var i = 0; i < count; i++)
            {
                info.characterInfo[i] = new TMP_CharacterInfo
                {
                    isVisible = !char.IsWhiteSpace(m_text[i]),
                    vertexIndex = i * 4,
                    materialReferenceIndex = 0
                };
                var x = i * width;
                vertices[i * 4] = new Vector3(x, 0f, 0f);
                vertices[i * 4 + 1] = new Vector3(x, QuadHeight, 0f);
                vertices[i * 4 + 2] = new Vector3(x + width, QuadHeight, 0f);
                vertices[i * 4 + 3] = new Vector3(x + width, 0f, 0f);
            }
            info.meshInfo = new[] { new TMP_MeshInfo { vertices = vertices } };
            havePropertiesChanged = false;
        }

        public void UpdateVertexData()
        {
        }
    }
}
