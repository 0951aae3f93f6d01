// Stand-in for BooleanRT (mesh boolean asset): combines the mesh of obj1 with the volume of obj2 and puts the result on obj1.
// Only Subtract is used, to cut a door or window opening out of a wall. Nothing is drawn, so the cut is coarse: the triangles
// of obj1's mesh whose centre lies inside obj2's box (its BoxCollider, or the unit cube of its transform) are removed.
using System.Collections.Generic;
using UnityEngine;

public enum BooleanType
{
    Subtract
}

public class BooleanRT : MonoBehaviour
{
    public Transform obj1 { get; set; }
    public Transform obj2 { get; set; }
    public BooleanType type { get; set; }

    public void ExecuteOnClick()
    {
        MeshFilter filter = obj1.GetComponent<MeshFilter>();
        if (filter == null || filter.mesh == null)
        {
            Debug.LogWarning("BooleanRT: " + obj1.name + " has no mesh to cut");
            return;
        }
        Mesh source = filter.mesh;
        Vector3[] vertices = source.vertices;
        int[] triangles = source.triangles;
        BoxCollider box = obj2.GetComponent<BoxCollider>();
        Vector3 center = box != null ? box.center : Vector3.zero;
        Vector3 size = box != null ? box.size : Vector3.one;

        List<int> kept = new List<int>();
        for (int i = 0; i + 2 < triangles.Length; i += 3)
        {
            Vector3 middle = (vertices[triangles[i]] + vertices[triangles[i + 1]] + vertices[triangles[i + 2]]) / 3f;
            Vector3 p = obj2.InverseTransformPoint(obj1.TransformPoint(middle)) - center;
            bool inside = Mathf.Abs(p.x) <= Mathf.Abs(size.x) / 2f && Mathf.Abs(p.y) <= Mathf.Abs(size.y) / 2f
                && Mathf.Abs(p.z) <= Mathf.Abs(size.z) / 2f;
            if (type == BooleanType.Subtract && inside)
                continue;
            kept.Add(triangles[i]);
            kept.Add(triangles[i + 1]);
            kept.Add(triangles[i + 2]);
        }

        Mesh result = new Mesh();
        result.name = source.name + " - " + obj2.name;
        result.vertices = vertices;
        result.uv = source.uv;
        result.triangles = kept.ToArray();
        result.RecalculateNormals();
        filter.mesh = result;
    }
}
