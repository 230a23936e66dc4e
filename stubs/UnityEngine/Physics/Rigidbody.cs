// Stand-in for UnityEngine's Rigidbody: velocity, gravity, forces, integrated by Physics.EngineFixedStep each fixed step.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public float mass = 1f;
        private bool m_IsKinematic;

        [System.NonSerialized] private Vector3 m_PendingAcceleration;
        [System.NonSerialized] private Vector3 m_PendingVelocityChange;

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set
            {
                // Turning kinematic stops the body (the "isKinematic = true; isKinematic = false;" reset idiom relies on it).
                if (value && !m_IsKinematic)
                {
                    velocity = Vector3.zero;
                    m_PendingAcceleration = Vector3.zero;
                    m_PendingVelocityChange = Vector3.zero;
                }
                m_IsKinematic = value;
            }
        }

        // As in Unity, the force is applied at the next simulation step, not to velocity right away.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (m_IsKinematic)
                return;
            float invMass = mass > 0f ? 1f / mass : 1f;
            switch (mode)
            {
                case ForceMode.Force: m_PendingAcceleration += force * invMass; break;
                case ForceMode.Acceleration: m_PendingAcceleration += force; break;
                case ForceMode.Impulse: m_PendingVelocityChange += force * invMass; break;
                case ForceMode.VelocityChange: m_PendingVelocityChange += force; break;
            }
        }

        internal void EngineIntegrate(float dt)
        {
            Vector3 acceleration = m_PendingAcceleration;
            if (useGravity)
                acceleration += Physics.gravity;
            velocity += m_PendingVelocityChange + acceleration * dt;
            m_PendingAcceleration = Vector3.zero;
            m_PendingVelocityChange = Vector3.zero;
            transform.position += velocity * dt;
        }

        internal void EngineClearForces()
        {
            m_PendingAcceleration = Vector3.zero;
            m_PendingVelocityChange = Vector3.zero;
        }

        internal override void OnEngineAttach()
        {
            Physics.s_Bodies.Add(this);
        }

        internal override void OnEngineDetach()
        {
            Physics.s_Bodies.Remove(this);
        }
    }
}
