// A stand-in for Unity's 2D physics, not Unity: these only compile so far.
namespace UnityEngine;

public enum RigidbodyType2D
{
    Dynamic,
    Kinematic,
    Static,
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float mass = 1;
    public RigidbodyType2D bodyType;

    public void AddForce(Vector2 force)
    {
    }
}

public class Collider2D : Behaviour
{
    public bool isTrigger;
}

public class BoxCollider2D : Collider2D
{
}

public class Collision2D
{
    public Collider2D collider;
}

public struct RaycastHit2D
{
    public Collider2D collider;
}

public static class Physics2D
{
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => default;
}

public static class LayerMask
{
    public static int GetMask(params string[] layerNames) => 0;
}
