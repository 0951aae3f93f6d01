/*
 * Replaces a UI graphic's mesh with a filled polygon built from Vertices, triangulated by
 * TriangleSubdivisionForArea. Each vertex's UV comes from its position, so the texture tiles
 * across the shape. SetTexture gives floor textures to the RawImage on the same object, cached in
 * Awake, and also picks the tiling scale. Color and UV scale are read only in ModifyMesh, so
 * changes to them show when the mesh is next rebuilt.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class ImageMesh : BaseMeshEffect
    {
        [SerializeField]
        public Vector2[] Vertices;
        public Color32 color = Color.white;

        private float UVscaleX = 400;//放大倍数
        private float UVscaleY = 100;//放大倍数

        private int curtype;
        private int[] triangles { get; set; }
        private RawImage rawImage;
        private int count;
        public ImageMesh()
        {
        }

        public void Awake()
        {
            rawImage = this.gameObject.GetComponent<RawImage>();
        }

        public override void ModifyMesh(VertexHelper vh)
        {
             vh.Clear();
            count = Vertices.Length;
            // With fewer than three vertices, the cleared mesh stays empty.
            if (count >= 3)
            {
                int[] tris = TriangleSubdivisionForArea.TriangulatePolygon(Vertices, false);
                Vector2[] _MeshUVs = GetMeshUV(Vertices);

                triangles = new int[3 * (count - 2)];

                for (int i = 0; i < Vertices.Length; i++)
                {
                    // Vertices are added in Vertices order so their indices match the indices
                    // returned by the triangulation.
                    vh.AddVert(Vertices[i], color, _MeshUVs[i]);
                }

                for (int j = 0; j < tris.Length / 3; ++j)
                {
                    vh.AddTriangle(tris[3 * j], tris[3 * j + 1], tris[3 * j + 2]);
                }            
    
            }
        }

        private Vector2[] GetMeshUV(Vector2[] _Points)
        {
            Vector2[] uvs = new Vector2[_Points.Length];
            for (int i = 0; i < uvs.Length; i++)
            {
                // The UV is position divided by scale: with scales 400 and 100, a vertex at
                // (800,200) gets UV (2,2), and the texture repeats every 400 by 100 units.
                uvs[i].x = _Points[i].x / UVscaleX;
                uvs[i].y = _Points[i].y / UVscaleY;
            }
            return uvs;
        }
        public Vector3[] Vector2To3(Vector2[] vs)
        {
            Vector3[] v = new Vector3[vs.Length];
            for (int i = 0; i < v.Length; i++)
            {
                v[i] = vs[i];
            }
            return v;
        }
        public void SetColor(Color32 c)
        {
            color = c;
        }
        public void SetUVScale(float scaleX, float scaleY)
        {
            UVscaleX = scaleX;
            UVscaleY = scaleY;
        }
        /// <summary>
        /// 设置地板贴图材质
        /// </summary>
        /// <param name="t"></param>
        public void SetTexture(Texture t, int type)
        {
            // Without a RawImage nothing changes, not even the UV scale.
            if (rawImage != null)
            {
                curtype = type;
                      rawImage.texture = t; 
            }
            else
            {
                Debug.LogWarning("rawImage为null");
                return;
            }
            // Types above 11 tile at 400 by 100, and all other types at 100 by 100.
            if (type > 11)
            {
                SetUVScale(400f, 100f);
            }
            else
            {
                SetUVScale(100f, 100f);
            }

        }
  
        private void Update()
        {
        }
    }
    
}
