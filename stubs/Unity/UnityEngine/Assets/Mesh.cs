// Stand-in for UnityEngine.Mesh (Unity engine): nothing is drawn; a mesh holds its vertices, triangles and uv and computes
// its vertex normals.
namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private Vector3[] m_Normals = new Vector3[0];

        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])m_Normals.Clone(); }
        }

        // Each vertex normal is the normalised sum of the (area-weighted) normals of the triangles using it.
        public void RecalculateNormals()
        {
            Vector3[] sum = new Vector3[m_Vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                Vector3 n = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                sum[a] += n;
                sum[b] += n;
                sum[c] += n;
            }
            for (int i = 0; i < sum.Length; i++)
                sum[i] = sum[i].normalized;
            m_Normals = sum;
        }
    }
}
