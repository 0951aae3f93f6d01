using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 创建地板: builds a room's floor as a mesh object from its outline.
/// </summary>
public class FoundMeshEntity
{
    /// <summary>
    /// vertices is the outline in the plane z = 0 (metres); with triangles null it is
    /// triangulated here. The floor texture is the one of style, tiled like the 2D floor (one
    /// repeat per metre, four metres across for styles above 11), with normalTexture as its
    /// bump map. The caller turns the object to lie on the ground.
    /// </summary>
    public static GameObject CreateMesh(List<Vector3> vertices, int[] triangles, int style, Texture normalTexture)
    {
        Vector2[] outline = new Vector2[vertices.Count];
        Vector2[] uv = new Vector2[vertices.Count];
        for (int i = 0; i < vertices.Count; i++)
        {
            outline[i] = new Vector2(vertices[i].x, vertices[i].y);
            uv[i] = new Vector2(style > 11 ? vertices[i].x / 4 : vertices[i].x, vertices[i].y);
        }
        if (triangles == null)
        {
            // Clockwise as seen from -z, which the caller's turn makes the side facing up.
            triangles = TriangleSubdivisionForArea.TriangulatePolygon(outline, true);
        }

        Mesh mesh = new Mesh();
        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles;
        mesh.uv = uv;
        mesh.RecalculateNormals();

        GameObject go = new GameObject("Floor");
        go.AddComponent<MeshFilter>().mesh = mesh;
        Material material = new Material(Shader.Find("Standard"));
        material.mainTexture = ImageTools.m_Instance.GetFloorTexture(style);
        material.SetTexture("_BumpMap", normalTexture);
        go.AddComponent<MeshRenderer>().material = material;
        return go;
    }
}
