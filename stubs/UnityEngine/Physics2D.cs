// Stand-in for Unity's 2D physics (UnityEngine), plain: bodies fall and carry their axis-aligned box and
// circle colliders, solids push each other apart, a hinge pins its body to a point, trigger and collision
// messages are sent, and overlap and line queries answer from the colliders in the scene.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        [NonSerialized] internal Vector2 force;
        [NonSerialized] internal int stepIndex = -1;

        public Vector2 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public float angularVelocity { get; set; }

        public void AddForce(Vector2 force) => this.force += force;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        internal virtual Shape2D WorldShape() => Shape2D.Box(transform.position, Vector2.zero);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override Shape2D WorldShape()
        {
            Vector3 s = transform.lossyScale;
            // The box stays axis-aligned and ignores the object's rotation, unlike Unity, whose
            // box collider turns with its transform.
            return Shape2D.Box(transform.position, new Vector2(Mathf.Abs(s.x * size.x) * 0.5f, Mathf.Abs(s.y * size.y) * 0.5f));
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override Shape2D WorldShape()
        {
            Vector3 s = transform.lossyScale;
            return Shape2D.Circle(transform.position, Mathf.Abs(radius) * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)));
        }
    }

    public class HingeJoint2D : Behaviour
    {
        public Vector2 anchor { get; set; }
        public Vector2 connectedAnchor { get; set; }
        /// <summary>
        /// This stub never reads it; in Unity it decides whether the two jointed bodies collide
        /// with each other.
        /// </summary>
        public bool enableCollision { get; set; }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other, Vector2 relativeVelocity)
        {
            collider = other;
            gameObject = other.gameObject;
            this.relativeVelocity = relativeVelocity;
        }

        public Vector2 relativeVelocity { get; private set; }
        public Collider2D collider { get; private set; }
        public GameObject gameObject { get; private set; }
    }

    public struct RaycastHit2D
    {
        internal Collider2D hitCollider;

        public static implicit operator bool(RaycastHit2D hit) => hit.hitCollider != null;
    }

    public struct LayerMask
    {
        static string[] layers;

        /// <summary>
        /// Looks the name up in the project's TagManager.asset (the `layers:` list, one entry per index).
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (layers == null)
            {
                layers = ReadLayers(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"));
            }
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(layers, layerName);
        }

        static string[] ReadLayers(string path)
        {
            string[] names = new string[32];
            bool inLayers = false;
            int index = 0;
            foreach (string line in File.ReadLines(path))
            {
                string text = line.Trim();
                if (!inLayers)
                {
                    inLayers = text == "layers:";
                    continue;
                }
                if (!text.StartsWith("-") || index >= names.Length)
                {
                    break;
                }
                string name = text.Substring(1).Trim();
                names[index++] = name.Length > 0 ? name : null;
            }
            return names;
        }
    }

    /// <summary>
    /// A collider's shape in world space: a circle, or an axis-aligned box (half = half its size).
    /// </summary>
    internal struct Shape2D
    {
        public Vector2 center;
        public Vector2 half;
        public float radius;
        public bool circle;

        public static Shape2D Box(Vector2 center, Vector2 half) => new Shape2D { center = center, half = half };

        public static Shape2D Circle(Vector2 center, float radius) =>
            new Shape2D { center = center, half = new Vector2(radius, radius), radius = radius, circle = true };

        /// <summary>
        /// Signed distance between the shapes (negative when they overlap) and the normal pointing from a to b.
        /// </summary>
        public static float Separation(ref Shape2D a, ref Shape2D b, out Vector2 normal)
        {
            float dx = b.center.x - a.center.x;
            float dy = b.center.y - a.center.y;
            if (a.circle && b.circle)
            {
                float length = Mathf.Sqrt(dx * dx + dy * dy);
                normal = length > 1e-6f ? new Vector2(dx / length, dy / length) : new Vector2(0f, 1f);
                return length - a.radius - b.radius;
            }
            if (!a.circle && !b.circle)
            {
                // The axis of least overlap (or, apart, of greatest gap), leaning to y by a skin so that a body
                // sliding over the seam between two boxes is not caught on the next box's edge.
                float px = a.half.x + b.half.x - Mathf.Abs(dx);
                float py = a.half.y + b.half.y - Mathf.Abs(dy);
                if (px + 0.01f < py)
                {
                    normal = new Vector2(dx < 0f ? -1f : 1f, 0f);
                    return -px;
                }
                normal = new Vector2(0f, dy < 0f ? -1f : 1f);
                return -py;
            }
            if (b.circle)
            {
                return BoxCircle(ref a, ref b, out normal);
            }
            float distance = BoxCircle(ref b, ref a, out normal);
            normal = -normal;
            return distance;
        }

        // Normal from the box to the circle.
        static float BoxCircle(ref Shape2D box, ref Shape2D circle, out Vector2 normal)
        {
            float px = circle.center.x - box.center.x;
            float py = circle.center.y - box.center.y;
            float qx = Mathf.Clamp(px, -box.half.x, box.half.x);
            float qy = Mathf.Clamp(py, -box.half.y, box.half.y);
            if (qx == px && qy == py)
            {
                // The centre is inside: out through the nearest side.
                float ox = box.half.x - Mathf.Abs(px);
                float oy = box.half.y - Mathf.Abs(py);
                if (ox < oy)
                {
                    normal = new Vector2(px < 0f ? -1f : 1f, 0f);
                    return -(ox + circle.radius);
                }
                normal = new Vector2(0f, py < 0f ? -1f : 1f);
                return -(oy + circle.radius);
            }
            float dx = px - qx;
            float dy = py - qy;
            float length = Mathf.Sqrt(dx * dx + dy * dy);
            normal = new Vector2(dx / length, dy / length);
            return length - circle.radius;
        }

        /// <summary>
        /// Where the segment p + d*t (t in 0..1) first touches the shape: 0 when p is inside, MaxValue if never.
        /// </summary>
        public float Entry(Vector2 p, Vector2 d)
        {
            if (circle)
            {
                Vector2 m = p - center;
                float c = Vector2.Dot(m, m) - radius * radius;
                if (c <= 0f)
                {
                    return 0f;
                }
                float a = Vector2.Dot(d, d);
                float b = Vector2.Dot(m, d);
                float disc = b * b - a * c;
                if (a < 1e-12f || disc < 0f)
                {
                    return float.MaxValue;
                }
                float t = (-b - Mathf.Sqrt(disc)) / a;
                return t >= 0f && t <= 1f ? t : float.MaxValue;
            }
            float tMin = 0f;
            float tMax = 1f;
            if (!Slab(center.x - half.x, center.x + half.x, p.x, d.x, ref tMin, ref tMax)
                || !Slab(center.y - half.y, center.y + half.y, p.y, d.y, ref tMin, ref tMax))
            {
                return float.MaxValue;
            }
            return tMin;
        }

        static bool Slab(float min, float max, float p, float d, ref float tMin, ref float tMax)
        {
            if (Mathf.Abs(d) < 1e-9f)
            {
                return p >= min && p <= max;
            }
            float t1 = (min - p) / d;
            float t2 = (max - p) / d;
            tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
            tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
            return tMin <= tMax;
        }
    }

    public static class Physics2D
    {
        const float Skin = 0.01f;
        const float Margin = 0.05f;
        const int Iterations = 4;
        /// <summary>
        /// Fixed here; Unity's default gravity has the same value, but it can be changed, and each
        /// body scales it.
        /// </summary>
        static readonly Vector2 gravity = new Vector2(0f, -9.81f);

        static readonly HashSet<long> ignoredPairs = new HashSet<long>();
        static readonly int[] ignoredLayers = new int[32];
        static HashSet<long> contacts = new HashSet<long>();
        static HashSet<long> nextContacts = new HashSet<long>();
        static HashSet<long> triggers = new HashSet<long>();
        static HashSet<long> nextTriggers = new HashSet<long>();

        // Scratch for one step: bodies, colliders with their world shapes, candidate solid pairs, messages.
        static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static Vector2[] shift = new Vector2[0];
        static float[] inverseMass = new float[0];
        static bool[] grounded = new bool[0];
        static int[] firstCollider = new int[0];
        static Collider2D[] colliders = new Collider2D[0];
        static Shape2D[] shapes = new Shape2D[0];
        static int[] bodyOf = new int[0];
        static int[] nextOfBody = new int[0];
        static int[] order = new int[0];
        static float[] minX = new float[0];
        static readonly List<long> solidPairs = new List<long>();
        static readonly List<(GameObject target, string name, object arg)> messages = new List<(GameObject, string, object)>();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            List<Collider2D> found = new List<Collider2D>();
            Shape2D circle = Shape2D.Circle(point, radius);
            // Every enabled collider counts, whatever its layer, whereas Unity's default mask
            // leaves out the Ignore Raycast layer.
            foreach (Collider2D c in Host.Live<Collider2D>())
            {
                if (!c.enabled)
                {
                    continue;
                }
                Shape2D shape = c.WorldShape();
                // Touching counts, within float rounding: a dot resting on ground is within its radius of it.
                if (Shape2D.Separation(ref circle, ref shape, out _) <= 1e-4f)
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// Of the colliders in the circle, the one with the lowest z.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius)
        {
            Collider2D best = null;
            foreach (Collider2D c in OverlapCircleAll(point, radius))
            {
                if (best == null || c.transform.position.z < best.transform.position.z)
                {
                    best = c;
                }
            }
            return best;
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            RaycastHit2D hit = new RaycastHit2D();
            Vector2 d = end - start;
            float best = float.MaxValue;
            foreach (Collider2D c in Host.Live<Collider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                // Only the collider is recorded, where Unity's hit also carries the point, normal,
                // distance and fraction.
                float t = c.WorldShape().Entry(start, d);
                if (t < best)
                {
                    best = t;
                    hit.hitCollider = c;
                }
            }
            return hit;
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            if (collider1 != null && collider2 != null)
            {
                ignoredPairs.Add(Key(collider1, collider2));
            }
        }

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31)
            {
                throw new ArgumentOutOfRangeException("layer1", "Layers are 0 to 31.");
            }
            ignoredLayers[layer1] |= 1 << layer2;
            ignoredLayers[layer2] |= 1 << layer1;
        }

        internal static void Reset()
        {
            ignoredPairs.Clear();
            Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
            contacts.Clear();
            triggers.Clear();
        }

        /// <summary>
        /// One fixed step: integrate bodies, pin hinges, push solids apart, then send the contact messages.
        /// </summary>
        internal static void Step()
        {
            float dt = Time.deltaTime;
            Integrate(dt);
            int count = Gather();
            FindPairs(count);
            Resolve();
            for (int b = 0; b < bodies.Count; b++)
            {
                Move(bodies[b].transform, shift[b]);
            }
            Swap(ref contacts, ref nextContacts);
            Swap(ref triggers, ref nextTriggers);
            Array.Clear(colliders, 0, count);
            bodies.Clear();
            for (int i = 0; i < messages.Count; i++)
            {
                (GameObject target, string name, object arg) = messages[i];
                if (target != null && target.activeInHierarchy)
                {
                    Host.Send(target, name, arg);
                }
            }
            messages.Clear();
        }

        static void Swap(ref HashSet<long> current, ref HashSet<long> next)
        {
            HashSet<long> old = current;
            current = next;
            next = old;
            next.Clear();
        }

        static void Move(Transform t, Vector2 delta)
        {
            if (delta.x != 0f || delta.y != 0f)
            {
                Vector3 p = t.position;
                t.position = new Vector3(p.x + delta.x, p.y + delta.y, p.z);
            }
        }

        static void Integrate(float dt)
        {
            bodies.Clear();
            bodies.AddRange(Host.Live<Rigidbody2D>());
            int n = bodies.Count;
            if (shift.Length < n)
            {
                int size = Math.Max(n, shift.Length * 2);
                shift = new Vector2[size];
                inverseMass = new float[size];
                grounded = new bool[size];
                firstCollider = new int[size];
            }
            for (int b = 0; b < n; b++)
            {
                Rigidbody2D rb = bodies[b];
                rb.stepIndex = b;
                float m = Mathf.Max(rb.mass, 0.0001f);
                Vector2 v = rb.velocity + (gravity + rb.force / m) * dt;
                rb.force = Vector2.zero;
                rb.velocity = v;
                Move(rb.transform, v * dt);
                // Rotation comes only from an angular velocity that was set; contacts never spin a
                // body here, unlike Unity.
                if (rb.angularVelocity != 0f)
                {
                    rb.transform.Rotate(new Vector3(0f, 0f, rb.angularVelocity * dt));
                }
                shift[b] = Vector2.zero;
                inverseMass[b] = 1f / m;
                grounded[b] = false;
                firstCollider[b] = -1;
            }
            // A hinge pins its anchor to the connected point; its body then holds still against other bodies.
            foreach (HingeJoint2D hinge in Host.Live<HingeJoint2D>())
            {
                int b = IndexOf(hinge.GetComponent<Rigidbody2D>());
                if (hinge.enabled && b >= 0)
                {
                    // The body is moved straight onto the anchor and its velocity is zeroed. Its
                    // inverse mass is set to 0, so it pushes others without being pushed. In Unity
                    // a hinged body keeps swinging about the anchor and reacts to contacts.
                    Move(hinge.transform, hinge.connectedAnchor - (Vector2)hinge.transform.TransformPoint(hinge.anchor));
                    bodies[b].velocity = Vector2.zero;
                    inverseMass[b] = 0f;
                }
            }
        }

        static int IndexOf(Rigidbody2D rb)
        {
            if (ReferenceEquals(rb, null))
            {
                return -1;
            }
            int b = rb.stepIndex;
            return b >= 0 && b < bodies.Count && ReferenceEquals(bodies[b], rb) ? b : -1;
        }

        static int Gather()
        {
            List<Collider2D> live = Host.Live<Collider2D>();
            if (colliders.Length < live.Count)
            {
                int size = Math.Max(live.Count, colliders.Length * 2);
                colliders = new Collider2D[size];
                shapes = new Shape2D[size];
                bodyOf = new int[size];
                nextOfBody = new int[size];
                order = new int[size];
                minX = new float[size];
            }
            int n = 0;
            foreach (Collider2D c in live)
            {
                if (!c.enabled)
                {
                    continue;
                }
                int b = IndexOf(c.GetComponentInParent<Rigidbody2D>());
                colliders[n] = c;
                shapes[n] = c.WorldShape();
                bodyOf[n] = b;
                if (b >= 0)
                {
                    nextOfBody[n] = firstCollider[b];
                    firstCollider[b] = n;
                }
                order[n] = n;
                minX[n] = shapes[n].center.x - shapes[n].half.x;
                n++;
            }
            return n;
        }

        /// <summary>
        /// Sweeps the colliders along x for pairs that are close, queues the trigger and collision-enter messages
        /// from the overlaps as they stand after integration, and keeps the solid pairs for resolution.
        /// </summary>
        static void FindPairs(int n)
        {
            solidPairs.Clear();
            Array.Sort(minX, order, 0, n);
            for (int k = 0; k < n; k++)
            {
                int i = order[k];
                float maxX = shapes[i].center.x + shapes[i].half.x + Margin;
                for (int l = k + 1; l < n && minX[l] <= maxX; l++)
                {
                    int j = order[l];
                    int bi = bodyOf[i];
                    int bj = bodyOf[j];
                    if (bi == bj || Mathf.Abs(shapes[i].center.y - shapes[j].center.y) > shapes[i].half.y + shapes[j].half.y + Margin)
                    {
                        continue;
                    }
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    long key = Key(a, b);
                    if (Ignored(a, b, key))
                    {
                        continue;
                    }
                    Vector2 normal;
                    float distance = Shape2D.Separation(ref shapes[i], ref shapes[j], out normal);
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (distance <= 0f)
                        {
                            nextTriggers.Add(key);
                            string message = triggers.Contains(key) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                            Queue(i, message, b);
                            Queue(j, message, a);
                        }
                        continue;
                    }
                    solidPairs.Add(((long)i << 32) | (uint)j);
                    bool touching = distance < 0f || (distance < Skin && contacts.Contains(key));
                    if (!touching)
                    {
                        continue;
                    }
                    nextContacts.Add(key);
                    // For triggers only the enter and stay messages are queued, and for collisions
                    // only the enter message. Unity also sends OnCollisionStay2D,
                    // OnCollisionExit2D and OnTriggerExit2D.
                    if (distance < 0f && !contacts.Contains(key))
                    {
                        Vector2 va = Velocity(bi);
                        Vector2 vb = Velocity(bj);
                        Queue(i, "OnCollisionEnter2D", new Collision2D(b, vb - va));
                        Queue(j, "OnCollisionEnter2D", new Collision2D(a, va - vb));
                    }
                    // A body resting on something fixed holds up what lies on it (see Resolve).
                    if (bj >= 0 && Fixed(bi) && normal.y > 0.5f)
                    {
                        grounded[bj] = true;
                    }
                    else if (bi >= 0 && Fixed(bj) && normal.y < -0.5f)
                    {
                        grounded[bi] = true;
                    }
                }
            }
        }

        /// <summary>
        /// Pushes overlapping solids apart (by inverse mass) and removes their approach speed along the normal.
        /// A grounded body counts as fixed for a body lying on top of it, so light stacks do not sink.
        /// </summary>
        static void Resolve()
        {
            for (int iteration = 0; iteration < Iterations; iteration++)
            {
                bool moved = false;
                foreach (long pair in solidPairs)
                {
                    int i = (int)(pair >> 32);
                    int j = (int)(pair & 0xffffffffL);
                    Vector2 normal;
                    float distance = Shape2D.Separation(ref shapes[i], ref shapes[j], out normal);
                    if (distance >= 0f)
                    {
                        continue;
                    }
                    int bi = bodyOf[i];
                    int bj = bodyOf[j];
                    float wi = bi >= 0 ? inverseMass[bi] : 0f;
                    float wj = bj >= 0 ? inverseMass[bj] : 0f;
                    if (wi > 0f && wj > 0f)
                    {
                        if (grounded[bi] && !grounded[bj] && normal.y > 0.5f)
                        {
                            wi = 0f;
                            grounded[bj] = true;
                        }
                        else if (grounded[bj] && !grounded[bi] && normal.y < -0.5f)
                        {
                            wj = 0f;
                            grounded[bi] = true;
                        }
                    }
                    float w = wi + wj;
                    if (w <= 0f)
                    {
                        continue;
                    }
                    moved = true;
                    Shift(bi, normal * (distance * wi / w));
                    Shift(bj, normal * (-distance * wj / w));
                    // Only the speed along the normal is removed, with no friction or bounce,
                    // unlike Unity's default material, which has friction.
                    float approach = Vector2.Dot(Velocity(bj) - Velocity(bi), normal);
                    if (approach < 0f)
                    {
                        float impulse = -approach / w;
                        if (wi > 0f)
                        {
                            bodies[bi].velocity -= normal * (impulse * wi);
                        }
                        if (wj > 0f)
                        {
                            bodies[bj].velocity += normal * (impulse * wj);
                        }
                    }
                }
                if (!moved)
                {
                    break;
                }
            }
        }

        static void Shift(int b, Vector2 delta)
        {
            if (b < 0 || (delta.x == 0f && delta.y == 0f))
            {
                return;
            }
            shift[b] += delta;
            for (int c = firstCollider[b]; c >= 0; c = nextOfBody[c])
            {
                shapes[c].center += delta;
            }
        }

        static bool Fixed(int b) => b < 0 || inverseMass[b] == 0f;

        static Vector2 Velocity(int b) => b >= 0 ? bodies[b].velocity : Vector2.zero;

        static long Key(Collider2D a, Collider2D b)
        {
            int x = a.GetInstanceID();
            int y = b.GetInstanceID();
            return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
        }

        static bool Ignored(Collider2D a, Collider2D b, long key)
        {
            int la = a.gameObject.layer;
            int lb = b.gameObject.layer;
            return ignoredPairs.Contains(key) || (la >= 0 && la < 32 && lb >= 0 && lb < 32 && (ignoredLayers[la] & (1 << lb)) != 0);
        }

        // The message goes to the collider's object, and to its body's object when that is another one.
        static void Queue(int i, string name, object arg)
        {
            GameObject go = colliders[i].gameObject;
            messages.Add((go, name, arg));
            int b = bodyOf[i];
            if (b >= 0 && !ReferenceEquals(bodies[b].gameObject, go))
            {
                messages.Add((bodies[b].gameObject, name, arg));
            }
        }
    }
}
