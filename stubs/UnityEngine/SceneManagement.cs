// Stand-in for the Unity engine: scenes. A load is carried out at the end of the frame; the host
// builds the new scene's objects on sceneLoaded.
using System;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        /// <summary>HOST: the scene names of the build settings, in build order.</summary>
        public static string[] scenesInBuildSettings = new string[0];
        static int active = -1, pending = -1;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCountInBuildSettings => scenesInBuildSettings.Length;

        public static Scene GetActiveScene() => new Scene { buildIndex = active, name = active < 0 ? "" : scenesInBuildSettings[active] };

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex >= 0 && sceneBuildIndex < sceneCountInBuildSettings) pending = sceneBuildIndex;
            else Debug.LogError($"Scene with build index {sceneBuildIndex} is not in the build settings");
        }

        public static void LoadScene(string sceneName)
        {
            int index = Array.IndexOf(scenesInBuildSettings, sceneName);
            if (index >= 0) pending = index;
            else Debug.LogError($"Scene '{sceneName}' is not in the build settings");
        }

        internal static void CarryOutLoad()
        {
            if (pending < 0) return;
            active = pending;
            pending = -1;
            // Every object not kept by DontDestroyOnLoad goes, its children with it.
            foreach (GameObject gameObject in Engine.objects.Where(g => g.transform.parent == null && !g.kept).ToArray())
                Engine.DestroyNow(gameObject);
            Console.WriteLine($"[scene] {scenesInBuildSettings[active]} loaded");
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = pending = -1;
            sceneLoaded = null;
        }
    }
}
