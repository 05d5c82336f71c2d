// Stand-in for Unity's physics: rigidbodies and colliders hold their settings, rays are a query of the
// colliders' bounds (nothing is simulated), and a contact or trigger between two objects is sent to both
// when the start reports it (Engine.Contact).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;

namespace UnityEngine
{
    public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }
    public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        /// <summary>
        /// The position is ignored and only the velocity changes; Unity also turns the body by the
        /// torque that the offset from its centre of mass gives.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForce(force);

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // There is no mass, and the change lands at once. Force acts like Acceleration, and
            // Impulse like VelocityChange. Unity divides Force and Impulse by mass and applies
            // them at the next physics step.
            if (!isKinematic) velocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? force : force * Time.deltaTime;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        /// <summary>
        /// Rotation is ignored, so a turned box keeps its unturned extents. Unity's bounds enclose
        /// the rotated box.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
    }

    public class WheelCollider : Collider
    {
        public float steerAngle { get; set; }
        public float motorTorque { get; set; }
        /// <summary>
        /// Always 0; Unity reports the wheel's actual rotation speed.
        /// </summary>
        public float rpm => 0f;
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider.GetComponent<Rigidbody>();
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public ContactPoint[] contacts { get; internal set; }
        public int contactCount => contacts.Length;
    }

    public struct Bounds
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 extents => size * 0.5f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public bool Intersects(Bounds b) =>
            min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;

        public bool Contains(Vector3 p) =>
            p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
    }

    /// <summary>No physics is simulated: rays are a query of the enabled colliders' bounds.</summary>
    public static class Physics
    {
        /// <summary>
        /// The mask ~0 includes every layer. Unity's default mask leaves out the Ignore Raycast
        /// layer.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(origin, direction, out hitInfo, maxDistance, ~0);

        /// <summary>The nearest hit of RaycastAll's query.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        /// <summary>
        /// A scene query, not simulation: every enabled collider on the layers whose bounds the ray crosses, nearest
        /// first; as in Unity, a collider the ray starts inside is not hit.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            var hits = new List<(float, RaycastHit)>();
            Vector3 d = direction.normalized;
            foreach (GameObject go in Engine.AllSceneObjects(false))
            {
                if ((layerMask & (1 << go.layer)) == 0) continue;
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    if (c.enabled && !Inside(c.bounds, origin) && Enters(c.bounds, origin, d, maxDistance, out float t))
                        hits.Add((t, new RaycastHit { collider = c, point = origin + d * t }));
                }
            }
            hits.Sort((a, b) => a.Item1.CompareTo(b.Item1));
            return hits.ConvertAll(h => h.Item2).ToArray();
        }

        static bool Inside(Bounds b, Vector3 p) =>
            p.x > b.min.x && p.x < b.max.x && p.y > b.min.y && p.y < b.max.y && p.z > b.min.z && p.z < b.max.z;

        static bool Enters(Bounds b, Vector3 o, Vector3 d, float max, out float near)
        {
            near = 0f;
            float far = max;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < b.min[i] || o[i] > b.max[i]) return false;
                    continue;
                }
                float t1 = (b.min[i] - o[i]) / d[i], t2 = (b.max[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return false;
            }
            return true;
        }
    }
}

namespace UnityStandIn
{
    public static partial class Engine
    {
        /// <summary>
        /// The start reports a contact between two objects: a trigger (either collider a trigger) sends
        /// OnTriggerEnter, else OnCollisionEnter, to the components of both, each about the other.
        /// </summary>
        public static void Contact(GameObject a, GameObject b)
        {
            Collider ca = a.GetComponent<Collider>() ?? a.AddComponent<Collider>();
            Collider cb = b.GetComponent<Collider>() ?? b.AddComponent<Collider>();
            if (!ca.enabled || !cb.enabled) return;
            Vector3 point = (a.transform.position + b.transform.position) * 0.5f;
            bool trigger = ca.isTrigger || cb.isTrigger;
            SendContact(a, cb, point, trigger);
            SendContact(b, ca, point, trigger);
        }

        static void SendContact(GameObject self, Collider other, Vector3 point, bool trigger)
        {
            object arg = trigger ? other : (object)new Collision { collider = other, contacts = new[] { new ContactPoint { point = point } } };
            foreach (MonoBehaviour mb in self.GetComponents<MonoBehaviour>())
            {
                // Disabled behaviours are skipped. Unity sends collision and trigger messages to
                // disabled MonoBehaviours too.
                if (mb.isActiveAndEnabled && !mb.destroyed) Call(mb, trigger ? "OnTriggerEnter" : "OnCollisionEnter", arg);
            }
        }
    }
}
