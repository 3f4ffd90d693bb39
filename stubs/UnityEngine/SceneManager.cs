// Stand-in for UnityEngine.SceneManagement: scenes are builders registered by the host; not Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal string sceneName; internal int index;
        public string name => sceneName;
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> builders = new List<(string, Action)>();
        internal static Scene active;
        static (string name, AsyncOperation op)? pending;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void RegisterBuilder(string sceneName, Action build)
        {
            int i = builders.FindIndex(b => b.name == sceneName);
            if (i >= 0) builders[i] = (sceneName, build); else builders.Add((sceneName, build));
        }

        public static Scene GetActiveScene() => active;

        static string NameOf(int index)
        {
            if (index < 0 || index >= builders.Count) throw new ArgumentException("Scene with build index " + index + " is not registered with the engine stand-in");
            return builders[index].name;
        }
        static AsyncOperation Queue(string name)
        {
            // An unknown scene throws here, where Unity logs an error and loads nothing.
            if (!builders.Exists(b => b.name == name)) throw new ArgumentException("Scene '" + name + "' has no builder registered with the engine stand-in (SceneManager.RegisterBuilder)");
            var op = new AsyncOperation();
            pending = (name, op);
            return op;
        }
        public static void LoadScene(string sceneName) => Queue(sceneName);
        /// <summary>
        /// Build indices here are the order in which builders were first registered, not Unity's
        /// build settings.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Queue(NameOf(sceneBuildIndex));
        public static AsyncOperation LoadSceneAsync(string sceneName) => Queue(sceneName);

        internal static void ResetState() { pending = null; active = default; sceneLoaded = null; }

        internal static void ProcessPending()
        {
            if (pending == null) return;
            var (name, op) = pending.Value;
            if (!op.allowSceneActivation) { op.progress = 0.9f; return; }
            pending = null;
            foreach (var root in Engine.Roots().ToArray()) if (!root.kept) Engine.DestroyNow(root);
            int index = builders.FindIndex(b => b.name == name);
            active = new Scene { sceneName = name, index = index };
            Engine.Defer(builders[index].build);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
            op.Complete();
        }
    }
}
