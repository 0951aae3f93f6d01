/*
 * Represents a segment between two points identified by name strings, with their coordinates in v1
 * and v2. Equality and connection tests compare only the names, while lineLength uses only the
 * coordinates.
 */
using UnityEngine;

class Line : MonoBehaviour
{
    public string p1;
    public string p2;

    public int lineGroup;


    public string tagKey;
    public Vector2 v1;
    public Vector2 v2;
    public Staff m_Staff { get; set; }
    public string lineName { get { return p1 + p2; } }

    public void ShowStaff(bool show)
    {
        m_Staff.gameObject.SetActive(show);
    }
    public float lineLength
    {
        get { return Vector2.Distance(v1, v2); }
    }

    public Line(string point1, string point2, int group)
    {
        this.p1 = point1;
        this.p2 = point2;
        this.lineGroup = group;
    }

    public Line()
        : this(string.Empty, string.Empty, 0) { }

    public void SetLine(string point1, string point2, int group)
    {
        p1 = point1;
        p2 = point2;
        lineGroup = group;
    }
    public bool Equals(Line other)
    {
        // Direction does not matter: (A,B) equals (B,A).
        return (this.p1 == other.p2 && this.p2 == other.p1) || (this.p1 == other.p1 && this.p2 == other.p2);
    }
    public bool Connection(Line other)
    {
         // Returns true when the two lines share an endpoint but are not the same pair: (A,B)
         // connects with (A,C) or (C,B), but not with (B,A) or (A,B).
         return (p1 == other.p2 && p2 != other.p1) ||
            (p1 != other.p2 && p2 == other.p1) ||
            (p1 == other.p1 && p2 != other.p2) ||
            (p1 != other.p1 && p2 == other.p2);
    }
    public Line ConnectionPoint(string point, Line other)
    {
        // Returns other only if it is a different segment that ends at point, and stores its far
        // end in other.tagKey; for point B and other (B,C), tagKey becomes C.
        if (!this.Equals(other))
        {
            if (other.p1 == point)
            {
                other.tagKey = other.p2;
                return other;
            }
            else if (other.p2 == point)
            {
                other.tagKey = other.p1;
                return other;
            }
        }
        return null;
    }
    public Line ConnectionPoint_HaveSelf(string point, Line other)
    {
        if (other.p1 == point)
        {
            other.tagKey = other.p2;
            return other;
        }
        else if (other.p2 == point)
        {
            other.tagKey = other.p1;
            return other;
        }
        return null;
    }
}
