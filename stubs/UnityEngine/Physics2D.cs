// Stand-in for Unity's 2D physics: bodies moved by velocity and gravity, axis-aligned box colliders,
// raycasts and trigger-enter messages. There is no collision response between bodies.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public sealed class Rigidbody2D : Component
    {
        [System.NonSerialized] Vector2 v;
        [System.NonSerialized] internal Vector2 force;

        public float gravityScale = 1f;
        public float mass = 1f;
        public bool isKinematic;
        public bool simulated = true;
        /// <summary>
        /// Simulate never reads this value, so bodies in this stub never rotate. Unity turns a body
        /// by its angular velocity on each physics step.
        /// </summary>
        public float angularVelocity;

        public Vector2 velocity
        {
            get { return v; }
            set { v = value; }
        }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic)
            {
                return;
            }
            if (mode == ForceMode2D.Impulse)
            {
                v += f / mass;
            }
            else
            {
                force += f;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get { return gameObject.GetComponentInParent<Rigidbody2D>(true); }
        }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(offset), Vector3.zero); }
        }

        public bool OverlapPoint(Vector2 point)
        {
            Bounds b = bounds;
            return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        // An axis-aligned box in world space, scaled by the transform's lossy scale.
        public override Bounds bounds
        {
            get
            {
                // The transform's rotation is ignored, so the box stays axis-aligned. In Unity a
                // BoxCollider2D turns with its transform, and its bounds enclose the rotated box.
                Vector3 s = transform.lossyScale;
                Vector3 c = transform.TransformPoint(offset);
                return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0f));
            }
        }
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public Vector2 normal;
        public float distance;
        public float fraction;
        public Collider2D collider;

        public Rigidbody2D rigidbody
        {
            get { return collider != null ? collider.attachedRigidbody : null; }
        }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public struct LayerMask
    {
        /// <summary>
        /// Layer names come from this fixed table. Unity reads them from the project's tag and
        /// layer settings, so any other layer name gives -1 here.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Floor" };

        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }

        public static int NameToLayer(string layerName)
        {
            int i = System.Array.IndexOf(names, layerName);
            return string.IsNullOrEmpty(layerName) ? -1 : i;
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < names.Length ? names[layer] : "";
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector2 gravity = new Vector2(0f, -9.81f);

        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        static HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();

        internal static void ResetState()
        {
            bodies.Clear();
            colliders.Clear();
            overlaps.Clear();
            gravity = new Vector2(0f, -9.81f);
        }

        // One fixed step: integrate the bodies, then send OnTriggerEnter2D for pairs that start to overlap.
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D b in bodies.ToArray())
            {
                if (b.destroyed || !b.simulated || !b.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (!b.isKinematic)
                {
                    b.velocity += (gravity * b.gravityScale + b.force / b.mass) * dt;
                }
                b.force = Vector2.zero;
                Vector2 v = b.velocity;
                if (v.x != 0f || v.y != 0f)
                {
                    Vector3 p = b.transform.position;
                    b.transform.position = new Vector3(p.x + v.x * dt, p.y + v.y * dt, p.z);
                }
            }
            var live = new List<Collider2D>();
            var boxes = new List<Bounds>();
            var rigid = new List<Rigidbody2D>();
            foreach (Collider2D c in colliders)
            {
                if (Usable(c))
                {
                    live.Add(c);
                    boxes.Add(c.bounds);
                    rigid.Add(c.attachedRigidbody);
                }
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            // Only pairs that start to overlap are reported. Unity also sends OnTriggerStay2D
            // while a pair keeps overlapping and OnTriggerExit2D when it separates; this stub
            // sends neither.
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if (!(a.isTrigger || b.isTrigger) || (rigid[i] == null && rigid[j] == null) || a.gameObject == b.gameObject
                        || (rigid[i] != null && rigid[i] == rigid[j]) || !Overlap(boxes[i], boxes[j]))
                    {
                        continue;
                    }
                    var pair = a.id < b.id ? (a, b) : (b, a);
                    now.Add(pair);
                    if (!overlaps.Contains(pair))
                    {
                        entered.Add(pair);
                    }
                }
            }
            overlaps = now;
            foreach (var pair in entered)
            {
                SendTrigger(pair.Item1, pair.Item2);
                SendTrigger(pair.Item2, pair.Item1);
            }
        }

        static bool Usable(Collider2D c)
        {
            // Only the collider and its GameObject are checked. A collider whose attached body has
            // simulated set to false still takes part in triggers and raycasts here, while Unity
            // leaves such colliders out of the simulation.
            return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
        }

        static void SendTrigger(Collider2D self, Collider2D other)
        {
            if (self.destroyed || other.destroyed)
            {
                return;
            }
            Rigidbody2D body = self.attachedRigidbody;
            SendTo(self.gameObject, other);
            if (body != null && body.gameObject != self.gameObject)
            {
                SendTo(body.gameObject, other);
            }
        }

        static void SendTo(GameObject g, Collider2D other)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed && b.awoken)
                {
                    Messages.Call(b, Messages.For(b.GetType()).OnTriggerEnter2D, new object[] { other });
                }
            }
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        // Hits on enabled colliders of active objects on the masked layers, nearest first; a ray starting inside a box hits it at 0.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 d = direction.normalized;
            if (d.sqrMagnitude == 0f)
            {
                return hits.ToArray();
            }
            foreach (Collider2D c in colliders)
            {
                if (!Usable(c) || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                Bounds b = c.bounds;
                float tmin = 0f, tmax = distance;
                Vector2 normal = -d;
                if (!Slab(origin.x, d.x, b.min.x, b.max.x, ref tmin, ref tmax, new Vector2(-1f, 0f), ref normal)
                    || !Slab(origin.y, d.y, b.min.y, b.max.y, ref tmin, ref tmax, new Vector2(0f, -1f), ref normal))
                {
                    continue;
                }
                hits.Add(new RaycastHit2D
                {
                    collider = c,
                    distance = tmin,
                    point = origin + d * tmin,
                    normal = normal,
                    fraction = float.IsInfinity(distance) || distance == 0f ? 0f : tmin / distance
                });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Slab(float o, float d, float lo, float hi, ref float tmin, ref float tmax, Vector2 axis, ref Vector2 normal)
        {
            if (d == 0f)
            {
                return o >= lo && o <= hi;
            }
            float t1 = (lo - o) / d, t2 = (hi - o) / d;
            Vector2 n = d > 0f ? axis : -axis;
            if (t1 > t2)
            {
                float t = t1;
                t1 = t2;
                t2 = t;
            }
            if (t1 > tmin)
            {
                tmin = t1;
                normal = n;
            }
            tmax = Mathf.Min(tmax, t2);
            return tmin <= tmax;
        }
    }
}
