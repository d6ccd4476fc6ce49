// Stand-in for the Unity engine: the frame loop, coroutines and the 2D physics step. Frame and
// Reset are HOST members, for the program that drives the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static int frame;

        /// <summary>HOST: runs one frame of dt seconds.</summary>
        public static void Frame(float dt)
        {
            frame++;
            Time.now += dt;
            Time.deltaTime = dt;
            for (int i = 0; i < toStart.Count; i++)
            {
                MonoBehaviour behaviour = toStart[i];
                if (behaviour.destroyed) toStart.RemoveAt(i--);
                else if (Live(behaviour))
                {
                    toStart.RemoveAt(i--);
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            // FixedUpdate runs exactly once per frame here, with that frame's dt, and the physics
            // step follows it; Unity instead runs FixedUpdate and physics on a fixed timestep,
            // zero or more times per frame.
            SendAll("FixedUpdate");
            PhysicsStep(dt);
            SendAll("Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy) coroutines.Remove(coroutine);
                else if (frame >= coroutine.wakeFrame && Time.now >= coroutine.wakeTime) Resume(coroutine);
            }
            // Only destroyed GameObjects are carried out. A component passed to Object.Destroy is
            // dropped from the list and stays, whereas Unity removes it.
            foreach (GameObject gameObject in toDestroy.OfType<GameObject>().ToArray()) DestroyNow(gameObject);
            toDestroy.Clear();
            SceneManager.CarryOutLoad();
            Input.EndFrame();
        }

        /// <summary>HOST: clears the whole world (time, objects, scene, input) for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in objects) MarkDestroyed(gameObject);
            objects.Clear();
            behaviours.Clear();
            toStart.Clear();
            toDestroy.Clear();
            coroutines.Clear();
            touching.Clear();
            frame = 0;
            Time.now = 0;
            Time.deltaTime = 0;
            Input.Clear();
            SceneManager.Reset();
            Application.quitRequested = false;
        }

        internal static IEnumerable<T> Components<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>());

        static bool Live(MonoBehaviour behaviour) => !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        internal static void Added(Component component)
        {
            // As Unity's serializer does, null UnityEvent fields get a new event.
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (typeof(UnityEventBase).IsAssignableFrom(field.FieldType) && field.GetValue(component) == null)
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
            if (component is MonoBehaviour behaviour)
            {
                behaviours.Add(behaviour);
                toStart.Add(behaviour);
                if (component.gameObject.activeInHierarchy) Awake(behaviour);
            }
        }

        static void Awake(MonoBehaviour behaviour)
        {
            behaviour.awoken = true;
            behaviour.Send("Awake");
        }

        internal static void Awaken(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
                if (!behaviour.awoken) Awake(behaviour);
            foreach (Transform child in gameObject.transform.children.ToArray())
                if (child.gameObject.activeSelf) Awaken(child.gameObject);
        }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
                if (behaviour.started && Live(behaviour)) behaviour.Send(message);
        }

        static void SendTo(GameObject gameObject, string message, Collider2D other)
        {
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
                if (Live(behaviour)) behaviour.Send(message, other);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Resume(coroutine);
            return coroutine;
        }

        /// <summary>Runs to the next yield: null waits a frame, WaitForSeconds until Time.time has moved on.</summary>
        static void Resume(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.wakeFrame = frame + 1;
            coroutine.wakeTime = coroutine.routine.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0;
        }

        internal static void DestroyNow(GameObject gameObject)
        {
            if (gameObject.destroyed) return;
            foreach (Transform child in gameObject.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
                if (Live(behaviour)) behaviour.Send("OnDestroy");
            MarkDestroyed(gameObject);
            objects.Remove(gameObject);
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = gameObject.transform.destroyed = true;
            foreach (Component component in gameObject.components) component.destroyed = true;
        }

        internal static IEnumerable<Collider2D> Colliders() => Components<Collider2D>().Where(c => c.enabled);

        static void PhysicsStep(float dt)
        {
            foreach (Rigidbody2D body in Components<Rigidbody2D>().ToArray())
            {
                body.velocity.y += -9.81f * body.gravityScale * dt;
                Transform transform = body.transform;
                transform.position += new Vector3(body.velocity.x, body.velocity.y, 0) * dt;
                Collider2D own = body.GetComponent<Collider2D>();
                // A body is resolved only when it falls onto a solid collider, and no collision
                // messages are sent; Unity's physics resolves contact in every direction and sends
                // OnCollisionEnter2D and the other collision messages.
                if (body.velocity.y >= 0 || own == null) continue;
                // A body moving down onto a solid collider comes to rest on top of it.
                Collider2D solid = Colliders().FirstOrDefault(c => c.gameObject != body.gameObject && !c.isTrigger && c.bounds.Intersects(own.bounds));
                if (solid == null) continue;
                transform.position = new Vector3(transform.position.x, solid.bounds.max.y + own.bounds.extents.y, transform.position.z);
                body.velocity.y = 0;
            }

            Collider2D[] colliders = Colliders().ToArray();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    bool hasBody = a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null;
                    if ((a.isTrigger || b.isTrigger) && hasBody && a.bounds.Intersects(b.bounds)) now.Add((a, b));
                }
            foreach (var pair in now) Contact(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var pair in touching) if (!now.Contains(pair)) Contact(pair, "OnTriggerExit2D");
            touching = now;
        }

        static void Contact((Collider2D a, Collider2D b) pair, string message)
        {
            if (pair.a) SendTo(pair.a.gameObject, message, pair.b);
            if (pair.b) SendTo(pair.b.gameObject, message, pair.a);
        }
    }

    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
    }
}
