// Stands in for Unity: a plain 2D physics of boxes. Bodies fall and move by their forces once a
// frame; a body's box is pushed out of the boxes of other objects, and contacts send messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        internal static void Simulate()
        {
            List<BoxCollider2D> boxes = Engine.Live<BoxCollider2D>().Where(c => c.enabled).ToList();
            foreach (Rigidbody2D body in Engine.Live<Rigidbody2D>()) body.Step(boxes);
        }
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public float gravityScale = 1;
        public Vector2 velocity;
        internal Vector2 force;

        [NonSerialized] private List<GameObject> touching = new List<GameObject>();

        public void AddForce(Vector2 f) { force += f; }

        /** Moves by the forces and gravity, then leaves other boxes; overlapping or touching ones are contacts */
        internal void Step(List<BoxCollider2D> boxes)
        {
            velocity += (force / mass + Physics2D.gravity * gravityScale) * Time.fixedDeltaTime;
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * Time.fixedDeltaTime);
            var contacts = new List<Collision2D>();
            foreach (BoxCollider2D own in boxes.Where(c => c.gameObject == gameObject))
            {
                foreach (BoxCollider2D other in boxes.Where(c => c.gameObject != gameObject))
                {
                    Bounds a = own.bounds, b = other.bounds;
                    var min = new Vector3(Mathf.Max(a.min.x, b.min.x), Mathf.Max(a.min.y, b.min.y));
                    var max = new Vector3(Mathf.Min(a.max.x, b.max.x), Mathf.Min(a.max.y, b.max.y));
                    Vector2 overlap = max - min;
                    if (overlap.x < -0.01f || overlap.y < -0.01f) continue;
                    contacts.Add(new Collision2D { gameObject = other.gameObject, collider = other, contacts = new[] { new ContactPoint2D { point = (min + max) * 0.5f } } });
                    if (overlap.x <= 0 || overlap.y <= 0) continue;
                    // Out along the shorter way; the velocity into that surface stops.
                    var push = overlap.x < overlap.y ? new Vector2(a.center.x < b.center.x ? -overlap.x : overlap.x, 0) : new Vector2(0, a.center.y < b.center.y ? -overlap.y : overlap.y);
                    transform.position += (Vector3)push;
                    if (velocity.x * push.x < 0) velocity.x = 0;
                    if (velocity.y * push.y < 0) velocity.y = 0;
                }
            }
            List<GameObject> ended = touching.Where(o => !contacts.Any(c => c.gameObject == o)).ToList();
            List<Collision2D> begun = contacts.Where(c => !touching.Contains(c.gameObject)).ToList();
            touching = contacts.Select(c => c.gameObject).ToList();
            foreach (MonoBehaviour m in gameObject.GetComponents<MonoBehaviour>())
            {
                // An exit here carries only the other object and no collider, while Unity also
                // fills in the collider.
                ended.ForEach(o => Engine.Send(m, "OnCollisionExit2D", new Collision2D { gameObject = o }));
                begun.ForEach(c => Engine.Send(m, "OnCollisionEnter2D", c));
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public virtual Bounds bounds => new Bounds(transform.position, new Vector3(0, 0));
    }

    /// <summary>
    /// Its box scales only by its own localScale and ignores rotation, while Unity's also follows
    /// the parents' scale and the rotation.
    /// </summary>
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
