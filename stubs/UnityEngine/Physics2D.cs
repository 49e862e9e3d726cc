/*
 * Stand-in for the game engine's 2D physics (UnityEngine), axis-aligned boxes only. Each fixed
 * step a body's velocity moves it, with gravity times gravityScale unless it is kinematic, and a
 * dynamic body stops on a solid collider below or above it. OnTriggerEnter2D and OnTriggerExit2D
 * go to both objects when an enabled trigger starts or stops overlapping another collider and one
 * of the two has a body. Queries test colliders on the layers of a mask.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool isKinematic;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds
        {
            get
            {
                // The box ignores the transform's rotation. In Unity a BoxCollider2D turns with
                // its object.
                Vector3 p = transform.position, s = transform.lossyScale;
                return new Bounds(new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, 0),
                    new Vector3(System.Math.Abs(size.x * s.x), System.Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> Colliders() =>
            EngineHost.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled);

        static IEnumerable<Collider2D> Colliders(int layerMask) => Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0);

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Colliders(layerMask).Where(c =>
            {
                Bounds b = c.bounds;
                var nearest = new Vector2(Mathf.Clamp(point.x, b.min.x, b.max.x), Mathf.Clamp(point.y, b.min.y, b.max.y));
                return (nearest - point).sqrMagnitude <= radius * radius;
            }).ToArray();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            direction = direction / direction.magnitude;
            foreach (var c in Colliders(layerMask))
            {
                Bounds b = c.bounds;
                float near = 0, far = distance;
                if (Slab(origin.x, direction.x, b.min.x, b.max.x, ref near, ref far) && Slab(origin.y, direction.y, b.min.y, b.max.y, ref near, ref far)
                    && (hit.collider == null || near < hit.distance))
                    hit = new RaycastHit2D { collider = c, distance = near };
            }
            return hit;
        }

        static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (direction == 0) return origin >= min && origin <= max;
            float a = (min - origin) / direction, b = (max - origin) / direction;
            near = Mathf.Max(near, Mathf.Min(a, b));
            far = Mathf.Min(far, Mathf.Max(a, b));
            return near <= far;
        }

        static bool Overlap(Bounds a, Bounds b) => a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y;

        internal static void Simulate(float dt)
        {
            var solids = Colliders().Where(c => !c.isTrigger).ToArray();
            foreach (var body in EngineHost.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToArray())
            {
                var own = solids.Where(c => c.gameObject == body.gameObject).ToArray();
                var before = own.Select(c => c.bounds).ToArray();
                // Only the y part of Physics2D.gravity is applied. Unity applies the whole gravity
                // vector.
                if (!body.isKinematic) body.velocity.y += gravity.y * body.gravityScale * dt;
                body.transform.position += (Vector3)(body.velocity * dt);
                if (body.isKinematic) continue;
                for (int i = 0; i < own.Length; i++)
                    foreach (var other in solids.Where(c => c.gameObject != body.gameObject))
                    {
                        Bounds b = own[i].bounds, o = other.bounds;
                        if (!Overlap(b, o)) continue;
                        // Only landing on something and hitting a ceiling are resolved. Sideways
                        // overlaps are left in place, and no OnCollisionEnter2D, Stay or Exit is
                        // sent, unlike Unity.
                        if (body.velocity.y <= 0 && before[i].min.y >= o.max.y - 0.05f)
                            body.transform.position += new Vector3(0, o.max.y - b.min.y);
                        else if (body.velocity.y >= 0 && before[i].max.y <= o.min.y + 0.05f)
                            body.transform.position += new Vector3(0, o.min.y - b.max.y);
                        else continue;
                        body.velocity.y = 0;
                    }
            }
            UpdateTriggers();
        }

        static bool Touching(Collider2D a, Collider2D b) =>
            a.enabled && b.enabled && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy
            && (a.isTrigger || b.isTrigger) && Overlap(a.bounds, b.bounds);

        /// <summary>
        /// Only enter and exit are sent. Unity also sends OnTriggerStay2D on every physics step
        /// while a pair keeps overlapping.
        /// </summary>
        static void UpdateTriggers()
        {
            var all = Colliders().ToArray();
            var now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                    if (all[i].gameObject != all[j].gameObject && Touching(all[i], all[j])
                        && (all[i].GetComponentInParent<Rigidbody2D>() != null || all[j].GetComponentInParent<Rigidbody2D>() != null))
                        now.Add((all[i], all[j]));
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToArray())
            {
                touching.Remove(pair);
                Tell(pair, "OnTriggerExit2D");
            }
            foreach (var pair in now.Where(p => !touching.Contains(p)))
                if (Touching(pair.Item1, pair.Item2))
                {
                    touching.Add(pair);
                    Tell(pair, "OnTriggerEnter2D");
                }
        }

        static void Tell((Collider2D a, Collider2D b) pair, string message)
        {
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                if (self.gameObject.activeInHierarchy)
                    foreach (var m in self.gameObject.components.OfType<MonoBehaviour>().ToArray()) EngineHost.Invoke(m, message, other);
        }

        internal static void Forget() => touching.Clear();
    }
}
