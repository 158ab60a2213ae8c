// Stand-in for the Unity engine's physics: rigidbodies moved by their velocity each fixed step,
// box colliders as world boxes (rotation ignored), trigger messages and sphere casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }

    public class Rigidbody : Component
    {
        Vector3 pendingAcceleration;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float maxAngularVelocity { get; set; } = 7f;

        /// <summary>Torque in the body's own axes, applied over the next fixed step.</summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            Vector3 world = transform.rotation * torque;
            if (mode == ForceMode.Acceleration || mode == ForceMode.Force)
            {
                pendingAcceleration += world;
            }
            else
            {
                angularVelocity += world;
            }
        }

        internal void Integrate(float dt)
        {
            angularVelocity += pendingAcceleration * dt;
            pendingAcceleration = Vector3.zero;
            if (angularVelocity.magnitude > maxAngularVelocity)
            {
                angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            }
            // No gravity or drag acts here, so velocity changes only when a script sets it, unlike
            // Unity, where a Rigidbody uses gravity by default.
            transform.position += velocity * dt;
            float speed = angularVelocity.magnitude;
            if (speed > 0)
            {
                transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
            }
        }
    }

    public class Collider : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>The Rigidbody on this object or the nearest parent.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Only box colliders take part in overlaps and casts in this stub; any other collider
        /// gives no box and is skipped, unlike Unity.
        /// </summary>
        internal virtual bool WorldBox(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool WorldBox(out Vector3 min, out Vector3 max)
        {
            // The center turns with the object, but the box's extents stay on the world axes,
            // unlike Unity's BoxCollider, which rotates with its transform.
            Vector3 c = transform.TransformPoint(center);
            Vector3 s = Vector3.Scale(transform.lossyScale, size);
            Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
            min = c - half;
            max = c + half;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        /// <summary>
        /// Sweeps a sphere along the ray and reports the nearest collider on a layer of the mask;
        /// colliders the sphere already touches at the start are passed over, as the engine does.
        /// </summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = float.MaxValue;
            foreach (Collider c in PhysicsWorld.LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.WorldBox(out Vector3 min, out Vector3 max))
                {
                    continue;
                }
                Vector3 r = new Vector3(radius, radius, radius);
                // The sphere is swept as a box grown by the radius on each side, so a pass close
                // to a box's corner hits here where Unity's true sphere sweep would miss.
                if (RayBox(origin, dir, min - r, max + r, out float enter) && enter > 0 && enter <= maxDistance && enter < best)
                {
                    best = enter;
                    Vector3 centre = origin + dir * enter;
                    hitInfo = new RaycastHit
                    {
                        point = new Vector3(Mathf.Clamp(centre.x, min.x, max.x), Mathf.Clamp(centre.y, min.y, max.y), Mathf.Clamp(centre.z, min.z, max.z)),
                        distance = enter,
                        collider = c
                    };
                }
            }
            return hitInfo.collider != null;
        }

        static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float enter)
        {
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i])
                    {
                        enter = 0;
                        return false;
                    }
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            enter = tMin;
            return tMax >= tMin;
        }
    }

    internal static class PhysicsWorld
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<Collider> LiveColliders()
        {
            return Engine.sceneObjects.SelectMany(go => go.components.OfType<Collider>()).Where(Live).ToArray();
        }

        internal static void Reset()
        {
            touching.Clear();
        }

        /// <summary>
        /// Moves the bodies, then sends OnTriggerEnter, OnTriggerStay and OnTriggerExit for pairs of
        /// overlapping boxes where one side has a Rigidbody, to every script on both objects (and on
        /// the body's object). A collider switched off or deactivated, even by an earlier message of
        /// the same step, gets no more messages and leaves with no exit message.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Engine.sceneObjects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Rigidbody>()).ToArray())
            {
                body.Integrate(dt);
            }
            Collider[] live = LiveColliders().ToArray();
            var boxes = new List<(Collider c, Vector3 min, Vector3 max, Rigidbody body)>();
            foreach (Collider c in live)
            {
                if (c.WorldBox(out Vector3 min, out Vector3 max))
                {
                    boxes.Add((c, min, max, c.attachedRigidbody));
                }
            }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var a = boxes[i];
                    var b = boxes[j];
                    // Any overlap sends trigger messages here, as the stub's colliders have no
                    // isTrigger, unlike Unity, which sends OnTrigger messages only when a collider
                    // is a trigger and collision messages otherwise.
                    if ((a.body == null && b.body == null) || a.body == b.body)
                    {
                        continue;
                    }
                    if (a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && a.min.z <= b.max.z && a.max.z >= b.min.z)
                    {
                        now.Add(Key(a.c, b.c));
                    }
                }
            }
            var exits = touching.Where(p => !now.Contains(p) && live.Contains(p.Item1) && live.Contains(p.Item2)).ToArray();
            var previous = touching;
            touching = now;
            foreach (var pair in now.OrderBy(p => p.Item1.GetInstanceID()).ThenBy(p => p.Item2.GetInstanceID()))
            {
                if (!Live(pair.Item1) || !Live(pair.Item2))
                {
                    continue;
                }
                string message = previous.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                Notify(pair.Item1, pair.Item2, message);
                Notify(pair.Item2, pair.Item1, message);
            }
            foreach (var pair in exits.Where(p => Live(p.Item1) && Live(p.Item2)))
            {
                Notify(pair.Item1, pair.Item2, "OnTriggerExit");
                Notify(pair.Item2, pair.Item1, "OnTriggerExit");
            }
        }

        /// <summary>Whether a collider can still take messages: enabled, not destroyed, on an active object.</summary>
        static bool Live(Collider c)
        {
            return c.enabled && !c.destroyed && c.gameObject.activeInHierarchy;
        }

        static (Collider, Collider) Key(Collider a, Collider b)
        {
            return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
        }

        static void Notify(Collider self, Collider other, string message)
        {
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                targets.Add(body.gameObject);
            }
            foreach (GameObject go in targets)
            {
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (go.activeInHierarchy && !mb.destroyed)
                    {
                        Engine.Send(mb, message, other);
                    }
                }
            }
        }
    }
}
