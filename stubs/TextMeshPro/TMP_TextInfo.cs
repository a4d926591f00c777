// Stand-in for TextMesh Pro (TMPro): the characters and mesh of the last ForceMeshUpdate.
namespace TMPro
{
    public class TMP_TextInfo
    {
        public int characterCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_MeshInfo[] meshInfo = new TMP_MeshInfo[0];
    }
}
