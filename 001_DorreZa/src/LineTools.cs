using System.Collections.Generic;
using UnityEngine;
using DorreZa.Net;
using DorreZa.Character;

/// <summary>
/// 画墙工具: names of points and walls, plane geometry of the plan, the data handed from the 2D
/// editor to the 3D view, and the lookups of furniture, device and device-attribute data.
/// </summary>
public class LineTools
{
    //3D数据: walls, items and floor outlines that Save3D_Data hands to Make3D
    public static List<Wall.WallData> lineDic_3D = new List<Wall.WallData>();
    public static List<ItemData> itemList_3D = new List<ItemData>();
    public static List<List<Vector3>> meshVertextList = new List<List<Vector3>>();
    public static List<List<Vector2>> meshVertextListV2 = new List<List<Vector2>>();

    /// <summary>
    /// 点的名字: "P" and the point number, so point 3 is "P3".
    /// </summary>
    public static string GetPointName(int num)
    {
        return "P" + num;
    }

    /// <summary>
    /// 墙的名字: the two point names joined by a comma, "P1,P2".
    /// </summary>
    public static string GetLineName(string p1, string p2)
    {
        return p1 + "," + p2;
    }

    /// <summary>
    /// The two point names of a wall name, in order.
    /// </summary>
    public static string[] GetLineTwoPointNames(string lineName)
    {
        return lineName.Split(',');
    }

    /// <summary>
    /// 垂足: the foot of the perpendicular from point to the line through a and b.
    /// </summary>
    public static Vector2 CalcPointToLine(Vector2 a, Vector2 b, Vector2 point)
    {
        Vector2 ab = b - a;
        float len = ab.x * ab.x + ab.y * ab.y;
        if (len == 0)
        {
            return a;
        }
        float t = ((point.x - a.x) * ab.x + (point.y - a.y) * ab.y) / len;
        return a + ab * t;
    }

    /// <summary>
    /// The two points at distance dis either side of pos, across the direction at angle (radians,
    /// turning clockwise from +x, as Make2D's CalcAngle gives it).
    /// </summary>
    public static Vector2[] GetVerticalPos(Vector2 pos, float dis, float angle)
    {
        Vector2 normal = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle)) * dis;
        return new Vector2[] { pos + normal, pos - normal };
    }

    /// <summary>
    /// 线段交点: 1 with cross set when segment a1-a2 meets segment b1-b2 (ends included), 0 when they
    /// do not meet or run parallel.
    /// </summary>
    public static int GetIntersection(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2, ref Vector2 cross)
    {
        Vector2 r = a2 - a1;
        Vector2 s = b2 - b1;
        float denom = r.x * s.y - r.y * s.x;
        if (Mathf.Abs(denom) < 1e-6f)
        {
            return 0;
        }
        Vector2 ab = b1 - a1;
        float t = (ab.x * s.y - ab.y * s.x) / denom;
        float u = (ab.x * r.y - ab.y * r.x) / denom;
        const float eps = 1e-4f;
        if (t < -eps || t > 1 + eps || u < -eps || u > 1 + eps)
        {
            return 0;
        }
        cross = a1 + r * t;
        return 1;
    }

    /// <summary>
    /// 圆上的点: the point at radius from center in the direction angle (degrees).
    /// </summary>
    public static Vector2 CalcPointOnArc(Vector2 center, float radius, float angle)
    {
        float rad = angle * Mathf.Deg2Rad;
        return center + new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * radius;
    }

    /// <summary>
    /// 射线: the point length away from start, in the direction from start through through.
    /// </summary>
    public static Vector2 GetRay(Vector2 start, Vector2 through, float length)
    {
        Vector2 dir = through - start;
        float len = dir.magnitude;
        return len == 0 ? start : start + dir / len * length;
    }

    /// <summary>
    /// 斜边长
    /// </summary>
    public static float GetHypotenuse(float a, float b)
    {
        return Mathf.Sqrt(a * a + b * b);
    }

    /// <summary>
    /// Two loops of the same points, in any order.
    /// </summary>
    public static bool IsEqual(List<string> a, List<string> b)
    {
        if (a.Count != b.Count)
        {
            return false;
        }
        for (int i = 0; i < a.Count; i++)
        {
            if (!b.Contains(a[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// True when the loop big holds every point of the smaller, non-empty loop small. notContained
    /// gets the points of small that big does not hold.
    /// </summary>
    public static bool IsContains(List<string> big, List<string> small, out List<string> notContained)
    {
        notContained = new List<string>();
        for (int i = 0; i < small.Count; i++)
        {
            if (!big.Contains(small[i]))
            {
                notContained.Add(small[i]);
            }
        }
        return small.Count > 0 && big.Count > small.Count && notContained.Count == 0;
    }

    /// <summary>
    /// True when every point lies inside the outline or on it and at least one lies inside, so an
    /// outline never contains itself.
    /// </summary>
    public static bool IsAreaContains(Vector2[] outline, Vector2[] points)
    {
        bool oneInside = false;
        for (int i = 0; i < points.Length; i++)
        {
            if (IsOnOutline(points[i], outline))
            {
                continue;
            }
            if (!TriangleSubdivisionForArea.IsPointInPolygon(points[i], outline))
            {
                return false;
            }
            oneInside = true;
        }
        return oneInside;
    }

    static bool IsOnOutline(Vector2 point, Vector2[] outline)
    {
        for (int i = 0, j = outline.Length - 1; i < outline.Length; j = i++)
        {
            Vector2 foot = CalcPointToLine(outline[j], outline[i], point);
            if (Vector2.Distance(point, foot) < 0.01f && Vector2.Distance(outline[j], foot) + Vector2.Distance(foot, outline[i]) <= Vector2.Distance(outline[j], outline[i]) + 0.01f)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 家具属性 by model file name, null when not loaded.
    /// </summary>
    public static RM GetItemAttr(string name)
    {
        RM rm;
        return name != null && DeviceAttr.FurnitureData.TryGetValue(name, out rm) ? rm : null;
    }

    /// <summary>
    /// 设备属性 by device config id (the attribute's Type), null when not loaded.
    /// </summary>
    public static AllDeviceData GetDeviceAttr(string configid)
    {
        AllDeviceData data;
        return configid != null && DeviceAttr.DeviceAttrs.TryGetValue(configid, out data) ? data : null;
    }

    /// <summary>
    /// 设备数据 by child device id, null when not loaded.
    /// </summary>
    public static Device_childs GetDeviceData(string deviceID)
    {
        Device_childs data;
        return deviceID != null && DeviceAttr.DeviceData.TryGetValue(deviceID, out data) ? data : null;
    }
}
