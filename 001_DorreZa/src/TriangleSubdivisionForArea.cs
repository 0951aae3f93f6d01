using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 多边形工具: point in polygon, area, centre of area and triangulation (ear clipping) of a room
/// outline given as its corner points in order.
/// </summary>
public class TriangleSubdivisionForArea
{
    /// <summary>
    /// Even-odd rule: a ray from the point to the right crosses the outline an odd number of times.
    /// </summary>
    public static bool IsPointInPolygon(Vector2 point, Vector2[] polygon)
    {
        bool inside = false;
        for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
        {
            if ((polygon[i].y > point.y) != (polygon[j].y > point.y))
            {
                float x = polygon[j].x + (point.y - polygon[j].y) * (polygon[i].x - polygon[j].x) / (polygon[i].y - polygon[j].y);
                if (point.x < x)
                {
                    inside = !inside;
                }
            }
        }
        return inside;
    }

    /// <summary>
    /// 面积, always positive whichever way round the points go.
    /// </summary>
    public static float CalculateArea(Vector2[] polygon)
    {
        return Mathf.Abs(SignedArea(polygon));
    }

    /// <summary>
    /// 面积中心 (centroid). A flat outline with no area gives the mean of its points.
    /// </summary>
    public static Vector2 CalcAreaCore(Vector2[] polygon)
    {
        float area = SignedArea(polygon);
        if (Mathf.Abs(area) < 1e-6f)
        {
            Vector2 sum = Vector2.zero;
            for (int i = 0; i < polygon.Length; i++)
            {
                sum += polygon[i];
            }
            return polygon.Length > 0 ? sum / polygon.Length : sum;
        }
        float cx = 0;
        float cy = 0;
        for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
        {
            float cross = polygon[j].x * polygon[i].y - polygon[i].x * polygon[j].y;
            cx += (polygon[j].x + polygon[i].x) * cross;
            cy += (polygon[j].y + polygon[i].y) * cross;
        }
        return new Vector2(cx / (6 * area), cy / (6 * area));
    }

    /// <summary>
    /// Ear clipping. Returns index triples into points, each wound clockwise when clockwise is true
    /// and counter-clockwise otherwise; n points give n - 2 triangles.
    /// </summary>
    public static int[] TriangulatePolygon(Vector2[] points, bool clockwise)
    {
        List<int> triangles = new List<int>();
        if (points.Length < 3)
        {
            return triangles.ToArray();
        }
        List<int> left = new List<int>();
        for (int i = 0; i < points.Length; i++)
        {
            left.Add(i);
        }
        bool ccw = SignedArea(points) > 0;

        while (left.Count > 3)
        {
            // An ear with no other corner inside or on it; failing that, one with none strictly
            // inside; failing that (only straight or repeated corners left), any corner.
            int ear = FindEar(points, left, ccw, true);
            if (ear < 0)
            {
                ear = FindEar(points, left, ccw, false);
            }
            if (ear < 0)
            {
                ear = 0;
            }
            int count = left.Count;
            AddTriangle(triangles, left[(ear + count - 1) % count], left[ear], left[(ear + 1) % count], ccw, clockwise);
            left.RemoveAt(ear);
        }
        AddTriangle(triangles, left[0], left[1], left[2], ccw, clockwise);
        return triangles.ToArray();
    }

    static int FindEar(Vector2[] points, List<int> left, bool ccw, bool edgeBlocks)
    {
        int count = left.Count;
        for (int i = 0; i < count; i++)
        {
            Vector2 a = points[left[(i + count - 1) % count]];
            Vector2 b = points[left[i]];
            Vector2 c = points[left[(i + 1) % count]];
            float turn = Cross(b - a, c - b);
            if (ccw ? turn <= 0 : turn >= 0)
            {
                continue;
            }
            bool empty = true;
            for (int k = 0; k < count && empty; k++)
            {
                Vector2 p = points[left[k]];
                if (p == a || p == b || p == c)
                {
                    continue;
                }
                float d1 = Cross(b - a, p - a);
                float d2 = Cross(c - b, p - b);
                float d3 = Cross(a - c, p - c);
                if (!ccw)
                {
                    d1 = -d1;
                    d2 = -d2;
                    d3 = -d3;
                }
                empty = edgeBlocks ? (d1 < 0 || d2 < 0 || d3 < 0) : (d1 <= 0 || d2 <= 0 || d3 <= 0);
            }
            if (empty)
            {
                return i;
            }
        }
        return -1;
    }

    static void AddTriangle(List<int> triangles, int a, int b, int c, bool ccw, bool clockwise)
    {
        triangles.Add(a);
        if (ccw == clockwise)
        {
            triangles.Add(c);
            triangles.Add(b);
        }
        else
        {
            triangles.Add(b);
            triangles.Add(c);
        }
    }

    static float SignedArea(Vector2[] polygon)
    {
        float sum = 0;
        for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
        {
            sum += polygon[j].x * polygon[i].y - polygon[i].x * polygon[j].y;
        }
        return sum / 2;
    }

    static float Cross(Vector2 u, Vector2 v)
    {
        return u.x * v.y - u.y * v.x;
    }
}
