// Stand-in for UnityEngine.Collider (Unity engine): no physics engine; a collider is a shape that Physics.Raycast tests rays against.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        // Distance along the ray (unit direction) to the first surface point, or false when the ray misses.
        // Tested in the collider's local space, so position, rotation and scale of the transform apply.
        internal bool Intersect(Ray ray, out float distance)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            return IntersectLocal(o, d, out distance);
        }

        internal abstract bool IntersectLocal(Vector3 origin, Vector3 direction, out float t);
    }
}
