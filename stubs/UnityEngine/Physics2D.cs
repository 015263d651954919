// Stand-in for the Unity engine: 2D bodies and colliders. Bodies move by their velocity each physics
// step; colliders are world boxes, and when two begin to overlap both sides hear of it. No collision
// response and no gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        internal Vector3 lastStep;

        public Vector2 velocity { get; set; }
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other) { gameObject = other; }

        public GameObject gameObject { get; }
    }

    public abstract class Collider2D : Behaviour
    {
        /// <summary>Host: a trigger gets OnTriggerEnter2D, two solid colliders OnCollisionEnter2D.</summary>
        public bool isTrigger { get; set; }

        // Half extents before the transform's scale.
        internal abstract Vector2 Extents { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);

        internal override Vector2 Extents => size * 0.5f;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override Vector2 Extents => new Vector2(radius, radius);
    }

    public class PolygonCollider2D : Collider2D
    {
        /// <summary>Host: the outline, in the object's own units.</summary>
        public Vector2[] points { get; set; } = new Vector2[0];

        internal override Vector2 Extents
        {
            get
            {
                float x = points.Length == 0 ? 0 : points.Max(p => MathF.Abs(p.x));
                float y = points.Length == 0 ? 0 : points.Max(p => MathF.Abs(p.y));
                return new Vector2(x, y);
            }
        }
    }

    internal static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step(float step)
        {
            List<GameObject> scene = Engine.SceneObjects().ToList();
            foreach (Rigidbody2D body in scene.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                body.lastStep = (Vector3)(body.velocity * step);
                body.transform.position += body.lastStep;
            }

            var colliders = new List<(Collider2D collider, Vector2 min, Vector2 max)>();
            foreach (Collider2D c in scene.SelectMany(o => o.components.OfType<Collider2D>()))
            {
                if (c.enabled) colliders.Add(Box(c));
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    // The test compares axis-aligned boxes only and ignores rotation and true
                    // shape, so a circle's corners or empty space inside a polygon's bounds count
                    // as touching in this stub, unlike Unity.
                    if (a.min.x > b.max.x || b.min.x > a.max.x || a.min.y > b.max.y || b.min.y > a.max.y) continue;
                    var pair = (a.collider, b.collider);
                    now.Add(pair);
                    if (!touching.Contains(pair)) entered.Add(pair);
                }
            }
            touching = now;

            // Messages go out for every newly overlapping pair, even when neither object has a
            // Rigidbody2D, whereas Unity sends neither trigger nor collision messages between
            // colliders when no Rigidbody2D is involved.
            foreach (var (a, b) in entered)
            {
                if (!Live(a) || !Live(b)) continue;
                bool trigger = a.isTrigger || b.isTrigger;
                Tell(a, b, trigger);
                if (Live(a) && Live(b)) Tell(b, a, trigger);
            }
        }

        static bool Live(Collider2D c) => !c.destroyed && c.enabled && c.gameObject.InScene;

        static void Tell(Collider2D self, Collider2D other, bool trigger)
        {
            foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.awoken || b.destroyed) continue;
                if (trigger) Engine.Call(b, "OnTriggerEnter2D", other);
                else Engine.Call(b, "OnCollisionEnter2D", new Collision2D(other.gameObject));
            }
        }

        // The world box, scaled by the transform, stretched back over the path its body moved this step.
        static (Collider2D, Vector2, Vector2) Box(Collider2D c)
        {
            Vector3 scale = c.transform.lossyScale;
            Vector2 half = new Vector2(c.Extents.x * MathF.Abs(scale.x), c.Extents.y * MathF.Abs(scale.y));
            if (c is CircleCollider2D)
            {
                float r = MathF.Max(half.x, half.y);
                half = new Vector2(r, r);
            }
            Vector2 centre = c.transform.position;
            Vector2 min = centre - half, max = centre + half;
            Rigidbody2D body = null;
            for (Transform t = c.transform; t != null && body == null; t = t.parent) body = t.GetComponent<Rigidbody2D>();
            if (body != null)
            {
                Vector2 back = (Vector2)body.lastStep;
                min = new Vector2(MathF.Min(min.x, min.x - back.x), MathF.Min(min.y, min.y - back.y));
                max = new Vector2(MathF.Max(max.x, max.x - back.x), MathF.Max(max.y, max.y - back.y));
            }
            return (c, min, max);
        }

        internal static void Reset() { touching.Clear(); }
    }
}
