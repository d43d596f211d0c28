// Stand-in for UnityEngine's Rigidbody and Rigidbody2D: a body moves its transform by its velocity on each fixed
// step (the engine's FixedUpdate message); no gravity, no collisions.
namespace UnityEngine
{
    public sealed class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        void FixedUpdate() => transform.position += velocity * Time.fixedDeltaTime;
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        void FixedUpdate() => transform.position += (Vector3)(velocity * Time.fixedDeltaTime);
    }
}
