// Stand-in for Unity's UnityEngine (not the real engine): Object with Unity's null rules, Instantiate, Destroy, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Gives objects Unity's null rules: a missing or destroyed object equals null and converts to
    /// false. Instantiate clones the source hierarchy and records each original-to-clone pair in a
    /// reference map. It then copies fields so that references into the tree point at the clones,
    /// and wakes the clone only after copying.
    /// </summary>
    public class Object
    {
        internal string objName = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && (object)c.go != null ? c.go.objName : objName; }
            set { if (this is Component c && (object)c.go != null) c.go.objName = value; else objName = value; }
        }

        internal static bool Alive(Object o) => (object)o != null && !o.destroyed;
        public static implicit operator bool(Object exists) => Alive(exists);
        public static bool operator ==(Object x, Object y)
        {
            bool ax = Alive(x), ay = Alive(y);
            return ax && ay ? ReferenceEquals(x, y) : ax == ay;
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => Alive(this) ? name + " (" + GetType().FullName + ")" : "null";

        /// <summary>Takes effect at the end of the frame (OnDestroy then).</summary>
        public static void Destroy(Object obj) { if (Alive(obj)) Engine.pendingDestroy.Add(obj); }
        /// <summary>
        /// Unity warns and does nothing when the target is not on a root object, while here the
        /// root of the target's hierarchy is marked instead.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            if ((object)go != null) go.transform.Root().go.dontDestroy = true;
        }

        /// <summary>First component of type T on an active object.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            if (typeof(GameObject).IsAssignableFrom(typeof(T)))
                return (T)(Object)Engine.objects.Find(g => g.activeInHierarchy);
            foreach (Component c in Engine.comps)
                if (c is T t && Alive(c) && c.go.activeInHierarchy) return t;
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject go0) return Instantiate(original, go0.transform.position, go0.transform.rotation);
            if (original is Component c0) return Instantiate(original, c0.transform.position, c0.transform.rotation);
            return Instantiate(original, Vector3.zero, Quaternion.identity);
        }

        /// <summary>Clones the hierarchy; references into it point at the clones. Awake on the clone if active.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.go;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject clone;
            Engine.cloning++;
            try
            {
                clone = CloneTree(srcGo, null, map, pairs);
                clone.name = srcGo.name + "(Clone)";
                clone.transform.localPosition = position;
                clone.transform.localRotation = rotation;
                foreach (var (src, dst) in pairs) CopyFields(src, dst, map);
            }
            finally { Engine.cloning--; }
            if (!Engine.Quiet && clone.activeInHierarchy) Engine.WakeTree(clone);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name) { tagName = src.tagName, active = src.active };
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            t.parentT = parent;
            parent?.children.Add(t);
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            foreach (Component c in src.comps.ToArray())
            {
                if (c is Transform || !Alive(c)) continue;
                Component n = go.AddComponent(c.GetType());
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform ch in st.children.ToArray())
                if (Alive(ch)) CloneTree(ch.go, t, map, pairs);
            return go;
        }

        static bool IsStub(Type t) => t.Assembly == typeof(Object).Assembly;

        // Game classes: public fields (Unity's serialization); stand-in types: every field but [NonSerialized] ones.
        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
                CopyDeclared(t, src, dst, IsStub(t), map);
            if (src is Behaviour b) ((Behaviour)dst).enabledField = b.enabledField;
        }

        static void CopyDeclared(Type t, object src, object dst, bool stub, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsDefined(typeof(NonSerializedAttribute))) continue;
                // Non-public fields of game classes are never copied here, whereas Unity also
                // copies private fields marked with SerializeField.
                if (!stub && (f.IsInitOnly || !f.IsPublic || !Serialized(f.FieldType, true))) continue;
                if (CopyValue(f.GetValue(src), stub, map, out object v)) f.SetValue(dst, v);
            }
        }

        // The field types Unity serializes: Objects, primitives, enums, strings, structs, [Serializable] classes, and arrays/List<T> of these.
        static bool Serialized(Type t, bool outer)
        {
            if (outer && t.IsArray) return t.GetArrayRank() == 1 && Serialized(t.GetElementType(), false);
            if (outer && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0], false);
            // Any struct passes here and is copied whole, while Unity serializes a custom struct
            // only when it is marked Serializable.
            return typeof(Object).IsAssignableFrom(t) || t.IsValueType || t == typeof(string)
                || t.IsClass && !t.IsArray && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool CopyValue(object v, bool stub, Dictionary<object, object> map, out object result)
        {
            result = v;
            if (v == null || v is string || v is Type || v is MemberInfo) return true;
            // The map keeps two fields that share one instance pointing at a single clone, and a
            // null field stays null. Unity's serialized copy instead gives separate copies and
            // turns a null Serializable class field into a new instance.
            if (map.TryGetValue(v, out object m)) { result = m; return true; }
            Type t = v.GetType();
            if (v is Object || t.IsValueType) return true;
            if (v is Delegate d)
            {
                if (!stub) return false;
                Delegate acc = null;
                foreach (Delegate one in d.GetInvocationList())
                    acc = Delegate.Combine(acc, one.Target != null && map.TryGetValue(one.Target, out object nt) ? Delegate.CreateDelegate(one.GetType(), nt, one.Method) : one);
                result = acc;
                return true;
            }
            if (v is Array a)
            {
                if (a.Rank != 1) { return stub; }
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) if (CopyValue(a.GetValue(i), stub, map, out object e)) na.SetValue(e, i);
                result = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object e in (IList)v) nl.Add(CopyValue(e, stub, map, out object ne) ? ne : null);
                result = nl;
                return true;
            }
            if (stub && v is IDictionary dict)
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                map[v] = nd;
                foreach (DictionaryEntry e in dict) nd[e.Key] = CopyValue(e.Value, stub, map, out object ne) ? ne : null;
                result = nd;
                return true;
            }
            if (IsStub(t) || !stub && Serialized(t, false))
            {
                result = CloneData(v, stub, map);
                return true;
            }
            return stub;
        }

        // A memberwise copy of a plain (serializable or stand-in) class, its fields copied by the same rules.
        static object CloneData(object v, bool stub, Dictionary<object, object> map)
        {
            object n = RuntimeHelpers.GetUninitializedObject(v.GetType());
            map[v] = n;
            for (Type t = v.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool s = stub || IsStub(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (CopyValue(f.GetValue(v), s, map, out object fv) || s) f.SetValue(n, fv);
                    else f.SetValue(n, f.GetValue(v));
            }
            return n;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
