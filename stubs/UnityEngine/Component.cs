// Stand-in for Unity's UnityEngine (not the real engine): Component, Behaviour, MonoBehaviour, coroutines and Invoke.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started, enabledCalled;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public bool CompareTag(string tag) => go.CompareTag(tag);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
        public void SendMessageUpwards(string methodName) => go.SendMessageUpwards(methodName);
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        /// <summary>Setting it runs OnEnable/OnDisable when the object is active.</summary>
        public bool enabled
        {
            get => enabledField;
            set { if (enabledField != value) { enabledField = value; Engine.EnabledChanged(this); } }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public MonoBehaviour() { }
        public static void print(object message) => Debug.Log(message);
        /// <summary>Calls the method (by name, private too) after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, due = Engine.time + time });
        /// <summary>Runs at once to the first yield; then in the frame's coroutine step (null, WWW, IEnumerator, Coroutine).</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal object wait;
        internal int stepFrame;
        internal bool done;
    }
}
