// Stand-in for UnityEngine's SphereCollider: a sphere (center, radius) scaled by the largest lossyScale axis.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override void EngineShape(out Vector3 min, out Vector3 max, out Vector3 sphereCenter, out float sphereRadius)
        {
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            float s = System.Math.Max(System.Math.Abs(scale.x), System.Math.Max(System.Math.Abs(scale.y), System.Math.Abs(scale.z)));
            sphereRadius = System.Math.Abs(radius) * s;
            sphereCenter = t.TransformPoint(center);
            Vector3 r = new Vector3(sphereRadius, sphereRadius, sphereRadius);
            min = sphereCenter - r;
            max = sphereCenter + r;
        }
    }
}
