// Stand-in for the Unity engine's built-in components and 2D physics queries: Camera,
// SpriteRenderer, Sprite, AudioClip, AudioSource, Rigidbody2D, Collider2D, CircleCollider2D,
// Physics2D. Nothing is drawn or heard; sounds are listed in AudioSource.Heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Sprite : Object { }

    public sealed class AudioClip : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1920, pixelHeight = 1080;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
        }

        /// <summary>Pixels of an orthographic camera, (0, 0) at the bottom left.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelsPerUnit = pixelHeight / (2 * orthographicSize);
            Vector3 d = position - transform.position;
            return new Vector3(pixelWidth / 2f + d.x * pixelsPerUnit, pixelHeight / 2f + d.y * pixelsPerUnit, d.z);
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Every clip played, in order; Engine.Reset empties it.</summary>
        public static readonly List<AudioClip> Heard = new List<AudioClip>();

        public AudioClip clip;

        public void Play() { Heard.Add(clip); }

        public static void PlayClipAtPoint(AudioClip oneShot, Vector3 position) { Heard.Add(oneShot); }
    }

    /// <summary>Moves its object by velocity on each fixed step; nothing pushes it.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual float extent { get { return 0; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float extent { get { return radius; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    /// <summary>Queries against the circles of active colliders, triggers included.</summary>
    public static class Physics2D
    {
        static IEnumerable<Collider2D> InMask(int layerMask)
        {
            return Engine.Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
        {
            return InMask(layerMask).Where(c => Vector2.Distance(point, c.transform.position) <= radius + c.extent).ToArray();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1)
        {
            return OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        }

        /// <summary>The nearest circle the ray meets within distance; a ray starting inside one meets it at 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            RaycastHit2D best = new RaycastHit2D { distance = float.PositiveInfinity };
            Vector2 d = direction.normalized;
            foreach (Collider2D c in InMask(layerMask))
            {
                Vector2 m = origin - (Vector2)c.transform.position;
                float along = 0, b = Vector2.Dot(m, d), inside = m.sqrMagnitude - c.extent * c.extent;
                if (inside > 0)
                {
                    float disc = b * b - inside;
                    if (d.sqrMagnitude == 0 || b > 0 || disc < 0) continue;
                    along = -b - Mathf.Sqrt(disc);
                }
                if (along <= distance && along < best.distance) best = new RaycastHit2D { collider = c, distance = along };
            }
            return best;
        }
    }
}
