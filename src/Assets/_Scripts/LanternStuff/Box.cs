/*
 * Pushable box whose physics follows the lantern colour: dynamic in movableIn colours, static and
 * stopped otherwise, with its collider off in colliderDisabledIn colours. A fireball hit puts it
 * back where it started.
 */
using System.Linq;
using UnityEngine;

public class Box : RealmActor, IHittable
{
    public LanternColors[] movableIn;
    public LanternColors[] colliderDisabledIn;

    private Vector3 position;

    private void Awake()
    {
        // This Awake hides RealmActor's, so the base call is what registers the box with the
        // lantern.
        base.Awake();
        position = transform.position;
    }

    public override void Act(LanternColors color)
    {
        var movable = movableIn.Contains(color);
        GetComponent<Rigidbody2D>().bodyType =
            movable ? RigidbodyType2D.Dynamic : RigidbodyType2D.Static;
        if (!movable)
        {
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
        var colliderDisabled = colliderDisabledIn.Contains(color);
        GetComponent<Collider2D>().enabled = !colliderDisabled;
    }

    void ResetPosition()
    {
        transform.position = position;
    }

    public void GetHit()
    {
        this.ResetPosition();
    }
}
