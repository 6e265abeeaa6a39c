// Stand-in for Unity's UnityEngine.SceneManagement (not the real engine): scenes are build actions the host registers.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        sealed class Scene { public int index; public string[] names; public Action build; }
        static readonly List<Scene> scenes = new List<Scene>();
        static Scene current;
        internal static object pending;

        /// <summary>Stand-in only: registers a scene by build index (-1: by name only) and names.</summary>
        public static void Register(int buildIndex, Action build, params string[] names)
        {
            scenes.RemoveAll(s => buildIndex >= 0 && s.index == buildIndex);
            scenes.Add(new Scene { index = buildIndex, names = names, build = build });
        }

        /// <summary>Stand-in only: the first name of the scene last loaded (or its index).</summary>
        public static string ActiveSceneName => current == null ? "" : current.names.Length > 0 ? current.names[0] : current.index.ToString();

        /// <summary>Done at the end of the current (or next) frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void Build()
        {
            object want = pending;
            pending = null;
            Scene s = scenes.Find(x => want is int i ? x.index == i && i >= 0 : Array.IndexOf(x.names, (string)want) >= 0);
            if (s == null) { Debug.LogError("Scene '" + want + "' couldn't be loaded: not registered."); return; }
            foreach (GameObject g in Engine.objects.ToArray())
                if (Object.Alive(g) && g.transform.parent == null && !g.dontDestroy) Engine.Kill(g, true);
            current = s;
            Engine.building = true;
            try { s.build(); }
            finally { Engine.building = false; }
            foreach (GameObject g in Engine.objects.ToArray())
                if (Object.Alive(g) && g.activeInHierarchy)
                    foreach (Component c in g.comps.ToArray())
                        if (Object.Alive(c) && g.activeInHierarchy) Engine.Wake(c);
        }
    }
}
