// Stand-in for the Unity engine's scene manager: the build list is the host's, and a scene is
// built by the code the host registered for it.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public string path { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "", path = "", buildIndex = -1 };
        static int pending = -1;

        public static int sceneCountInBuildSettings { get { return Host.scenes.Count; } }

        public static Scene GetActiveScene() { return active; }

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Host.scenes.Count)
            {
                Debug.LogError("Cannot load scene: Invalid scene index " + sceneBuildIndex);
                return;
            }
            pending = sceneBuildIndex;
        }

        /// <summary>By scene name or by path.</summary>
        public static void LoadScene(string sceneName)
        {
            int index = SceneUtility.GetBuildIndexByScenePath(sceneName);
            if (index < 0)
            {
                index = Host.scenes.FindIndex(s => NameOf(s.Key) == sceneName);
            }
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pending = index;
        }

        internal static string NameOf(string path) { return Path.GetFileNameWithoutExtension(path); }

        /// <summary>Destroys every root not kept with DontDestroyOnLoad, builds the new scene, then wakes its objects.</summary>
        internal static void LoadPending()
        {
            if (pending < 0)
            {
                return;
            }
            int index = pending;
            pending = -1;
            foreach (GameObject root in Engine.sceneObjects.Where(go => go.transform.parent == null && !go.keptAcrossScenes).ToArray())
            {
                Engine.DestroyNow(root);
            }
            var path = Host.scenes[index].Key;
            active = new Scene { name = NameOf(path), path = path, buildIndex = index };
            var existing = new HashSet<GameObject>(Engine.sceneObjects);
            Engine.loading = true;
            try
            {
                Host.scenes[index].Value();
            }
            finally
            {
                Engine.loading = false;
            }
            foreach (GameObject go in Engine.sceneObjects.Where(go => !existing.Contains(go) && go.transform.parent == null).ToArray())
            {
                Engine.Activate(go);
            }
        }

        internal static void Reset()
        {
            active = new Scene { name = "", path = "", buildIndex = -1 };
            pending = -1;
        }
    }

    public static class SceneUtility
    {
        /// <summary>The build index of a path, with or without "Assets/" and ".unity"; -1 if absent.</summary>
        public static int GetBuildIndexByScenePath(string scenePath)
        {
            return Host.scenes.FindIndex(s => Plain(s.Key) == Plain(scenePath));
        }

        static string Plain(string path)
        {
            if (path.StartsWith("Assets/"))
            {
                path = path.Substring(7);
            }
            return path.EndsWith(".unity") ? path.Substring(0, path.Length - 6) : path;
        }
    }
}
