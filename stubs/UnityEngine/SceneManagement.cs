// Stand-in for Unity's engine: scenes, built by the code that the host registers for each.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        internal Action build;
    }

    public static class SceneManager
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Scene> scenes = new List<Scene>();
        static Scene active;
        static Scene? pending;

        // Stand-in only: the host registers the scenes of the build with the code that makes their objects
        public static void AddScene(string name, int buildIndex, Action build) =>
            scenes.Add(new Scene { name = name, buildIndex = buildIndex, build = build });

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// An unregistered name still sets a default Scene as pending, whose null build throws next
        /// frame; Unity only logs an error.
        /// </summary>
        public static void LoadScene(string sceneName) => pending = scenes.Find(s => s.name == sceneName);

        public static void LoadScene(int sceneBuildIndex) => pending = scenes.Find(s => s.buildIndex == sceneBuildIndex);

        // on the next frame: every object of the active scene is destroyed, then the other scene is built
        internal static bool LoadPending()
        {
            if (pending == null) return false;
            foreach (var go in objects)
                Object.Destroy(go);
            Object.DestroyPending();
            active = pending.Value;
            pending = null;
            active.build();
            return true;
        }
    }
}
