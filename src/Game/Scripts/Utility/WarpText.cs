/*
 * Bends a TextMeshPro label around a vertical circle every frame, in edit mode as well as play
 * mode. Each LateUpdate rebuilds the flat mesh, maps every visible character's four corners from
 * flat x onto an arc of radius Radius, then pushes the vertices back.
 */
using UnityEngine;
using TMPro;

namespace Game.Scripts.Utility
{
    [ExecuteAlways]
    public class WarpText : MonoBehaviour
    {
        private TMP_Text _text;
        private Vector3 PreviousOffset;

        public float Radius = 200f;
        public float RotateY = 180f;
        public float boldness = Mathf.PI;
        public Vector3 Offset = Vector3.zero;
        private float PreviousRadius = float.PositiveInfinity;
        private float PreviousRotateY = float.PositiveInfinity;


        private void Start()
        {
            _text = GetComponent<TMP_Text>();
            _text.havePropertiesChanged = true;
        }

        private void LateUpdate()
        {
            // Regenerating the flat mesh each frame means the warp always starts from unbent
            // vertices instead of bending the previous result again.
            _text.ForceMeshUpdate();

            var textInfo = _text.textInfo;
            int characterCount = textInfo.characterCount;
            if (characterCount == 0) return;

            float rotateYRadians = RotateY * Mathf.Deg2Rad;
            for (int i = 0; i < characterCount; i++)
            {
                if (!textInfo.characterInfo[i].isVisible) continue;
                var vertexIndex = textInfo.characterInfo[i].vertexIndex;
                var materialIndex = textInfo.characterInfo[i].materialReferenceIndex;
                var vertices = textInfo.meshInfo[materialIndex].vertices;

                // Radians of arc per unit of flat x; with defaults boldness π and Radius 200 it is
                // π/400, and a Radius of 0 divides by zero.
                var curvature = boldness / (2f * Radius);

                // With defaults, a corner at x 0 gets angle π and lands at (0, y, -200) plus
                // Offset; at x 100 the angle is 1.25π, giving about (141, y, -141).
                vertices[vertexIndex] = new Vector3(-Mathf.Sin(vertices[vertexIndex].x * curvature + rotateYRadians) * Radius, vertices[vertexIndex].y, Mathf.Cos(vertices[vertexIndex].x * curvature + rotateYRadians) * Radius) + Offset;
                vertices[vertexIndex + 1] = new Vector3(-Mathf.Sin(vertices[vertexIndex + 1].x * curvature + rotateYRadians) * Radius, vertices[vertexIndex + 1].y, Mathf.Cos(vertices[vertexIndex + 1].x * curvature + rotateYRadians) * Radius) + Offset;
                vertices[vertexIndex + 2] = new Vector3(-Mathf.Sin(vertices[vertexIndex + 2].x * curvature + rotateYRadians) * Radius, vertices[vertexIndex + 2].y, Mathf.Cos(vertices[vertexIndex + 2].x * curvature + rotateYRadians) * Radius) + Offset;
                vertices[vertexIndex + 3] = new Vector3(-Mathf.Sin(vertices[vertexIndex + 3].x * curvature + rotateYRadians) * Radius, vertices[vertexIndex + 3].y, Mathf.Cos(vertices[vertexIndex + 3].x * curvature + rotateYRadians) * Radius) + Offset;
            }
            // Without this the edited vertices stay in textInfo and never reach the rendered mesh.
            _text.UpdateVertexData();
        }
    }
}
