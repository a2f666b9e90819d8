// A stand-in for Unity's 2D physics, not Unity: bodies moved by their forces and velocity, box colliders whose overlaps send
// the trigger and collision messages, and rays. No physics engine: bodies don't push each other apart.
using System.Collections.Generic;
using System.Linq;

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
    public float drag;
    public RigidbodyType2D bodyType;
    internal Vector2 force;

    public void AddForce(Vector2 force)
    {
        this.force += force;
    }
}

public class Collider2D : Behaviour
{
    public bool isTrigger;
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new Vector2(1, 1);

    internal Vector2 min => (Vector2)transform.position + size * -0.5f;

    internal Vector2 max => min + size;
}

public class Collision2D
{
    public Collider2D collider;
}

public struct RaycastHit2D
{
    public Collider2D collider;
}

// A layer gets its index the first time it is named, as the project's list of layers would give it.
public static class LayerMask
{
    static readonly List<string> layers = new List<string> { "Default" };

    public static int NameToLayer(string layerName)
    {
        if (!layers.Contains(layerName))
        {
            layers.Add(layerName);
        }
        return layers.IndexOf(layerName);
    }

    public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, name) => mask | 1 << NameToLayer(name));
}

public static class Physics2D
{
    static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
    static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

    public static void IgnoreLayerCollision(int layer1, int layer2)
    {
        ignored.Add((layer1, layer2));
        ignored.Add((layer2, layer1));
    }

    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
    {
        var d = ((Vector3)direction).normalized;
        var hit = new RaycastHit2D();
        foreach (var c in Colliders().Where(c => (layerMask >> c.gameObject.layer & 1) != 0))
        {
            float near = 0, far = distance;
            if (Meets(origin.x, d.x, c.min.x, c.max.x, ref near, ref far) && Meets(origin.y, d.y, c.min.y, c.max.y, ref near, ref far))
            {
                distance = near;
                hit.collider = c;
            }
        }
        return hit;
    }

    // Narrows the part of the ray that lies between min and max on one axis.
    static bool Meets(float origin, float direction, float min, float max, ref float near, ref float far)
    {
        var t1 = (min - origin) / direction;
        var t2 = (max - origin) / direction;
        near = System.MathF.Max(near, System.MathF.Min(t1, t2));
        far = System.MathF.Min(far, System.MathF.Max(t1, t2));
        return near <= far;
    }

    static IEnumerable<BoxCollider2D> Colliders() => Engine.components.OfType<BoxCollider2D>().Where(c => c.enabled && c.gameObject.activeInHierarchy);

    // The step after FixedUpdate: bodies move, then contacts that begin or end send their messages.
    internal static void Step()
    {
        foreach (var body in Engine.components.OfType<Rigidbody2D>().Where(b => b.gameObject.activeInHierarchy))
        {
            // Kinematic bodies stay still in this stub even when they have a velocity, while Unity
            // moves them by it.
            if (body.bodyType == RigidbodyType2D.Dynamic)
            {
                // No gravity is added in this stub, while Unity pulls dynamic bodies down with a
                // gravity scale of 1 by default.
                body.velocity = (body.velocity + body.force * (Time.deltaTime / body.mass)) * (1 / (1 + body.drag * Time.deltaTime));
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            body.force = Vector2.zero;
        }
        var colliders = Colliders().ToList();
        var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        for (var i = 0; i < colliders.Count; i++)
        {
            var a = colliders[i];
            foreach (var b in colliders.Skip(i + 1))
            {
                // Any two overlapping colliders make a contact here, even when neither has a
                // Rigidbody2D, while Unity needs a body on at least one of them.
                if (!ignored.Contains((a.gameObject.layer, b.gameObject.layer)) &&
                    a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y)
                {
                    now.Add((a, b));
                }
            }
        }
        foreach (var (a, b) in now.Except(contacts))
        {
            if (a.isTrigger || b.isTrigger)
            {
                Send(a, "OnTriggerEnter2D", b);
                Send(b, "OnTriggerEnter2D", a);
            }
            else
            {
                Send(a, "OnCollisionEnter2D", new Collision2D { collider = b });
                Send(b, "OnCollisionEnter2D", new Collision2D { collider = a });
            }
        }
        // Only triggers get exit messages: this stub never sends OnCollisionExit2D, unlike Unity.
        foreach (var (a, b) in contacts.Except(now).Where(pair => pair.Item1.isTrigger || pair.Item2.isTrigger))
        {
            Send(a, "OnTriggerExit2D", b);
            Send(b, "OnTriggerExit2D", a);
        }
        contacts = now;
    }

    static void Send(Collider2D to, string message, object argument)
    {
        if (!to.gameObject.destroyed)
        {
            to.gameObject.components.ToList().ForEach(c => Engine.Send(c, message, argument));
        }
    }
}
