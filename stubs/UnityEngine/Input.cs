// Stand-in for Unity's UnityEngine (not the real engine): mouse input that the host sets.
namespace UnityEngine
{
    public sealed class Input
    {
        static bool held, wasHeld, down, up;

        /// <summary>Stand-in only: the host's finger (button 0) and its screen position.</summary>
        public static void SetMouse(bool held, Vector3 screenPosition) { Input.held = held; mousePosition = screenPosition; }

        internal static void BeginFrame() { down = held && !wasHeld; up = !held && wasHeld; wasHeld = held; }

        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButton(int button) => button == 0 && held;
        /// <summary>The first frame that runs while held after not held.</summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        /// <summary>The first frame after the release.</summary>
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }
}
