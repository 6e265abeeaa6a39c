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
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string tag) => go.CompareTag(tag);
        public Component GetComponent(System.Type type) => go.GetComponent(type);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
        public void SendMessageUpwards(string methodName) => go.SendMessageUpwards(methodName);
        public void SendMessageUpwards(string methodName, object value) => go.SendMessageUpwards(methodName, value);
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
        public bool isActiveAndEnabled => enabledField && Alive(go) && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public MonoBehaviour() { }
        public static void print(object message) => Debug.Log(message);
        /// <summary>Calls the method (by name, private too) after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, due = Engine.time + time });
        public void CancelInvoke() => Engine.invokes.RemoveAll(p => ReferenceEquals(p.owner, this));
        /// <summary>Runs at once to the first yield; then in the frame's coroutine step (null, WaitForSeconds, WWW, IEnumerator, Coroutine).</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
        public void StopAllCoroutines() => Engine.StopRoutines(this);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal object wait;
        internal double until;
        internal int stepFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
