// Stand-in for the Unity engine: 2D colliders, bodies and layers. Engine.cs runs the physics step.
using System;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public abstract Bounds bounds { get; }

        /// <summary>Touches, resting contact included, an enabled collider on an active object of a layer in the mask.</summary>
        public bool IsTouchingLayers(int layerMask) =>
            Engine.Colliders().Any(c => c != this && (layerMask & 1 << c.gameObject.layer) != 0 && c.bounds.Intersects(bounds));
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds => new Bounds(transform.position, new Vector3(size.x, size.y, 0));
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public RigidbodyConstraints2D constraints;
    }

    public enum RigidbodyConstraints2D { FreezeRotation = 4 }

    public struct LayerMask
    {
        /// <summary>HOST names the project's user layers.</summary>
        public static readonly string[] names = new string[32];

        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);

        public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (mask, l) => mask | 1 << l);
    }
}
