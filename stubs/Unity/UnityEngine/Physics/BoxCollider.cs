// Stand-in for UnityEngine.BoxCollider (Unity engine): box of `size` around `center` in the object's local space.
using System;

namespace UnityEngine
{
    /// <summary>
    /// An origin inside gives a hit at 0; Unity's ray casts miss such colliders.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        // Slab test against the axis-aligned local box.
        internal override bool IntersectLocal(Vector3 origin, Vector3 direction, out float t)
        {
            float tMin = 0f, tMax = float.MaxValue;
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { direction.x, direction.y, direction.z };
            float[] lo = { center.x - Math.Abs(size.x) / 2f, center.y - Math.Abs(size.y) / 2f, center.z - Math.Abs(size.z) / 2f };
            float[] hi = { center.x + Math.Abs(size.x) / 2f, center.y + Math.Abs(size.y) / 2f, center.z + Math.Abs(size.z) / 2f };
            t = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i];
                float t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tMin) tMin = t1;
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return false;
            }
            t = tMin;
            return true;
        }
    }
}
