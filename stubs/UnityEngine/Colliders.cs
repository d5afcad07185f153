// Stand-in for the Unity engine: colliders (2D ones as axis-aligned boxes; 3D ones only carried)
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        // The body on this object or a parent.
        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        // World axis-aligned box; rotation is ignored.
        public Bounds bounds
        {
            get
            {
                Vector2 min, max;
                GetBox(out min, out max);
                return new Bounds(new Vector3((min.x + max.x) * 0.5f, (min.y + max.y) * 0.5f, transform.position.z),
                    new Vector3(max.x - min.x, max.y - min.y, 0f));
            }
        }

        // Half the box size in world units.
        internal abstract Vector2 HalfSize(Vector3 scale);

        internal void GetBox(out Vector2 min, out Vector2 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 position = transform.position;
            Vector2 centre = new Vector2(position.x + offset.x * scale.x, position.y + offset.y * scale.y);
            Vector2 half = HalfSize(scale);
            min = new Vector2(centre.x - half.x, centre.y - half.y);
            max = new Vector2(centre.x + half.x, centre.y + half.y);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 HalfSize(Vector3 scale)
        {
            float r = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
            return new Vector2(r, r);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 HalfSize(Vector3 scale)
        {
            return new Vector2(size.x * 0.5f * Mathf.Abs(scale.x), size.y * 0.5f * Mathf.Abs(scale.y));
        }
    }

    // 3D colliders exist only so UI buttons can carry one.
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }
}
