// Stand-in for UnityEngine's Collision: what OnCollisionEnter receives about the other body.
namespace UnityEngine
{
    public class Collision
    {
        private readonly Collider m_Collider;
        private readonly Rigidbody m_Rigidbody;

        internal Collision(Collider other, Rigidbody otherBody)
        {
            m_Collider = other;
            m_Rigidbody = otherBody;
        }

        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Rigidbody != null ? m_Rigidbody.transform : m_Collider.transform; } }
        public GameObject gameObject { get { return m_Rigidbody != null ? m_Rigidbody.gameObject : m_Collider.gameObject; } }
    }
}
