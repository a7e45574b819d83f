// Stand-in for the Unity engine (not the engine): plain physics of axis-aligned boxes, no rotation and no gravity, and a mesh-less NavMeshAgent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        internal virtual Vector3 Min { get { return transform.position; } }
        internal virtual Vector3 Max { get { return transform.position; } }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 Min { get { return transform.position + center - size / 2f; } }
        internal override Vector3 Max { get { return transform.position + center + size / 2f; } }
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        /// <summary>
        /// Velocity changes at once by force over mass times a fixed 0.02. Unity instead applies
        /// the force during its next physics step, using its own fixed time step.
        /// </summary>
        public void AddForce(Vector3 force) { velocity = velocity + force / mass * 0.02f; }
    }

    public sealed class ConstantForce : Component { }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public sealed class NavMeshAgent : Behaviour
    {
        public Vector3 destination;
        public float speed = 3.5f, stoppingDistance;
        public bool autoBraking = true;
        /// <summary>
        /// This is always false, and remainingDistance below is a straight-line distance. Unity's
        /// agent plans a path over the navigation mesh and measures along that path.
        /// </summary>
        public bool pathPending { get { return false; } }
        public float remainingDistance { get { return Vector3.Distance(transform.position, destination); } }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Clear() { touching.Clear(); }

        static List<T> Live<T>() where T : Component
        {
            var found = new List<T>();
            foreach (GameObject go in Engine.scene)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components) if (c is T t) found.Add(t);
            return found;
        }

        /// <summary>Moves bodies and agents, then sends the trigger and collision messages of boxes that begin or end to overlap.</summary>
        internal static void Simulate(float deltaTime)
        {
            foreach (Rigidbody body in Live<Rigidbody>()) body.transform.position = body.transform.position + body.velocity * deltaTime;
            foreach (NavMeshAgent agent in Live<NavMeshAgent>())
                if (agent.enabled) agent.transform.position = Vector3.MoveTowards(agent.transform.position, agent.destination, agent.speed * deltaTime);

            List<Collider> colliders = Live<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)) || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                    // Trigger messages go out here whether or not either object has a Rigidbody,
                    // which Unity requires for trigger events.
                    if (a.isTrigger || b.isTrigger)
                    {
                        Notify(a, "OnTriggerEnter", b);
                        Notify(b, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Notify(a, "OnCollisionEnter", Hit(a, b));
                        Notify(b, "OnCollisionEnter", Hit(b, a));
                    }
                }
            // Only triggers get an exit message here. Unity also sends OnCollisionExit and the
            // Stay messages, and this stub sends none of them.
            foreach (var (a, b) in touching)
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    Notify(a, "OnTriggerExit", b);
                    Notify(b, "OnTriggerExit", a);
                }
            touching = now;
        }

        static void Notify(Collider target, string message, object arg)
        {
            if (!target.gameObject.activeInHierarchy) return;
            foreach (Component c in target.gameObject.components.ToArray()) Engine.Send(c, message, arg);
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
        }

        static Collision Hit(Collider self, Collider other)
        {
            Vector3 lo = new Vector3(Math.Max(self.Min.x, other.Min.x), Math.Max(self.Min.y, other.Min.y), Math.Max(self.Min.z, other.Min.z));
            Vector3 hi = new Vector3(Math.Min(self.Max.x, other.Max.x), Math.Min(self.Max.y, other.Max.y), Math.Min(self.Max.z, other.Max.z));
            Vector3 normal = ((self.Min + self.Max) - (other.Min + other.Max)).normalized;
            if (normal.magnitude == 0f) normal = Vector3.up;
            return new Collision { gameObject = other.gameObject, contacts = new[] { new ContactPoint { point = (lo + hi) / 2f, normal = normal } } };
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, out hitInfo, maxDistance, 0f, layerMask);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(origin, direction, out hitInfo, maxDistance, radius, ~0);
        }

        /// <summary>The nearest box, grown by radius, that the ray enters within maxDistance; a box holding the origin is not hit.</summary>
        static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, float radius, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = float.MaxValue;
            foreach (Collider c in Live<Collider>())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 grow = new Vector3(radius, radius, radius);
                float t = Enter(origin, d, c.Min - grow, c.Max + grow);
                if (t > 0f && t <= maxDistance && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { transform = c.transform, collider = c, point = origin + d * t, distance = t };
                }
            }
            return best < float.MaxValue;
        }

        static float Enter(Vector3 o, Vector3 d, Vector3 min, Vector3 max)
        {
            float tmin = float.MinValue, tmax = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-7f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) return -1f;
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            return tmin <= tmax ? tmin : -1f;
        }
    }
}
