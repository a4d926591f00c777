// Stand-in for TextMesh Pro (TMPro): the vertices of one material's mesh.
using UnityEngine;

namespace TMPro
{
    public struct TMP_MeshInfo
    {
        public Vector3[] vertices;
    }
}
