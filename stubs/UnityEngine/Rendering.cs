// Stand-in for the Unity engine: camera, sprites and gizmos. Nothing is drawn; sprites are blank
// placeholders with a size in world units.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float aspect = 16f / 9f;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main => Engine.Components<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        /// <summary>position.z is the distance from the camera; a perspective camera has a 60 degree field of view.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographic ? orthographicSize : position.z * (float)Math.Tan(Math.PI / 6);
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - 0.5f) * 2 * halfHeight * aspect, p.y + (position.y - 0.5f) * 2 * halfHeight, p.z + position.z);
        }
    }

    public sealed class Sprite : Object
    {
        readonly Vector3 size;

        /// <summary>HOST: a blank placeholder of that size in world units.</summary>
        public Sprite(string name, float width, float height)
        {
            this.name = name;
            size = new Vector3(width, height, 0);
        }

        public Bounds bounds => new Bounds(Vector3.zero, size);
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;

        public Bounds bounds => new Bounds(transform.position, sprite ? sprite.bounds.size : Vector3.zero);
    }

    /// <summary>Editor drawing: does nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
