// Stand-in for the Unity engine (Unity can't run here): plain 2D physics. Bodies fall under gravity and turn by their
// torque; colliders touch where their bounds overlap (rotation ignored); a falling body rests on top of what it meets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public enum RigidbodyConstraints2D { None, FreezePositionX }

    public class Rigidbody2D : Component
    {
        public bool isKinematic, simulated = true, freezeRotation;
        public float gravityScale = 1, angularDrag = 0.05f, inertia = 1;
        public Vector2 centerOfMass;
        public RigidbodyConstraints2D constraints;
        internal Vector2 velocity;
        internal float angularVelocity;

        public void AddTorque(float torque, ForceMode2D mode)
        {
            if (!isKinematic)
                angularVelocity += torque / inertia * (mode == ForceMode2D.Force ? Physics2D.step : 1);
        }

        internal void Move(float dt)
        {
            velocity += Physics2D.gravity * gravityScale * dt;
            if (constraints == RigidbodyConstraints2D.FreezePositionX)
                velocity.x = 0;
            transform.position += (Vector3)(velocity * dt);
            angularVelocity *= 1 / (1 + dt * Math.Max(0, angularDrag));
            if (freezeRotation)
                angularVelocity = 0;
            transform.localEulerAngles = new Vector3(0, 0, transform.localEulerAngles.z + angularVelocity * dt);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        // The lowest and highest corner of the collider's local shape.
        internal abstract void Shape(out Vector2 min, out Vector2 max);

        internal void Bounds(out Vector2 min, out Vector2 max)
        {
            Shape(out min, out max);
            Vector3 s = transform.lossyScale, p = transform.position;
            float x1 = (min.x + offset.x) * s.x, x2 = (max.x + offset.x) * s.x, y1 = (min.y + offset.y) * s.y, y2 = (max.y + offset.y) * s.y;
            min = new Vector2(p.x + Math.Min(x1, x2), p.y + Math.Min(y1, y2));
            max = new Vector2(p.x + Math.Max(x1, x2), p.y + Math.Max(y1, y2));
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override void Shape(out Vector2 min, out Vector2 max) { min = new Vector2(-radius, -radius); max = new Vector2(radius, radius); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override void Shape(out Vector2 min, out Vector2 max) { min = size / -2; max = size / 2; }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        internal override void Shape(out Vector2 min, out Vector2 max)
        {
            min = max = Vector2.zero;
            foreach (Vector2 p in points)
            {
                min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y));
                max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
            }
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    /// <summary>
    /// These joints, HingeJoint2D below included, constrain nothing here; Unity's joints hold their
    /// bodies together.
    /// </summary>
    public class DistanceJoint2D : Behaviour { }

    public class HingeJoint2D : Behaviour
    {
        public bool autoConfigureConnectedAnchor;
        public Vector2 connectedAnchor;
    }

    public static class Physics2D
    {
        internal const float step = 0.02f;
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static List<(Collider2D, Collider2D)> ignored = new List<(Collider2D, Collider2D)>(), touching = new List<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore)
        {
            ignored.Remove((a, b));
            if (ignore)
                ignored.Add((a, b));
        }

        internal static void Step()
        {
            var colliders = new List<Collider2D>();
            foreach (GameObject g in Host.objects.ToArray())
            {
                if (!g.activeInHierarchy)
                    continue;
                Rigidbody2D rb = g.GetComponent<Rigidbody2D>();
                if (rb && !rb.simulated)
                    continue;
                if (rb && !rb.isKinematic)
                    rb.Move(step);
                foreach (Collider2D c in g.GetComponents<Collider2D>())
                    if (c.enabled)
                        colliders.Add(c);
            }
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    Touch(colliders[i], colliders[j]);
        }

        static void Touch(Collider2D a, Collider2D b)
        {
            if (a.gameObject == b.gameObject || ignored.Contains((a, b)) || ignored.Contains((b, a)))
                return;
            a.Bounds(out Vector2 aMin, out Vector2 aMax);
            b.Bounds(out Vector2 bMin, out Vector2 bMax);
            bool overlap = aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y;
            bool was = touching.Contains((a, b));
            if (overlap && !was)
                touching.Add((a, b));
            if (!overlap)
                touching.Remove((a, b));
            if (a.isTrigger || b.isTrigger)
            {
                if (overlap || was)
                {
                    // OnTriggerEnter2D is never sent here: the first overlapping step already
                    // gives OnTriggerStay2D, whereas Unity sends Enter first.
                    string message = overlap ? "OnTriggerStay2D" : "OnTriggerExit2D";
                    Send(a, message, b);
                    Send(b, message, a);
                }
            }
            else if (overlap)
            {
                // Only OnCollisionEnter2D is sent here; Unity also sends OnCollisionStay2D and
                // OnCollisionExit2D.
                if (!was)
                {
                    Send(a, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    Send(b, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
                if (!Rest(a, aMin, aMax, bMin, bMax))
                    Rest(b, bMin, bMax, aMin, aMax);
            }
        }

        // A falling body that meets another from above is pushed up out of it, its fall stopped.
        static bool Rest(Collider2D a, Vector2 aMin, Vector2 aMax, Vector2 bMin, Vector2 bMax)
        {
            Rigidbody2D rb = a.GetComponent<Rigidbody2D>();
            if (!rb || rb.isKinematic || rb.velocity.y > 0 || aMin.y + aMax.y <= bMin.y + bMax.y)
                return false;
            rb.transform.position += new Vector3(0, bMax.y - aMin.y, 0);
            rb.velocity.y = 0;
            return true;
        }

        static void Send(Collider2D to, string message, object argument)
        {
            foreach (MonoBehaviour m in to.GetComponents<MonoBehaviour>())
                if (m.live)
                    m.Send(message, argument);
        }
    }
}
