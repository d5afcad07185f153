// Stand-in for the Unity engine: 2D physics (gravity, axis-aligned boxes, contacts, raycasts)
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        public float distance;
        public float fraction;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }

        public GameObject gameObject
        {
            get { return collider != null ? collider.gameObject : null; }
        }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        // A pair stays in contact while the boxes are no further apart than this.
        const float ContactEpsilon = 0.001f;

        static bool[,] ignoreMatrix = new bool[32, 32];
        static HashSet<Pair> contacts = new HashSet<Pair>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31)
            {
                return;
            }
            ignoreMatrix[layer1, layer2] = ignore;
            ignoreMatrix[layer2, layer1] = ignore;
        }

        static bool IsIgnored(Collider2D a, Collider2D b)
        {
            int la = a.gameObject.layer, lb = b.gameObject.layer;
            if (la < 0 || la > 31 || lb < 0 || lb > 31)
            {
                return false;
            }
            return ignoreMatrix[la, lb];
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = ~0)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        /// <summary>
        /// The default layerMask of ~0, here and in Raycast, also hits colliders on the Ignore
        /// Raycast layer, unlike Unity, whose default mask leaves that layer out.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = ~0)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            float length = Mathf.Sqrt(direction.x * direction.x + direction.y * direction.y);
            if (length == 0f)
            {
                return hits.ToArray();
            }
            Vector2 dir = new Vector2(direction.x / length, direction.y / length);

            foreach (Collider2D c in ActiveColliders())
            {
                int layer = c.gameObject.layer;
                if (layer < 0 || layer > 31 || (layerMask & (1 << layer)) == 0)
                {
                    continue;
                }
                Vector2 min, max;
                // Each collider is tested as the axis-aligned box from GetBox, whatever its shape
                // or rotation, unlike Unity, which casts against the collider's real shape.
                c.GetBox(out min, out max);

                float t;
                Vector2 normal;
                if (!RayBox(origin, dir, min, max, out t, out normal) || t > distance)
                {
                    continue;
                }
                RaycastHit2D hit = new RaycastHit2D();
                hit.collider = c;
                hit.distance = t;
                hit.point = new Vector2(origin.x + dir.x * t, origin.y + dir.y * t);
                hit.normal = normal;
                hit.fraction = float.IsInfinity(distance) || distance <= 0f ? 0f : t / distance;
                hits.Add(hit);
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        // Slab test; a ray starting inside the box hits at 0 with the normal facing the ray.
        static bool RayBox(Vector2 o, Vector2 d, Vector2 min, Vector2 max, out float t, out Vector2 normal)
        {
            t = 0f;
            normal = new Vector2(-d.x, -d.y);
            if (o.x >= min.x && o.x <= max.x && o.y >= min.y && o.y <= max.y)
            {
                return true;
            }

            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            Vector2 nMin = Vector2.zero;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y;
                float da = axis == 0 ? d.x : d.y;
                float lo = axis == 0 ? min.x : min.y;
                float hi = axis == 0 ? max.x : max.y;
                if (da == 0f)
                {
                    if (oa < lo || oa > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - oa) / da;
                float t2 = (hi - oa) / da;
                float near = Mathf.Min(t1, t2), far = Mathf.Max(t1, t2);
                if (near > tMin)
                {
                    tMin = near;
                    float s = da > 0f ? -1f : 1f;
                    nMin = axis == 0 ? new Vector2(s, 0f) : new Vector2(0f, s);
                }
                if (far < tMax)
                {
                    tMax = far;
                }
            }
            if (tMin > tMax || tMin < 0f)
            {
                return false;
            }
            t = tMin;
            normal = nMin;
            return true;
        }

        static List<Collider2D> ActiveColliders()
        {
            List<Collider2D> result = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c != null && c.enabled && c.gameObject.activeInHierarchy)
                {
                    result.Add(c);
                }
            }
            return result;
        }

        internal static void Clear()
        {
            gravity = new Vector2(0f, -9.81f);
            ignoreMatrix = new bool[32, 32];
            contacts.Clear();
        }

        /// <summary>
        /// Moves each body using only its velocity and gravityScale, with no mass or drag. Bodies
        /// are pushed out of non-trigger colliders that have no rigidbody, but two bodies pass
        /// through each other, unlike Unity, which resolves contacts between bodies too.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            List<Collider2D> colliders = ActiveColliders();
            List<Collider2D> statics = new List<Collider2D>();
            foreach (Collider2D c in colliders)
            {
                if (c.attachedRigidbody == null && !c.isTrigger)
                {
                    statics.Add(c);
                }
            }

            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (body == null || !body.gameObject.activeInHierarchy)
                {
                    continue;
                }
                body.velocity += gravity * (body.gravityScale * deltaTime);
                body.contactVelocity = body.velocity;

                List<Collider2D> own = new List<Collider2D>();
                foreach (Collider2D c in colliders)
                {
                    if (!c.isTrigger && c.attachedRigidbody == body)
                    {
                        own.Add(c);
                    }
                }

                // Boxes before the move, to tell from which side a surface was reached.
                Vector2 move = body.velocity * deltaTime;
                Dictionary<Collider2D, Vector2[]> before = new Dictionary<Collider2D, Vector2[]>(SameObjectComparer<Collider2D>.Instance);
                foreach (Collider2D c in own)
                {
                    Vector2 min, max;
                    c.GetBox(out min, out max);
                    before[c] = new Vector2[] { min, max };
                }

                body.transform.position += new Vector3(move.x, move.y, 0f);

                foreach (Collider2D c in own)
                {
                    foreach (Collider2D s in statics)
                    {
                        if (!IsIgnored(c, s))
                        {
                            Resolve(body, c, s, before[c][0], before[c][1]);
                        }
                    }
                }
            }

            UpdateContacts(colliders);
        }

        // Pushes the body out of a static box and stops its motion into the surface.
        static void Resolve(Rigidbody2D body, Collider2D c, Collider2D s, Vector2 prevMin, Vector2 prevMax)
        {
            Vector2 min, max, sMin, sMax;
            c.GetBox(out min, out max);
            s.GetBox(out sMin, out sMax);
            float overlapX = Mathf.Min(max.x, sMax.x) - Mathf.Max(min.x, sMin.x);
            float overlapY = Mathf.Min(max.y, sMax.y) - Mathf.Max(min.y, sMin.y);
            if (overlapX <= 0f || overlapY <= 0f)
            {
                return;
            }

            // Side the body came from: where it was clear of the box before the move, else the
            // axis of least penetration.
            Vector2 push;
            if (prevMin.y >= sMax.y - ContactEpsilon)
            {
                push = new Vector2(0f, sMax.y - min.y);
            }
            else if (prevMax.y <= sMin.y + ContactEpsilon)
            {
                push = new Vector2(0f, sMin.y - max.y);
            }
            else if (prevMax.x <= sMin.x + ContactEpsilon)
            {
                push = new Vector2(sMin.x - max.x, 0f);
            }
            else if (prevMin.x >= sMax.x - ContactEpsilon)
            {
                push = new Vector2(sMax.x - min.x, 0f);
            }
            else if (overlapX < overlapY)
            {
                push = new Vector2((min.x + max.x < sMin.x + sMax.x) ? -overlapX : overlapX, 0f);
            }
            else
            {
                push = new Vector2(0f, (min.y + max.y < sMin.y + sMax.y) ? -overlapY : overlapY);
            }

            body.transform.position += new Vector3(push.x, push.y, 0f);

            // Only motion into the surface is zeroed, with no bounce and no friction, so a body
            // keeps sliding along a floor at full speed, unlike Unity, whose default 2D friction
            // slows it.
            Vector2 v = body.velocity;
            if ((push.x > 0f && v.x < 0f) || (push.x < 0f && v.x > 0f))
            {
                v.x = 0f;
            }
            if ((push.y > 0f && v.y < 0f) || (push.y < 0f && v.y > 0f))
            {
                v.y = 0f;
            }
            body.velocity = v;
        }

        static bool Touching(Collider2D a, Collider2D b)
        {
            Vector2 aMin, aMax, bMin, bMax;
            a.GetBox(out aMin, out aMax);
            b.GetBox(out bMin, out bMax);
            return Mathf.Min(aMax.x, bMax.x) - Mathf.Max(aMin.x, bMin.x) >= -ContactEpsilon
                && Mathf.Min(aMax.y, bMax.y) - Mathf.Max(aMin.y, bMin.y) >= -ContactEpsilon;
        }

        // Finds the pairs that began touching this step and sends their enter messages.
        static void UpdateContacts(List<Collider2D> colliders)
        {
            // Nothing here sends OnCollisionStay2D, OnCollisionExit2D, OnTriggerStay2D or
            // OnTriggerExit2D, unlike Unity, which also sends those while a pair stays in contact
            // and when it parts.
            HashSet<Pair> current = new HashSet<Pair>();
            List<Pair> began = new List<Pair>();
            HashSet<Collider2D> done = new HashSet<Collider2D>(SameObjectComparer<Collider2D>.Instance);

            foreach (Collider2D a in colliders)
            {
                Rigidbody2D bodyA = a.attachedRigidbody;
                if (bodyA == null)
                {
                    continue;
                }
                done.Add(a);
                foreach (Collider2D b in colliders)
                {
                    if (done.Contains(b) || (object)b.attachedRigidbody == (object)bodyA)
                    {
                        continue;
                    }
                    if (IsIgnored(a, b) || !Touching(a, b))
                    {
                        continue;
                    }
                    Pair pair = new Pair(a, b);
                    current.Add(pair);
                    if (!contacts.Contains(pair))
                    {
                        began.Add(pair);
                    }
                }
            }
            contacts = current;

            foreach (Pair pair in began)
            {
                if (pair.a == null || pair.b == null)
                {
                    continue;
                }
                if (pair.a.isTrigger || pair.b.isTrigger)
                {
                    SendTrigger(pair.a, pair.b);
                    SendTrigger(pair.b, pair.a);
                }
                else
                {
                    SendCollision(pair.a, pair.b);
                    SendCollision(pair.b, pair.a);
                }
            }
        }

        static void SendTrigger(Collider2D own, Collider2D other)
        {
            foreach (GameObject go in Receivers(own))
            {
                go.SendMessage("OnTriggerEnter2D", other, SendMessageOptions.DontRequireReceiver);
            }
        }

        static void SendCollision(Collider2D own, Collider2D other)
        {
            Collision2D collision = new Collision2D();
            collision.collider = other;
            collision.otherCollider = own;
            collision.rigidbody = other.attachedRigidbody;
            Vector2 ownVelocity = own.attachedRigidbody != null ? own.attachedRigidbody.contactVelocity : Vector2.zero;
            Vector2 otherVelocity = other.attachedRigidbody != null ? other.attachedRigidbody.contactVelocity : Vector2.zero;
            collision.relativeVelocity = otherVelocity - ownVelocity;
            foreach (GameObject go in Receivers(own))
            {
                go.SendMessage("OnCollisionEnter2D", collision, SendMessageOptions.DontRequireReceiver);
            }
        }

        // The collider's object, and its body's object when that is another one.
        static List<GameObject> Receivers(Collider2D c)
        {
            List<GameObject> result = new List<GameObject>();
            if (c == null)
            {
                return result;
            }
            result.Add(c.gameObject);
            Rigidbody2D body = c.attachedRigidbody;
            if (body != null && (object)body.gameObject != (object)c.gameObject)
            {
                result.Add(body.gameObject);
            }
            return result;
        }

        // Equal whichever way round the pair was found.
        struct Pair
        {
            public Collider2D a, b;

            public Pair(Collider2D a, Collider2D b)
            {
                this.a = a;
                this.b = b;
            }

            public override bool Equals(object obj)
            {
                if (!(obj is Pair))
                {
                    return false;
                }
                Pair p = (Pair)obj;
                return ((object)p.a == (object)a && (object)p.b == (object)b)
                    || ((object)p.a == (object)b && (object)p.b == (object)a);
            }

            public override int GetHashCode()
            {
                return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
            }
        }
    }

    // Compares engine objects by reference, whatever their Equals does.
    internal class SameObjectComparer<T> : IEqualityComparer<T> where T : class
    {
        public static readonly SameObjectComparer<T> Instance = new SameObjectComparer<T>();

        public bool Equals(T x, T y)
        {
            return (object)x == (object)y;
        }

        public int GetHashCode(T obj)
        {
            return RuntimeHelpers.GetHashCode(obj);
        }
    }
}
