// A plain stand-in for the Unity engine's physics: bodies that move by their velocity, axis-aligned
// box colliders, the 2D raycast and 3D contacts, as far as src/ uses them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one, offset;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1, drag;
        internal Vector2 force;
        /// <summary>
        /// No ForceMode2D is taken here, and the force always acts over the next step, as with
        /// Unity's default Force mode.
        /// </summary>
        public void AddForce(Vector2 force) => this.force += force;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        // The nearest enabled collider that the ray meets.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The point is right, but distance counts lengths of direction as given: with
            // direction (2, 0) and a box face 4 units away, distance is 2, where Unity reports 4.
            var hit = new RaycastHit2D();
            foreach (var c in Host.Live<BoxCollider2D>())
            {
                // Boxes here ignore the transform's rotation and scale; Unity's box colliders turn
                // and scale with it.
                Vector2 center = (Vector2)c.transform.position + c.offset;
                float near = 0, far = float.MaxValue;
                for (int i = 0; i < 2; i++)
                {
                    float lo = center[i] - c.size[i] / 2 - origin[i], hi = lo + c.size[i];
                    if (Mathf.Abs(direction[i]) < 1e-6f)
                    {
                        if (lo > 0 || hi < 0)
                            near = float.MaxValue;
                        continue;
                    }
                    near = Mathf.Max(near, Mathf.Min(lo / direction[i], hi / direction[i]));
                    far = Mathf.Min(far, Mathf.Max(lo / direction[i], hi / direction[i]));
                }
                if (near <= far && (hit.collider == null || near < hit.distance))
                    hit = new RaycastHit2D { collider = c, distance = near, point = origin + direction * near };
            }
            return hit;
        }

        internal static void Step(float dt)
        {
            foreach (var b in Host.Live<Rigidbody2D>())
            {
                b.velocity = (b.velocity + (gravity + b.force / b.mass) * dt) / (1 + b.drag * dt);
                b.force = Vector2.zero;
                b.transform.position += (Vector3)(b.velocity * dt);
            }
        }
    }

    /// <summary>
    /// The members are ordered so that Force and Acceleration come first, which AddForce relies on;
    /// in Unity Acceleration is 5, Impulse 1 and VelocityChange 2, so int casts do not match.
    /// </summary>
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one, center;
        internal Vector3 Min => transform.position + center - size / 2;
        internal Vector3 Max => transform.position + center + size / 2;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;
        internal Vector3 force, change;

        // Applied at the next step: a force or acceleration over its time, an impulse or velocity
        // change at once.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force || mode == ForceMode.Impulse)
                force /= mass;
            if (mode <= ForceMode.Acceleration)
                this.force += force;
            else
                change += force;
        }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        // Each body moves one axis at a time and is pushed back out of the boxes it enters on that
        // axis, passing its velocity there to a body it hits or stopping against a static box.
        internal static void Step(float dt)
        {
            var now = new HashSet<(Collider, Collider)>();
            var boxes = Host.Live<BoxCollider>();
            foreach (var b in Host.Live<Rigidbody>())
            {
                Vector3 v = b.velocity + b.force * dt + b.change + (b.useGravity ? gravity * dt : Vector3.zero);
                b.force = b.change = Vector3.zero;
                var own = b.GetComponent<BoxCollider>();
                for (int a = 0; a < 3; a++)
                {
                    Vector3 p = b.transform.position;
                    p[a] += v[a] * dt;
                    b.transform.position = p;
                    if (own == null || !own.enabled || v[a] == 0)
                        continue;
                    foreach (var o in boxes)
                    {
                        if (o == own || !Overlap(own, o))
                            continue;
                        p = b.transform.position;
                        p[a] += v[a] > 0 ? o.Min[a] - own.Max[a] : o.Max[a] - own.Min[a];
                        b.transform.position = p;
                        var other = o.GetComponent<Rigidbody>();
                        if (other != null)
                        {
                            Vector3 ov = other.velocity;
                            ov[a] = v[a] * b.mass / other.mass;
                            other.velocity = ov;
                        }
                        v[a] = 0;
                        if (!now.Contains((o, own)))
                            now.Add((own, o));
                    }
                }
                b.velocity = v;
            }
            // Only OnCollisionEnter is sent; Unity also sends OnCollisionStay while a contact
            // lasts and OnCollisionExit when it ends.
            foreach (var (x, y) in now)
                if (!contacts.Contains((x, y)) && !contacts.Contains((y, x)))
                {
                    Host.SendAll(x.gameObject, "OnCollisionEnter", new Collision { collider = y });
                    Host.SendAll(y.gameObject, "OnCollisionEnter", new Collision { collider = x });
                }
            contacts = now;
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            for (int i = 0; i < 3; i++)
                if (Mathf.Min(a.Max[i], b.Max[i]) - Mathf.Max(a.Min[i], b.Min[i]) <= 1e-4f)
                    return false;
            return true;
        }
    }
}
