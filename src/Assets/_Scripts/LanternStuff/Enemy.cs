/*
 * Enemy that pushes toward the player when within radius and stands still during dialogue. In
 * colours listed in movementDisabledIn it loses its collider and velocity. A fireball hit destroys
 * it.
 */
using System.Linq;
using UnityEngine;

public class Enemy : RealmActor, IHittable
{
    public LanternColors[] movementDisabledIn;
    public float speed = 1.0f;
    public float radius = 5.0f;

    public SpriteRenderer renderer;

    private GameObject player;
    private Rigidbody2D rigidbody;
    private Collider2D collider;

    private void Awake()
    {
        // The base call registers the enemy with the lantern, since this Awake hides RealmActor's.
        base.Awake();
        player = GameObject.FindWithTag("Player");
        rigidbody = GetComponent<Rigidbody2D>();
        collider = GetComponent<BoxCollider2D>();
    }

    public override void Act(LanternColors color)
    {
        if (movementDisabledIn.Contains(color))
        {
            collider.enabled = false;
            rigidbody.velocity = Vector2.zero;
        }
        else
        {
            collider.enabled = true;
        }
    }

    private void FixedUpdate()
    {
        // Reads the current colour on every step, as well as reacting in Act.
        if (movementDisabledIn.Contains(Lantern.Instance.LanternColor))
            return;
        if(GameObject.FindGameObjectWithTag("Dialogue").GetComponent<DialogueManager>().isInsideDialogue)
        {
            rigidbody.velocity = Vector3.zero;
            return;
        }
        var d = player.transform.position - transform.position;
        if (d.magnitude > radius)
            return;
        d = d.normalized;
        renderer.flipX = d.x < 0;
        // Force is scaled by mass, so the acceleration equals speed whatever the body's mass.
        rigidbody.AddForce(d * speed * rigidbody.mass);
    }

    public void GetHit()
    {
        Debug.Log("Ouch!");
        Destroy(this.gameObject);
    }
}
