// Stand-in for Unity's UnityEngine (not the real engine): 2D physics types that only hold values; no simulation, contacts come from the host.
namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool simulated { get; set; } = true;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D { }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
    }

    public class Collision2D
    {
        /// <summary>Stand-in only: a contact with other at contactPoint.</summary>
        public Collision2D(Transform other, Vector2 contactPoint)
        {
            transform = other;
            contacts = new[] { new ContactPoint2D { point = contactPoint } };
        }
        public Transform transform { get; }
        public ContactPoint2D[] contacts { get; }
    }

    public class Physics2D
    {
        public static bool autoSimulation { get; set; } = true;
        /// <summary>Does nothing (no physics here).</summary>
        public static bool Simulate(float step) => true;
    }
}
