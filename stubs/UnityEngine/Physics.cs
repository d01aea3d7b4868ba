// A stand-in for the Unity engine: 2D physics, every collider a circle around its object.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Collider2D : Behaviour
{
    public bool isTrigger;
    public float radius;
}

public class CircleCollider2D : Collider2D
{
}

public class PolygonCollider2D : Collider2D
{
}

public class Rigidbody2D : Component
{
    public float gravityScale = 1f;
    public float drag;
    Vector3 velocity, force;

    public void AddForce(Vector2 push) => force = force + push;

    internal void Move(float dt)
    {
        velocity = (velocity + (force + new Vector3(0f, -9.81f * gravityScale, 0f)) * dt) * (1f / (1f + drag * dt));
        force = new Vector3();
        Vector3 from = transform.position;
        transform.position = from + velocity * dt;
        // A move into a solid collider is undone.
        List<Collider2D> solids = Physics2D.Colliders().Where(c => !c.isTrigger).ToList();
        // Unity's solver pushes bodies apart and lets them slide; here a blocked move is dropped
        // entirely and the body stops.
        if (solids.Any(own => own.gameObject == gameObject && solids.Any(c => c.gameObject != gameObject && Physics2D.Overlap(own, c))))
        {
            transform.position = from;
            velocity = new Vector3();
        }
    }
}

public static class Physics2D
{
    internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

    internal static List<Collider2D> Colliders() => Engine.Live<Collider2D>().Where(c => c.enabled).ToList();

    internal static bool Overlap(Collider2D a, Collider2D b)
    {
        Vector3 apart = a.transform.position - b.transform.position;
        return apart.x * apart.x + apart.y * apart.y < (a.radius + b.radius) * (a.radius + b.radius);
    }

    internal static void Step(float dt)
    {
        Engine.Live<Rigidbody2D>().ToList().ForEach(body => body.Move(dt));
        List<Collider2D> colliders = Colliders();
        HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < colliders.Count; i++)
        {
            // Unity reports trigger contacts only when one of the pair has a Rigidbody2D; here any
            // overlapping pair that includes a trigger is reported.
            foreach (Collider2D b in colliders.Skip(i + 1).Where(b => b.gameObject != colliders[i].gameObject && (b.isTrigger || colliders[i].isTrigger) && Overlap(colliders[i], b)))
            {
                now.Add((colliders[i], b));
            }
        }
        // The callbacks create and destroy objects, so they run over copies.
        foreach ((Collider2D a, Collider2D b) in now.ToList())
        {
            Tell(a, b, touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
        }
        foreach ((Collider2D a, Collider2D b) in touching.Except(now).ToList())
        {
            Tell(a, b, "OnTriggerExit2D");
        }
        touching = now;
    }

    static void Tell(Collider2D a, Collider2D b, string message)
    {
        a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Engine.Send(m, message, b));
        b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Engine.Send(m, message, a));
    }
}
