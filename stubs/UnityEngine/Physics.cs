// Stand-in for the Unity engine's physics (UnityEngine): Rigidbody, the colliders and Collision, and the frame
// loop's physics step. Forces and velocities move the bodies, with no gravity and no ground; box colliders
// touch as axis-aligned boxes in world space and send the trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

    public class Rigidbody : Component
    {
        internal Vector3 force, torque;

        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public bool isKinematic;
        public bool useGravity = true;
        public RigidbodyInterpolation interpolation;

        public void AddForce(Vector3 force) => this.force += force;
        public void AddTorque(Vector3 torque) => this.torque += torque;
    }

    public class Collider : Component
    {
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class WheelCollider : Collider
    {
        public float radius = 0.5f;

        // No ground is modelled: a wheel is grounded unless the scene says otherwise.
        public bool isGrounded = true;

        public float rpm => attachedRigidbody ? Vector3.Dot(attachedRigidbody.velocity, transform.forward) / (2 * Mathf.PI * radius) * 60 : 0;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
    }

    static class Physics
    {
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        internal static void Clear() => touching.Clear();

        internal static void Step(float seconds)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (!body.isKinematic)
                {
                    body.velocity += body.force / body.mass * seconds;
                    body.angularVelocity += body.torque / body.mass * seconds;
                    body.transform.position += body.velocity * seconds;
                    body.transform.rotation = Quaternion.Euler(body.angularVelocity * (Mathf.Rad2Deg * seconds)) * body.transform.rotation;
                }
                body.force = body.torque = Vector3.zero;
            }

            // Never between colliders of one Rigidbody, nor between two without one.
            BoxCollider[] boxes = Object.FindObjectsOfType<BoxCollider>();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    if (boxes[i].attachedRigidbody != boxes[j].attachedRigidbody && Overlap(boxes[i], boxes[j]))
                    {
                        now.Add((boxes[i], boxes[j]));
                    }
                }
            }
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToArray())
            {
                Contact(pair.Item1, pair.Item2, "Enter");
            }
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToArray())
            {
                Contact(pair.Item1, pair.Item2, "Exit");
            }
            touching = now;
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 distance = Center(a) - Center(b), reach = Extents(a) + Extents(b);
            return Math.Abs(distance.x) < reach.x && Math.Abs(distance.y) < reach.y && Math.Abs(distance.z) < reach.z;
        }

        static Vector3 Center(BoxCollider box) => box.transform.position + box.transform.rotation * box.center;

        // The half size of the turned box, as an axis-aligned box.
        static Vector3 Extents(BoxCollider box)
        {
            Vector3 r = box.transform.right * (box.size.x / 2), u = box.transform.up * (box.size.y / 2), f = box.transform.forward * (box.size.z / 2);
            return new Vector3(Math.Abs(r.x) + Math.Abs(u.x) + Math.Abs(f.x), Math.Abs(r.y) + Math.Abs(u.y) + Math.Abs(f.y), Math.Abs(r.z) + Math.Abs(u.z) + Math.Abs(f.z));
        }

        static void Contact(Collider a, Collider b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Tell(a, trigger ? "OnTrigger" + phase : "OnCollision" + phase, trigger ? b : Hit(a, b));
            Tell(b, trigger ? "OnTrigger" + phase : "OnCollision" + phase, trigger ? a : Hit(b, a));
        }

        static object Hit(Collider self, Collider other) => new Collision
        {
            gameObject = other.attachedRigidbody ? other.attachedRigidbody.gameObject : other.gameObject,
            relativeVelocity = Velocity(self) - Velocity(other)
        };

        static Vector3 Velocity(Collider collider) => collider.attachedRigidbody ? collider.attachedRigidbody.velocity : Vector3.zero;

        // To the behaviours on the collider's object and on its Rigidbody's object.
        static void Tell(Collider self, string message, object other)
        {
            IEnumerable<Component> components = self.gameObject.components;
            Rigidbody body = self.attachedRigidbody;
            if (body && body.gameObject != self.gameObject)
            {
                components = components.Concat(body.gameObject.components);
            }
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    Object.Send(behaviour, message, other);
                }
            }
        }
    }
}
