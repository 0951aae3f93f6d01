// Stand-in for UnityEngine.SphereCollider (Unity engine): sphere of `radius` around `center` in the object's local space.
using System;

namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        // Smallest t >= 0 with |origin + t * direction - center| = radius.
        internal override bool IntersectLocal(Vector3 origin, Vector3 direction, out float t)
        {
            t = 0f;
            Vector3 m = origin - center;
            float a = Vector3.Dot(direction, direction);
            float b = Vector3.Dot(m, direction);
            float c = Vector3.Dot(m, m) - radius * radius;
            if (a <= 0f) return c <= 0f;
            float disc = b * b - a * c;
            if (disc < 0f) return false;
            float sq = (float)Math.Sqrt(disc);
            float t0 = (-b - sq) / a;
            float t1 = (-b + sq) / a;
            if (t1 < 0f) return false;
            t = t0 >= 0f ? t0 : 0f;
            return true;
        }
    }
}
