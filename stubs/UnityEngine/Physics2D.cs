// Stands in for Unity: 2D physics.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        internal static void Simulate()
        {
        }
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public float gravityScale = 1;
        public Vector2 velocity;
        internal Vector2 force;

        public void AddForce(Vector2 f) { force += f; }
    }

    public class Collider2D : Behaviour
    {
        public virtual Bounds bounds => new Bounds(transform.position, new Vector3(0, 0));
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        /** An axis-aligned box at the position plus the offset, scaled */
        public override Bounds bounds => new Bounds(transform.position + new Vector3(offset.x * transform.localScale.x, offset.y * transform.localScale.y),
            new Vector3(size.x * transform.localScale.x, size.y * transform.localScale.y));
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
        public ContactPoint2D[] contacts;
    }
}
