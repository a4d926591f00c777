using UnityEngine;
using TMPro;

namespace Game.Scripts.Utility
{
    [ExecuteAlways]
    public class WarpText : MonoBehaviour
    {
        private TMP_Text Text;
        private Vector3 PreviousOffset;

        public float Radius = 200f;
        public float RotateY = 180f;
        public float boldness = Mathf.PI;
        public Vector3 Offset = Vector3.zero;
        private float PreviousRadius = float.PositiveInfinity;
        private float PreviousRotateY = float.PositiveInfinity;


        private void Start()
        {
            Text = GetComponent<TMP_Text>();
            Text.havePropertiesChanged = true;
        }

        private void LateUpdate()
        {
            Text.ForceMeshUpdate();

            var TextInfo = Text.textInfo;
            int CharacterCount = TextInfo.characterCount;
            if (CharacterCount == 0) return;

            float RotateY = this.RotateY * Mathf.Deg2Rad;
            for (int i = 0; i < CharacterCount; i++)
            {
                if (!TextInfo.characterInfo[i].isVisible) continue;
                var VertexIndex = TextInfo.characterInfo[i].vertexIndex;
                var MaterialIndex = TextInfo.characterInfo[i].materialReferenceIndex;
                var Vertices = TextInfo.meshInfo[MaterialIndex].vertices;

                var boldness = this.boldness / (2f * this.Radius);

                Vertices[VertexIndex] = new Vector3(-Mathf.Sin(Vertices[VertexIndex].x * boldness + RotateY) * Radius, Vertices[VertexIndex].y, Mathf.Cos(Vertices[VertexIndex].x * boldness + RotateY) * Radius) + Offset;
                Vertices[VertexIndex + 1] = new Vector3(-Mathf.Sin(Vertices[VertexIndex + 1].x * boldness + RotateY) * Radius, Vertices[VertexIndex + 1].y, Mathf.Cos(Vertices[VertexIndex + 1].x * boldness + RotateY) * Radius) + Offset;
                Vertices[VertexIndex + 2] = new Vector3(-Mathf.Sin(Vertices[VertexIndex + 2].x * boldness + RotateY) * Radius, Vertices[VertexIndex + 2].y, Mathf.Cos(Vertices[VertexIndex + 2].x * boldness + RotateY) * Radius) + Offset;
                Vertices[VertexIndex + 3] = new Vector3(-Mathf.Sin(Vertices[VertexIndex + 3].x * boldness + RotateY) * Radius, Vertices[VertexIndex + 3].y, Mathf.Cos(Vertices[VertexIndex + 3].x * boldness + RotateY) * Radius) + Offset;
            }
            Text.UpdateVertexData();
        }
    }
}
