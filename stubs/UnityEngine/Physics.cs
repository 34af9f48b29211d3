// Stand-in for the Unity engine's 2D physics (UnityEngine): bodies move by their velocity, slowed
// by drag, each fixed step; circle colliders that start or stop overlapping send trigger messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        private Vector2? _target;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void MovePosition(Vector2 position) => _target = position;

        internal void Step(float deltaTime)
        {
            position = (_target ?? position) + velocity * deltaTime;
            _target = null;
            velocity *= 1 / (1 + deltaTime * drag);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public static class Physics2D
    {
        internal static HashSet<(CircleCollider2D, CircleCollider2D)> contacts = new();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Colliders().Where(c => Vector2.Distance(point, c.transform.position) <= radius + c.radius).ToArray();

        internal static void Step()
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>()) body.Step(Time.fixedDeltaTime);
            var colliders = Colliders().OrderBy(c => c.GetInstanceID()).ToArray();
            var now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (var i = 0; i < colliders.Length; i++)
            for (var j = i + 1; j < colliders.Length; j++)
                if (Vector2.Distance(colliders[i].transform.position, colliders[j].transform.position) <= colliders[i].radius + colliders[j].radius)
                    now.Add((colliders[i], colliders[j]));
            foreach (var (a, b) in now.Except(contacts)) Tell(a, b, "OnTriggerEnter2D");
            foreach (var (a, b) in contacts.Except(now)) Tell(a, b, "OnTriggerExit2D");
            contacts = now;
        }

        private static CircleCollider2D[] Colliders() => Object.FindObjectsOfType<CircleCollider2D>().Where(c => c.enabled).ToArray();

        private static void Tell(Collider2D a, Collider2D b, string message)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                if (self.gameObject.activeInHierarchy)
                    foreach (var component in self.gameObject.components.ToArray()) Engine.Send(component, message, other);
        }
    }
}
