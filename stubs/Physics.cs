// Stand-in for the Unity engine, which can't be had here: 2D bodies and colliders. A collider is
// its box (offset and size about the object's position); the engine's frame moves the bodies and
// reports boxes that begin to overlap.
namespace UnityEngine
{
    /// <summary>
    /// Moves its object by velocity × deltaTime each frame, with no gravity.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Component
    {
        public Vector2 offset;
        public Vector2 size;
        public bool isTrigger;

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return System.Math.Abs(a.x + offset.x - b.x - other.offset.x) < (size.x + other.size.x) / 2
                && System.Math.Abs(a.y + offset.y - b.y - other.offset.y) < (size.y + other.size.y) / 2;
        }
    }

    public class CapsuleCollider2D : Collider2D
    {
    }

    /// <summary>
    /// A contact between two colliders; the game's scripts read nothing of it.
    /// </summary>
    public class Collision2D
    {
    }
}
