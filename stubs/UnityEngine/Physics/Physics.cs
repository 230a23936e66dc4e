// Stand-in for UnityEngine's Physics: rigidbody integration, trigger/collision messages and ray, sphere-cast and overlap queries
// against the registered colliders' world bounds. The core calls EngineFixedStep each fixed step and EngineReset on Engine.Reset.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        internal static readonly List<Collider> s_Colliders = new List<Collider>();
        internal static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();
        internal static int s_NextColliderId;

        private struct Live
        {
            public Collider collider;
            public Rigidbody body;
            public bool trigger;
            public bool dynamic;
            public Vector3 min, max, center;
            public float radius;
        }

        private struct Pair
        {
            public Collider a, b;
            public Rigidbody bodyA, bodyB;
            public bool trigger;
        }

        private enum Kind { TriggerEnter, TriggerStay, TriggerExit, CollisionEnter }

        private struct Event
        {
            public long key;
            public Pair pair;
            public Kind kind;
        }

        private static Live[] s_Live = new Live[64];
        private static Dictionary<long, Pair> s_Pairs = new Dictionary<long, Pair>();
        private static Dictionary<long, Pair> s_NextPairs = new Dictionary<long, Pair>();
        private static readonly List<Event> s_Events = new List<Event>();

        internal static void EngineFixedStep(float dt)
        {
            for (int i = 0; i < s_Bodies.Count; i++)
            {
                Rigidbody body = s_Bodies[i];
                if (body == null || !body.gameObject.activeInHierarchy)
                    continue;
                if (body.isKinematic)
                    body.EngineClearForces();
                else
                    body.EngineIntegrate(dt);
            }

            int count = 0;
            for (int i = 0; i < s_Colliders.Count; i++)
            {
                Collider c = s_Colliders[i];
                if (!IsLive(c))
                    continue;
                if (count == s_Live.Length)
                    System.Array.Resize(ref s_Live, count * 2);
                ref Live live = ref s_Live[count++];
                live.collider = c;
                live.body = c.attachedRigidbody;
                live.trigger = c.isTrigger;
                live.dynamic = live.body != null && !live.body.isKinematic;
                c.EngineShape(out live.min, out live.max, out live.center, out live.radius);
            }

            s_NextPairs.Clear();
            s_Events.Clear();
            for (int i = 0; i < count; i++)
            {
                ref Live a = ref s_Live[i];
                for (int j = i + 1; j < count; j++)
                {
                    ref Live b = ref s_Live[j];
                    if ((object)a.body == null && (object)b.body == null)
                        continue;
                    if ((object)a.body == (object)b.body)
                        continue;
                    bool trigger = a.trigger || b.trigger;
                    if (!trigger && !a.dynamic && !b.dynamic)
                        continue;
                    // Overlap only decides which messages go out. Nothing in this step pushes the
                    // colliders apart or changes a body's velocity, whereas Unity resolves the
                    // contact.
                    if (!Overlap(ref a, ref b))
                        continue;
                    long key = Key(a.collider.engineId, b.collider.engineId);
                    Pair pair = new Pair { a = a.collider, b = b.collider, bodyA = a.body, bodyB = b.body, trigger = trigger };
                    s_NextPairs[key] = pair;
                    // After its first step, a non-trigger pair that keeps touching gets no
                    // message, and it gets none when it parts. OnCollisionStay and
                    // OnCollisionExit, which Unity sends, never come from this stub.
                    if (s_Pairs.Remove(key))
                    {
                        if (trigger)
                            s_Events.Add(new Event { key = key, pair = pair, kind = Kind.TriggerStay });
                    }
                    else
                    {
                        s_Events.Add(new Event { key = key, pair = pair, kind = trigger ? Kind.TriggerEnter : Kind.CollisionEnter });
                    }
                }
            }

            // Pairs that no longer touch: Exit when both are still there; a disabled, deactivated or destroyed side is dropped silently.
            foreach (KeyValuePair<long, Pair> old in s_Pairs)
            {
                if (old.Value.trigger && IsLive(old.Value.a) && IsLive(old.Value.b))
                    s_Events.Add(new Event { key = old.Key, pair = old.Value, kind = Kind.TriggerExit });
            }
            Dictionary<long, Pair> swap = s_Pairs;
            s_Pairs = s_NextPairs;
            s_NextPairs = swap;
            s_NextPairs.Clear();

            for (int i = 0; i < s_Events.Count; i++)
            {
                Event e = s_Events[i];
                Deliver(e, e.pair.a, e.pair.bodyA, e.pair.b, e.pair.bodyB);
                Deliver(e, e.pair.b, e.pair.bodyB, e.pair.a, e.pair.bodyA);
            }
            s_Events.Clear();
        }

        internal static void EngineReset()
        {
            s_Pairs.Clear();
            s_NextPairs.Clear();
            s_Events.Clear();
            System.Array.Clear(s_Live, 0, s_Live.Length);
            s_Colliders.RemoveAll(c => c == null);
            s_Bodies.RemoveAll(b => b == null);
            gravity = new Vector3(0f, -9.81f, 0f);
        }

        private static void Deliver(Event e, Collider self, Rigidbody selfBody, Collider other, Rigidbody otherBody)
        {
            if (!IsLive(self) || !IsLive(other))
            {
                // A side went away while messages were sent: forget the pair so that it enters again when it comes back.
                s_Pairs.Remove(e.key);
                return;
            }
            string message;
            object arg = other;
            switch (e.kind)
            {
                case Kind.TriggerEnter: message = "OnTriggerEnter"; break;
                case Kind.TriggerStay: message = "OnTriggerStay"; break;
                case Kind.TriggerExit: message = "OnTriggerExit"; break;
                default: message = "OnCollisionEnter"; arg = new Collision(other, otherBody); break;
            }
            GameObject target = self.gameObject;
            target.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            if (selfBody != null && selfBody.gameObject != target)
                selfBody.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        private static bool IsLive(Collider c)
        {
            return c != null && c.enabled && c.gameObject.activeInHierarchy;
        }

        private static long Key(int idA, int idB)
        {
            return idA < idB ? ((long)idA << 32) | (uint)idB : ((long)idB << 32) | (uint)idA;
        }

        private static bool Overlap(ref Live a, ref Live b)
        {
            if (a.max.x < b.min.x || b.max.x < a.min.x || a.max.y < b.min.y || b.max.y < a.min.y || a.max.z < b.min.z || b.max.z < a.min.z)
                return false;
            if (a.radius >= 0f && b.radius >= 0f)
            {
                float r = a.radius + b.radius;
                return (a.center - b.center).sqrMagnitude <= r * r;
            }
            if (a.radius >= 0f)
                return SphereTouchesBox(a.center, a.radius, b.min, b.max);
            if (b.radius >= 0f)
                return SphereTouchesBox(b.center, b.radius, a.min, a.max);
            return true;
        }

        private static bool SphereTouchesBox(Vector3 center, float radius, Vector3 min, Vector3 max)
        {
            float dx = center.x - System.Math.Clamp(center.x, min.x, max.x);
            float dy = center.y - System.Math.Clamp(center.y, min.y, max.y);
            float dz = center.z - System.Math.Clamp(center.z, min.z, max.z);
            return dx * dx + dy * dy + dz * dz <= radius * radius;
        }

        private static bool IsQueryable(Collider c, int layerMask)
        {
            return IsLive(c) && ((1 << c.gameObject.layer) & layerMask) != 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return SphereCast(origin, 0f, direction, out hitInfo, maxDistance, layerMask);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            float length = direction.magnitude;
            if (length > 1e-6f)
            {
                Vector3 dir = direction / length;
                for (int i = 0; i < s_Colliders.Count; i++)
                {
                    RaycastHit hit;
                    if (IsQueryable(s_Colliders[i], layerMask) && Cast(s_Colliders[i], origin, dir, 0f, maxDistance, out hit))
                        hits.Add(hit);
                }
                // Hits are sorted nearest first here. Unity gives RaycastAll results in no defined
                // order, so code that relies on this order works only against this stub.
                hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            }
            return hits.ToArray();
        }

        // Nearest collider met by a sphere swept along the ray; like Unity it misses colliders the start already overlaps.
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            float length = direction.magnitude;
            if (length <= 1e-6f)
                return false;
            Vector3 dir = direction / length;
            bool found = false;
            for (int i = 0; i < s_Colliders.Count; i++)
            {
                RaycastHit hit;
                if (IsQueryable(s_Colliders[i], layerMask) && Cast(s_Colliders[i], origin, dir, radius, maxDistance, out hit)
                    && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> result = new List<Collider>();
            for (int i = 0; i < s_Colliders.Count; i++)
            {
                Collider c = s_Colliders[i];
                if (!IsQueryable(c, layerMask))
                    continue;
                Vector3 min, max, center;
                float r;
                c.EngineShape(out min, out max, out center, out r);
                bool touches = r >= 0f ? (center - position).sqrMagnitude <= (r + radius) * (r + radius) : SphereTouchesBox(position, radius, min, max);
                if (touches)
                    result.Add(c);
            }
            return result.ToArray();
        }

        private const int AllLayers = ~0;

        // Ray (dir normalized) against the collider grown by radius: a sphere of r+radius, or the AABB grown by radius.
        private static bool Cast(Collider c, Vector3 origin, Vector3 dir, float radius, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Vector3 min, max, center;
            float r;
            c.EngineShape(out min, out max, out center, out r);
            float t;
            Vector3 normal;
            if (r >= 0f)
            {
                float R = r + radius;
                Vector3 oc = origin - center;
                float cc = oc.sqrMagnitude - R * R;
                if (cc < 0f)
                    return false;
                float b = Vector3.Dot(oc, dir);
                float disc = b * b - cc;
                if (b > 0f || disc < 0f)
                    return false;
                t = -b - (float)System.Math.Sqrt(disc);
                normal = R > 0f ? (origin + dir * t - center) / R : -dir;
            }
            else
            {
                // Growing the box by the radius on each axis leaves its edges and corners square.
                // A sphere passing near an edge or corner can therefore report a hit, or an
                // earlier hit, where Unity's exact sweep rounds that edge or corner and may miss.
                Vector3 grow = new Vector3(radius, radius, radius);
                min -= grow;
                max += grow;
                float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
                int axis = 0;
                float sign = 0f;
                if (!Slab(origin.x, dir.x, min.x, max.x, 0, ref tEnter, ref tExit, ref axis, ref sign)
                    || !Slab(origin.y, dir.y, min.y, max.y, 1, ref tEnter, ref tExit, ref axis, ref sign)
                    || !Slab(origin.z, dir.z, min.z, max.z, 2, ref tEnter, ref tExit, ref axis, ref sign))
                    return false;
                if (tEnter < 0f)
                    return false;
                t = tEnter;
                normal = axis == 0 ? new Vector3(sign, 0f, 0f) : axis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign);
            }
            if (t > maxDistance)
                return false;
            hit.collider = c;
            hit.distance = t;
            hit.normal = normal;
            hit.point = origin + dir * t - normal * radius;
            return true;
        }

        private static bool Slab(float o, float d, float lo, float hi, int axis, ref float tEnter, ref float tExit, ref int enterAxis, ref float enterSign)
        {
            if (System.Math.Abs(d) < 1e-8f)
                return o >= lo && o <= hi;
            float t1 = (lo - o) / d;
            float t2 = (hi - o) / d;
            float sign = -1f;
            if (t1 > t2)
            {
                float tmp = t1;
                t1 = t2;
                t2 = tmp;
                sign = 1f;
            }
            if (t1 > tEnter)
            {
                tEnter = t1;
                enterAxis = axis;
                enterSign = sign;
            }
            if (t2 < tExit)
                tExit = t2;
            return tEnter <= tExit;
        }
    }
}
