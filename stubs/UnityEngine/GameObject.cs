// Stand-in for Unity's UnityEngine (not the real engine): GameObject with components, activity, tags, messages and Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Models a GameObject as a list of components plus an active flag, a tag and a parent link. An
    /// object is active in the hierarchy only if it and every ancestor are active and it is not
    /// destroyed. Component lookups skip destroyed components, and messages and Find skip inactive
    /// objects.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool active = true, dontDestroy;
        internal string tagName = "Untagged";
        Transform trans;

        public GameObject(string name)
        {
            objName = name;
            Engine.objects.Add(this);
            trans = new Transform();
            Attach(trans);
        }

        public GameObject gameObject => this;
        public Transform transform => trans;
        public string tag { get => tagName; set => tagName = value; }
        public bool CompareTag(string tag) => tagName == tag;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (trans.parentT == null || trans.parentT.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Engine.ActivityChanged(this, was);
        }

        void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            Engine.comps.Add(c);
        }

        /// <summary>Awake (and OnEnable) at once when active in hierarchy, except while a scene is being built.</summary>
        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (!Engine.Quiet && activeInHierarchy) Engine.Wake(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => comps.Find(c => type.IsInstanceOfType(c) && Alive(c));
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>()
        {
            var r = new List<T>();
            foreach (Component c in comps) if (c is T t && Alive(c)) r.Add(t);
            return r.ToArray();
        }
        public T GetComponentInChildren<T>() { T[] all = GetComponentsInChildren<T>(); return all.Length > 0 ? all[0] : default; }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var r = new List<T>();
            Collect(this, includeInactive, r);
            return r.ToArray();
        }
        static void Collect<T>(GameObject g, bool inactive, List<T> r)
        {
            if (!inactive && !g.activeInHierarchy) return;
            foreach (Component c in g.comps) if (c is T t && Alive(c)) r.Add(t);
            foreach (Transform ch in g.trans.children.ToArray()) Collect(ch.go, inactive, r);
        }

        /// <summary>Calls the method by name on every component (private too); not on an inactive object.</summary>
        public void SendMessage(string methodName) => Send(methodName, null, false);
        public void SendMessage(string methodName, object value) => Send(methodName, value, true);
        void Send(string methodName, object value, bool hasArg)
        {
            if (!activeInHierarchy) return;
            if (!Engine.SendTo(this, methodName, value, hasArg)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        /// <summary>This object and then each parent.</summary>
        public void SendMessageUpwards(string methodName) => Upwards(methodName, null, false);
        void Upwards(string methodName, object value, bool hasArg)
        {
            if (!activeInHierarchy) return;
            bool any = false;
            for (Transform t = trans; t != null; t = t.parentT) any |= Engine.SendTo(t.go, methodName, value, hasArg);
            if (!any) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>Active objects only; a name, or a path "A/B/C" (leading '/' = from a root).</summary>
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject g in Engine.objects.ToArray())
            {
                if (!g.activeInHierarchy || g.objName != parts[0] || rooted && g.trans.parentT != null) continue;
                Transform t = g.trans;
                for (int i = 1; i < parts.Length && t != null; i++)
                    t = t.children.Find(c => Alive(c) && c.go.active && c.go.objName == parts[i]);
                if (t != null) return t.go;
            }
            return null;
        }
        /// <summary>
        /// A tag that was never defined gives null here, and an empty array in
        /// FindGameObjectsWithTag, unlike Unity, which throws for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(g => g.tagName == tag && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.FindAll(g => g.tagName == tag && g.activeInHierarchy).ToArray();
    }
}
