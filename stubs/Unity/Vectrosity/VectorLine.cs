// Stand-in for Vectrosity.VectorLine (Vectrosity asset): a line through 2D points on the UI, with a width and colour. Its own
// GameObject (named after the line, with a RectTransform) is what the caller parents into its canvas; the points are in that
// object's space. Nothing is rendered (material and joins only change how a line looks): Draw keeps the points as drawn.
// Selected is a real hit test: the distance from a point to each segment.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public class VectorLine
    {
        readonly GameObject lineObject;
        List<Vector2> linePoints;
        Vector2[] drawnPoints = new Vector2[0];
        readonly LineType type;

        // A line made without a type is discrete: its points are filled in pairs.
        public VectorLine(string name, Vector2[] points, Material material, float width)
            : this(name, points, material, width, LineType.Discrete, Joins.None)
        {
        }

        public VectorLine(string name, Vector2[] points, Material material, float width, LineType lineType, Joins joins)
        {
            lineObject = new GameObject(name, typeof(RectTransform));
            linePoints = new List<Vector2>(points);
            lineWidth = width;
            type = lineType;
            color = Color.white;
        }

        public string name
        {
            get { return lineObject.name; }
            set { lineObject.name = value; }
        }

        public RectTransform rectTransform
        {
            get { return lineObject.transform as RectTransform; }
        }

        public List<Vector2> points2
        {
            get { return linePoints; }
            set { linePoints = value; }
        }

        public float lineWidth { get; set; }

        public Color color { get; set; }

        public float textureScale { get; set; }

        public float textureOffset { get; set; }

        public void SetColor(Color newColor)
        {
            color = newColor;
        }

        public void SetWidth(float width)
        {
            lineWidth = width;
        }

        // Grows (with zero points) or shortens the point list to count points.
        public void Resize(int count)
        {
            if (count < linePoints.Count)
                linePoints.RemoveRange(count, linePoints.Count - count);
            while (linePoints.Count < count)
                linePoints.Add(Vector2.zero);
        }

        // Sets the points to the outline of the rectangle with the two opposite corners: five points closing the loop for a
        // continuous line, four pairs for a discrete one.
        public void MakeRect(Vector2 topLeft, Vector2 bottomRight)
        {
            Vector2 topRight = new Vector2(bottomRight.x, topLeft.y);
            Vector2 bottomLeft = new Vector2(topLeft.x, bottomRight.y);
            Vector2[] corners = type == LineType.Continuous
                ? new Vector2[] { topLeft, topRight, bottomRight, bottomLeft, topLeft }
                : new Vector2[] { topLeft, topRight, topRight, bottomRight, bottomRight, bottomLeft, bottomLeft, topLeft };
            if (linePoints.Count < corners.Length)
            {
                Debug.LogError("VectorLine.MakeRect: line \"" + name + "\" needs " + corners.Length + " points");
                return;
            }
            for (int i = 0; i < corners.Length; i++)
                linePoints[i] = corners[i];
        }

        public void Draw()
        {
            drawnPoints = linePoints.ToArray();
        }

        // True when p is within half the width plus extraDistance of a segment; index is then that segment's number (-1 if none).
        public bool Selected(Vector2 p, int extraDistance, ref int index)
        {
            float reach = lineWidth / 2f + extraDistance;
            int step = type == LineType.Continuous ? 1 : 2;
            for (int i = 0; i + 1 < linePoints.Count; i += step)
            {
                if (DistanceToSegment(p, linePoints[i], linePoints[i + 1]) <= reach)
                {
                    index = i / step;
                    return true;
                }
            }
            index = -1;
            return false;
        }

        static float DistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float lengthSq = ab.x * ab.x + ab.y * ab.y;
            float t = lengthSq > 0f ? Mathf.Clamp01(((p.x - a.x) * ab.x + (p.y - a.y) * ab.y) / lengthSq) : 0f;
            Vector2 nearest = new Vector2(a.x + ab.x * t, a.y + ab.y * t);
            return Vector2.Distance(p, nearest);
        }

        // Taken out of view (by LineManager.DisableLine).
        internal void Hide()
        {
            if (lineObject != null)
                lineObject.SetActive(false);
        }

        public static void Destroy(List<VectorLine> lines)
        {
            foreach (VectorLine line in lines)
                if (line != null)
                    Object.Destroy(line.lineObject);
        }
    }
}
