// Stand-in for UnityEngine.ParticleSystem (Unity engine): no particles are simulated; the system holds its settings.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private float m_Duration = 5f;

        public bool loop = true;
        public Color startColor = Color.white;
        public float startSize = 1f;

        public float duration { get { return m_Duration; } }
    }
}
