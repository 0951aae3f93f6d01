// Stand-in for UnityEngine.RaycastHit (Unity engine): what Physics.Raycast found.
namespace UnityEngine
{
    public struct RaycastHit
    {
        private Collider m_Collider;
        private Vector3 m_Point;
        private float m_Distance;

        internal RaycastHit(Collider collider, Vector3 point, float distance)
        {
            m_Collider = collider;
            m_Point = point;
            m_Distance = distance;
        }

        public Collider collider { get { return m_Collider; } }
        /// <summary>
        /// Unity gives the hit rigidbody's transform when there is one; this stub has no rigidbody.
        /// </summary>
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
        public Vector3 point { get { return m_Point; } }
        public float distance { get { return m_Distance; } }
    }
}
