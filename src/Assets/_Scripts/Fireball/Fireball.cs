/*
 * Moves a projectile along its shoot direction or homes it toward a target, and wobbles its sprite
 * sideways. On collision it spawns an explosion, calls GetHit on any IHittable it struck and
 * destroys itself.
 */
using UnityEngine;

public class Fireball : MonoBehaviour
{
    public float speed = 3;
    public Transform target;
    public Vector3 shootDirection;
    public Transform sprite;
    public float offset;
    public GameObject explosion;

    private void Awake()
    {
        offset = Random.Range(0, 1000);
    }

    // Update is called once per frame
    void Update()
    {
        var movement = Time.deltaTime * speed;

        var t = shootDirection;

        // Unity's null check also catches a destroyed target, so the fireball then flies straight
        // along shootDirection; the step is capped at the remaining distance so it cannot
        // overshoot.
        if (target != null)
        {
            t = (target.position - this.transform.position);
            var d = t.magnitude;

            if (movement > d)
                movement = d;
        }

        transform.Translate(t.normalized * movement);

        var timeFactor = offset + Time.time * 20f;

        // The wobble runs perpendicular to t and grows with t's length: a unit shoot direction
        // swings up to 0.2, while homing on a target 3 units away swings up to 0.6.
        sprite.localPosition = new Vector3(-t.y, t.x, 0) *
                               (Mathf.Sin(timeFactor) * 0.2f);

    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        var go = Instantiate(explosion);
        go.transform.position = transform.position;
        var hittable = collision.collider.GetComponent<IHittable>();
        if (hittable != null)
            hittable.GetHit();
        Destroy(this.gameObject);
    }
}
