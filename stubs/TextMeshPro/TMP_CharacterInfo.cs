// Stand-in for TextMesh Pro (TMPro): one laid-out character.
namespace TMPro
{
    public struct TMP_CharacterInfo
    {
        public bool isVisible;
        public int vertexIndex;
        public int materialReferenceIndex;
    }
}
