// Stand-in for Unity's UnityEngine (not the real engine): Animator parameters plus clip events the host attaches; no state machine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        sealed class ClipEvent { public string whileBool, method; public float period, t; public object argument; }
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly List<ClipEvent> clips = new List<ClipEvent>();

        public float speed { get; set; } = 1;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetTrigger(string name) { }
        public int GetLayerIndex(string layerName) => 0;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();

        /// <summary>Stand-in only: while bool whileBool is true (null: always) the clip runs at speed and every period seconds
        /// of clip time sends method (with argument unless null) to this object.</summary>
        public void AddClipEvent(string whileBool, float period, string method, object argument)
            => clips.Add(new ClipEvent { whileBool = whileBool, period = period, method = method, argument = argument });

        internal void Tick(float dt)
        {
            foreach (ClipEvent e in clips.ToArray())
            {
                if (e.whileBool != null && !GetBool(e.whileBool)) { e.t = 0; continue; }
                e.t += dt * speed;
                while (e.period > 0 && e.t >= e.period && Runs())
                {
                    e.t -= e.period;
                    if (e.argument == null) gameObject.SendMessage(e.method); else gameObject.SendMessage(e.method, e.argument);
                }
            }
        }

        bool Runs() => Engine.Runs(this);
    }

    public struct AnimatorStateInfo
    {
        /// <summary>No state machine here: always false.</summary>
        public bool IsName(string name) => false;
    }
}
