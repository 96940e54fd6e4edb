// A stand-in for the game engine (not the engine itself): 2D bodies, colliders, springs and
// contact messages. Bodies are points of mass 1; no contact is resolved, bodies pass through.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    /// <summary>
    /// Moves its object by velocity each physics step; mass 1, no gravity, no drag.
    /// </summary>
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        internal Vector2 m_force;

        public void AddForce(Vector2 force)
        {
            AddForce(force, ForceMode2D.Force);
        }

        /// <summary>
        /// A force acts over the next physics step, an impulse at once.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (mode == ForceMode2D.Impulse)
            {
                velocity += force;
            }
            else
            {
                m_force += force;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public virtual bool OverlapPoint(Vector2 point)
        {
            Bounds box = bounds;
            return point.x >= box.min.x && point.x <= box.max.x && point.y >= box.min.y && point.y <= box.max.y;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        /// <summary>
        /// Only position and size count here; in Unity the bounds also follow the collider's offset
        /// and the transform's scale and rotation.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.position, size); } }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        /// <summary>
        /// In the object's local space.
        /// </summary>
        public Vector2[] points = new Vector2[0];

        public override Bounds bounds
        {
            get
            {
                if (points.Length == 0)
                {
                    return base.bounds;
                }
                Vector2 min = points[0];
                Vector2 max = points[0];
                foreach (Vector2 p in points)
                {
                    min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y));
                    max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
                }
                return new Bounds(transform.position + (Vector3)((min + max) * 0.5f), max - min);
            }
        }

        /// <summary>
        /// Point in polygon: counts the edges that a ray to the right crosses.
        /// </summary>
        public override bool OverlapPoint(Vector2 point)
        {
            // Only the object's position is subtracted here; Unity's test also applies the
            // transform's rotation and scale.
            Vector2 local = point - (Vector2)transform.position;
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                Vector2 a = points[i];
                Vector2 b = points[j];
                if ((a.y > local.y) != (b.y > local.y) && local.x < (b.x - a.x) * (local.y - a.y) / (b.y - a.y) + a.x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }

    /// <summary>
    /// A damped spring from this object's body to connectedAnchor on connectedBody (in that
    /// body's local space), pulling toward distance.
    /// </summary>
    public sealed class SpringJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public Vector2 connectedAnchor;
        public float distance;
        public float dampingRatio;
        public float frequency;
        /// <summary>
        /// Never read in this stub, so the joint's bodies still raise contact messages; in Unity,
        /// false stops the two connected bodies from colliding.
        /// </summary>
        public bool enableCollision;
    }

    /// <summary>
    /// Carries no data in this stub, unlike Unity's, which holds the colliders, contact points and
    /// relative velocity.
    /// </summary>
    public sealed class Collision2D
    {
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> s_layers = new Dictionary<string, int> { { "Default", 0 } };

        int m_Mask;

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int value) { return new LayerMask { m_Mask = value }; }

        /// <summary>
        /// One index per name, handed out on first use.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            int layer;
            // A name not seen before gets the next free index here, whereas Unity returns -1 for
            // an undefined layer name.
            if (!s_layers.TryGetValue(layerName, out layer))
            {
                layer = s_layers.Count;
                s_layers[layerName] = layer;
            }
            return layer;
        }
    }

    public static class Physics2D
    {
        const int SpringIterations = 8;

        internal static readonly HashSet<(int, int)> s_ignoredLayers = new HashSet<(int, int)>();
        internal static Dictionary<(Collider2D, Collider2D), bool> s_contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        /// <summary>
        /// The layer pair gets no collision messages; trigger messages still come.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            (int, int) pair = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore)
            {
                s_ignoredLayers.Add(pair);
            }
            else
            {
                s_ignoredLayers.Remove(pair);
            }
        }

        public static Collider2D OverlapPoint(Vector2 point)
        {
            foreach (Collider2D collider in Host.Live<Collider2D>())
            {
                if (collider.enabled && collider.OverlapPoint(point))
                {
                    return collider;
                }
            }
            return null;
        }

        /// <summary>
        /// Forces, springs, movement, then the contact messages.
        /// </summary>
        internal static void Step(float dt)
        {
            List<Rigidbody2D> bodies = Host.Live<Rigidbody2D>();
            foreach (Rigidbody2D body in bodies)
            {
                body.velocity += body.m_force * dt;
                body.m_force = Vector2.zero;
            }
            SolveSprings(dt);
            // Parents move first, so that a child body lands where its own velocity takes it.
            List<Vector3> targets = bodies.Select(body => body.transform.position + (Vector3)(body.velocity * dt)).ToList();
            foreach (int i in Enumerable.Range(0, bodies.Count).OrderBy(i => Depth(bodies[i].transform)))
            {
                bodies[i].transform.position = targets[i];
            }
            SendContacts();
        }

        static int Depth(Transform transform)
        {
            return transform.parent == null ? 0 : 1 + Depth(transform.parent);
        }

        /// <summary>
        /// Soft constraints solved on velocities: k = m w^2 and c = 2 m zeta w, with
        /// w = 2 pi frequency, which stays stable at stiff settings.
        /// </summary>
        static void SolveSprings(float dt)
        {
            List<SpringJoint2D> joints = Host.Live<SpringJoint2D>().Where(joint => joint.enabled && joint.GetComponent<Rigidbody2D>()).ToList();
            int count = joints.Count;
            Rigidbody2D[] owners = new Rigidbody2D[count];
            Vector2[] axes = new Vector2[count];
            float[] inverseMasses = new float[count];
            float[] gammas = new float[count];
            float[] biases = new float[count];
            for (int i = 0; i < count; i++)
            {
                SpringJoint2D joint = joints[i];
                owners[i] = joint.GetComponent<Rigidbody2D>();
                Rigidbody2D b = joint.connectedBody;
                Vector2 anchor = b ? (Vector2)b.transform.position + joint.connectedAnchor : joint.connectedAnchor;
                Vector2 offset = anchor - (Vector2)owners[i].transform.position;
                float length = offset.magnitude;
                // Axis zero: a spring already at its anchor gives no push.
                axes[i] = length < 1e-4f ? Vector2.zero : offset / length;
                inverseMasses[i] = b ? 2f : 1f;
                float omega = 2f * (float)Math.PI * joint.frequency;
                float k = omega * omega / inverseMasses[i];
                float c = 2f * joint.dampingRatio * omega / inverseMasses[i];
                float gamma = dt * (c + dt * k);
                gammas[i] = gamma > 0f ? 1f / gamma : 0f;
                biases[i] = (length - joint.distance) * dt * k * gammas[i];
            }
            float[] accumulated = new float[count];
            for (int iteration = 0; iteration < SpringIterations; iteration++)
            {
                for (int i = 0; i < count; i++)
                {
                    Rigidbody2D b = joints[i].connectedBody;
                    Vector2 relative = (b ? b.velocity : Vector2.zero) - owners[i].velocity;
                    float cdot = axes[i].x * relative.x + axes[i].y * relative.y;
                    float impulse = -(cdot + biases[i] + gammas[i] * accumulated[i]) / (inverseMasses[i] + gammas[i]);
                    accumulated[i] += impulse;
                    owners[i].velocity -= axes[i] * impulse;
                    if (b)
                    {
                        b.velocity += axes[i] * impulse;
                    }
                }
            }
        }

        /// <summary>
        /// Pairs of enabled colliders whose bounds overlap, with a body on at least one side:
        /// trigger messages when either is a trigger, else collision messages.
        /// </summary>
        static void SendContacts()
        {
            List<Collider2D> colliders = Host.Live<Collider2D>().Where(collider => collider.enabled).ToList();
            List<bool> hasBody = colliders.Select(collider => (bool)collider.GetComponent<Rigidbody2D>()).ToList();
            List<Bounds> boxes = colliders.Select(collider => collider.bounds).ToList();
            Dictionary<(Collider2D, Collider2D), bool> now = new Dictionary<(Collider2D, Collider2D), bool>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (a.gameObject == b.gameObject || !(hasBody[i] || hasBody[j]) || !Overlaps(boxes[i], boxes[j]))
                    {
                        continue;
                    }
                    int layerA = a.gameObject.layer;
                    int layerB = b.gameObject.layer;
                    if (trigger || !s_ignoredLayers.Contains((Math.Min(layerA, layerB), Math.Max(layerA, layerB))))
                    {
                        now[(a, b)] = trigger;
                    }
                }
            }
            foreach (KeyValuePair<(Collider2D, Collider2D), bool> contact in s_contacts)
            {
                if (!now.ContainsKey(contact.Key))
                {
                    Send(contact.Key.Item1, contact.Key.Item2, contact.Value ? "OnTriggerExit2D" : "OnCollisionExit2D");
                }
            }
            Dictionary<(Collider2D, Collider2D), bool> before = s_contacts;
            s_contacts = now;
            foreach (KeyValuePair<(Collider2D, Collider2D), bool> contact in now)
            {
                // A collision pair gets only Stay and Exit here, so OnCollisionEnter2D is never
                // sent; Unity sends Enter on the first frame of contact.
                string message = !contact.Value ? "OnCollisionStay2D" : before.ContainsKey(contact.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                if (Usable(contact.Key.Item1) && Usable(contact.Key.Item2))
                {
                    Send(contact.Key.Item1, contact.Key.Item2, message);
                }
            }
        }

        static bool Usable(Collider2D collider)
        {
            return collider.enabled && collider.gameObject.IsLive;
        }

        static void Send(Collider2D a, Collider2D b, string message)
        {
            bool collision = message.StartsWith("OnCollision");
            Host.Send(a.gameObject, message, collision ? (object)new Collision2D() : b);
            Host.Send(b.gameObject, message, collision ? (object)new Collision2D() : a);
        }

        static bool Overlaps(Bounds a, Bounds b)
        {
            // Compares axis-aligned bounds instead of the shapes, as Unity does, so a polygon
            // counts as touching anything inside its bounding box.
            return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
        }
    }
}
