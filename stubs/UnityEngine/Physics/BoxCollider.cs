// Stand-in for UnityEngine's BoxCollider: a box (center, size) seen by physics as the world AABB enclosing it.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override void EngineShape(out Vector3 min, out Vector3 max, out Vector3 sphereCenter, out float sphereRadius)
        {
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            Quaternion rotation = t.rotation;
            Vector3 ax = rotation * new Vector3(scale.x * size.x * 0.5f, 0f, 0f);
            Vector3 ay = rotation * new Vector3(0f, scale.y * size.y * 0.5f, 0f);
            Vector3 az = rotation * new Vector3(0f, 0f, scale.z * size.z * 0.5f);
            // A cube of size 1 turned 45° about Y spans about 1.41 in x and z here. Unity's
            // physics uses the turned box itself.
            Vector3 extents = new Vector3(
                System.Math.Abs(ax.x) + System.Math.Abs(ay.x) + System.Math.Abs(az.x),
                System.Math.Abs(ax.y) + System.Math.Abs(ay.y) + System.Math.Abs(az.y),
                System.Math.Abs(ax.z) + System.Math.Abs(ay.z) + System.Math.Abs(az.z));
            Vector3 c = t.TransformPoint(center);
            min = c - extents;
            max = c + extents;
            sphereCenter = c;
            sphereRadius = -1f;
        }
    }
}
