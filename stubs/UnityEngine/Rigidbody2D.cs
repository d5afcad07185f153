// Stand-in for the Unity engine: 2D rigid body (moved by Physics2D.Step)
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public float inertia;
        public float mass = 1f;

        // Velocity before this step's surfaces stopped it, for Collision2D.relativeVelocity.
        internal Vector2 contactVelocity;

        // Degrees; the transform's z rotation.
        public float rotation
        {
            get { return transform.rotation.eulerAngles.z; }
            set { transform.rotation = Quaternion.Euler(0f, 0f, value); }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
            {
                velocity += force / mass;
            }
            else
            {
                velocity += force * (Time.deltaTime / mass);
            }
        }
    }
}
