// Stand-in for UnityEngine's Collider: a world-space shape (box AABB or sphere) in the physics registry.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        [System.NonSerialized] internal int engineId;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                        return body;
                }
                return null;
            }
        }

        // World AABB of the shape; a sphere also gives its centre and radius (radius < 0 means a box).
        internal virtual void EngineShape(out Vector3 min, out Vector3 max, out Vector3 sphereCenter, out float sphereRadius)
        {
            min = max = sphereCenter = transform.position;
            sphereRadius = -1f;
        }

        internal override void OnEngineAttach()
        {
            engineId = ++Physics.s_NextColliderId;
            Physics.s_Colliders.Add(this);
        }

        internal override void OnEngineDetach()
        {
            Physics.s_Colliders.Remove(this);
        }
    }
}
