// Stand-in for Unity's UnityEngine (not the real engine): the frame loop, life cycle messages, Invoke, coroutines, Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Stand-in only: drives frames the way the Unity player would.</summary>
    public static class EngineLoop
    {
        public static int FrameCount { get; internal set; }
        /// <summary>Exceptions thrown by game code called from the engine (logged, then the frame goes on, as in Unity).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Input edges, Start, Update, Invokes, coroutines, Animator clips, LateUpdate, Destroys, scene load; then time moves on.</summary>
        public static void Frame()
        {
            Engine.inFrame = true;
            try { Run(); } finally { Engine.inFrame = false; }
        }

        static void Run()
        {
            Input.BeginFrame();
            foreach (Component c in Engine.comps.ToArray())
                if (!c.started && c.awoken && Engine.Runs(c)) { c.started = true; Engine.Call(c, "Start"); }
            Engine.Each("Update");
            foreach (Engine.Pending p in Engine.invokes.ToArray())
            {
                if (!Object.Alive(p.owner)) { Engine.invokes.Remove(p); continue; }
                if (p.due > Engine.time + 1e-6) continue;
                Engine.invokes.Remove(p);
                Engine.Call(p.owner, p.method);
            }
            foreach (Coroutine r in Engine.routines.ToArray()) Engine.Resume(r);
            foreach (Component c in Engine.comps.ToArray())
                if (c is Animator a && Engine.Runs(a)) a.Tick(Time.deltaTime);
            Engine.Each("LateUpdate");
            Engine.EndOfFrame();
            Engine.time += Time.deltaTime;
            FrameCount++;
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        /// <summary>OnApplicationQuit on every live component, then PlayerPrefs.Save().</summary>
        public static void Quit()
        {
            foreach (Component c in Engine.comps.ToArray()) if (Object.Alive(c)) Engine.Call(c, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>Drops every object (no callbacks), invokes, coroutines and the PlayerPrefs cache; defaults back. Registered scenes stay.</summary>
        public static void Reset()
        {
            foreach (GameObject g in Engine.objects) g.destroyed = true;
            foreach (Component c in Engine.comps) c.destroyed = true;
            Engine.objects.Clear(); Engine.comps.Clear(); Engine.pendingDestroy.Clear();
            Engine.invokes.Clear(); Engine.routines.Clear();
            SceneManager.pending = null;
            PlayerPrefs.Drop();
            Time.timeScale = 1;
            Engine.time = 0;
            Application.platform = RuntimePlatform.WindowsEditor;
            Input.SetMouse(false, Vector3.zero);
            Input.BeginFrame();
            AndroidJavaObject.CallLog.Clear();
            AndroidJavaObject.AdsLoaded = false;
            Physics2D.autoSimulation = true;
            Debug.unityLogger.logEnabled = true;
            Exceptions.Clear();
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> comps = new List<Component>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static bool building, inFrame;
        internal static int cloning;
        internal static double time;
        internal static bool Quiet => building || cloning > 0;

        internal sealed class Pending { public MonoBehaviour owner; public string method; public double due; }

        internal static bool Runs(Component c) => Object.Alive(c) && (!(c is Behaviour b) || b.enabledField) && c.go.activeInHierarchy;

        internal static void Each(string message)
        {
            foreach (Component c in comps.ToArray()) if (c.started && Runs(c)) Call(c, message);
        }

        // ---- messages by name (private too, inherited private too) ----
        static readonly Dictionary<(Type, string), (MethodInfo m, Type param)[]> cache = new Dictionary<(Type, string), (MethodInfo, Type)[]>();

        static (MethodInfo m, Type param)[] Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var found)) return found;
            var list = new List<(MethodInfo, Type)>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name == name && ps.Length <= 1 && !m.IsGenericMethodDefinition) list.Add((m, ps.Length == 1 ? ps[0].ParameterType : null));
                }
            return cache[(type, name)] = list.ToArray();
        }

        /// <summary>Calls the message if the component has it (most derived first); false if it has none.</summary>
        internal static bool Call(Component c, string name, object arg = null, bool hasArg = false)
        {
            (MethodInfo m, Type param) pick = default;
            foreach (var x in Find(c.GetType(), name))
            {
                bool fits = x.param != null && (arg == null ? Default(x.param) == null : x.param.IsInstanceOfType(arg));
                if (hasArg && fits) { pick = x; break; }
                if (pick.m == null && (x.param == null || !hasArg)) pick = x;
            }
            if (pick.m == null) return false;
            object[] args = pick.param == null ? null : new[] { hasArg ? arg : Default(pick.param) };
            try
            {
                object r = pick.m.Invoke(c, args);
                if (r is IEnumerator e && c is MonoBehaviour mb) StartRoutine(mb, e);
            }
            catch (TargetInvocationException ex) { Report(ex.InnerException, c.GetType().Name + "." + name); }
            return true;
        }

        static object Default(Type t) => t.IsValueType ? Activator.CreateInstance(t) : null;

        internal static void Report(Exception ex, string where)
        {
            EngineLoop.Exceptions.Add(ex);
            Console.Error.WriteLine("Exception in " + where + ": " + ex);
        }

        internal static bool SendTo(GameObject g, string name, object arg, bool hasArg)
        {
            bool any = false;
            foreach (Component c in g.comps.ToArray()) if (Object.Alive(c)) any |= Call(c, name, arg, hasArg);
            return any;
        }

        // ---- Awake / OnEnable / OnDisable ----
        internal static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (!c.enabledCalled && Runs(c)) { c.enabledCalled = true; Call(c, "OnEnable"); }
        }

        static void Sleep(Component c)
        {
            if (c.enabledCalled) { c.enabledCalled = false; Call(c, "OnDisable"); }
            // This runs both when the object is deactivated and when enabled is set to false, so
            // disabling a script here also ends its coroutines; Unity stops them only when the
            // GameObject is deactivated or destroyed.
            if (c is MonoBehaviour mb) StopRoutines(mb);
        }

        internal static void WakeTree(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (Component c in g.comps.ToArray()) if (Object.Alive(c) && g.activeInHierarchy) Wake(c);
            foreach (Transform ch in g.transform.children.ToArray()) WakeTree(ch.go);
        }

        static void SleepTree(GameObject g)
        {
            foreach (Component c in g.comps.ToArray()) Sleep(c);
            foreach (Transform ch in g.transform.children.ToArray()) if (ch.go.active) SleepTree(ch.go);
        }

        internal static void ActivityChanged(GameObject g, bool was)
        {
            if (Quiet || g.destroyed) return;
            bool now = g.activeInHierarchy;
            if (!was && now) WakeTree(g);
            else if (was && !now) SleepTree(g);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (Quiet || !Object.Alive(b) || !b.go.activeInHierarchy || !b.awoken) return;
            if (b.enabledField) Wake(b); else Sleep(b);
        }

        // ---- destroy ----
        internal static void Kill(Object o, bool callbacks)
        {
            if (!Object.Alive(o)) return;
            // A Transform passed in on its own is left alone with no message, where Unity logs an
            // error that a Transform component cannot be destroyed.
            if (o is GameObject g)
            {
                var all = new List<GameObject>();
                Subtree(g, all);
                if (callbacks)
                    foreach (GameObject x in all)
                        foreach (Component c in x.comps.ToArray()) Farewell(c);
                g.transform.parentT?.children.Remove(g.transform);
                foreach (GameObject x in all)
                {
                    x.destroyed = true;
                    objects.Remove(x);
                    foreach (Component c in x.comps) { c.destroyed = true; comps.Remove(c); }
                }
            }
            else if (o is Component c && !(o is Transform))
            {
                if (callbacks) Farewell(c);
                c.destroyed = true;
                c.go.comps.Remove(c);
                comps.Remove(c);
            }
            else if (!(o is Component)) o.destroyed = true;
        }

        static void Farewell(Component c)
        {
            if (c.enabledCalled) { c.enabledCalled = false; Call(c, "OnDisable"); }
            if (c.awoken) Call(c, "OnDestroy");
        }

        static void Subtree(GameObject g, List<GameObject> all)
        {
            all.Add(g);
            foreach (Transform ch in g.transform.children) Subtree(ch.go, all);
        }

        internal static void EndOfFrame()
        {
            for (int i = 0; i < pendingDestroy.Count; i++) Kill(pendingDestroy[i], true);
            pendingDestroy.Clear();
            if (SceneManager.pending != null) SceneManager.Build();
        }

        // ---- coroutines ----
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Coroutine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
            return r;
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            foreach (Coroutine r in routines) if (ReferenceEquals(r.owner, owner)) r.done = true;
            routines.RemoveAll(r => r.done);
        }

        internal static void Resume(Coroutine r)
        {
            if (r.done) return;
            if (!Object.Alive(r.owner) || !r.owner.go.activeInHierarchy) { r.done = true; routines.Remove(r); return; }
            if (r.stepFrame == EngineLoop.FrameCount) return;
            // Only an unfinished Coroutine holds a routine back: any other yielded value resumes
            // next frame, where Unity would wait out a WaitForSeconds or WaitForEndOfFrame.
            if (r.wait is Coroutine other && !other.done) return;
            Step(r);
        }

        static void Step(Coroutine r)
        {
            r.stepFrame = inFrame ? EngineLoop.FrameCount : EngineLoop.FrameCount - 1; // started between frames: resumes in the next one
            r.wait = null;
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Report(ex, r.owner.GetType().Name + " coroutine"); r.stack.Clear(); break; }
                if (!more) { r.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
                r.wait = y;
                return;
            }
            r.done = true;
            routines.Remove(r);
        }
    }

    public static class Time
    {
        const float Step = 1f / 60f;
        /// <summary>1/60 s times timeScale.</summary>
        public static float deltaTime => Step * timeScale;
        /// <summary>
        /// This is fixed at 1/60 s, where Unity measures the real length of the last frame.
        /// </summary>
        public static float unscaledDeltaTime => Step;
        public static float timeScale { get; set; } = 1;
    }
}
