// Stand-in for the Unity engine: input, log, application and device output. Each sound, particle
// effect, animator trigger and quit prints one line for what a player would hear or see.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum KeyCode { Space, Q, W, E, Alpha1, Alpha2, Alpha3, T, F3 }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>();

        /// <summary>HOST: the keys held in the coming frames.</summary>
        public static void SetKeys(IEnumerable<KeyCode> keys) => held = new HashSet<KeyCode>(keys);

        internal static void EndFrame() => heldBefore = new HashSet<KeyCode>(held);

        internal static void Clear() => held = heldBefore = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);

        // As in Unity's default input settings, the Jump button is the Space key.
        public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && GetKeyDown(KeyCode.Space);

        public static bool GetButton(string buttonName) => buttonName == "Jump" && held.Contains(KeyCode.Space);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>HOST: set once the game has asked to quit.</summary>
        public static bool quitRequested { get; internal set; }

        public static void Quit()
        {
            quitRequested = true;
            Console.WriteLine("[application] quit");
        }

        public static bool CanStreamedLevelBeLoaded(string levelName) => Array.IndexOf(SceneManager.scenesInBuildSettings, levelName) >= 0;
    }

    public sealed class AudioClip : Object
    {
        /// <summary>HOST: a silent placeholder clip.</summary>
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool playOnAwake = true;
        public float spatialBlend;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine($"[sound] {gameObject.name} plays {clip?.name} at volume {volume}");
        }

        public void PlayOneShot(AudioClip clip) => Console.WriteLine($"[sound] {gameObject.name} plays {clip.name} at volume {volume}");

        public void Stop()
        {
            isPlaying = false;
            Console.WriteLine($"[sound] {gameObject.name} stops");
        }
    }

    public class ParticleSystem : Component
    {
        public void Play() => Console.WriteLine($"[particles] {gameObject.name} plays");
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) => Console.WriteLine($"[animator] {gameObject.name} trigger {name}");
    }
}
