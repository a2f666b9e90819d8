/*
 * Spawns a fireball on E when three things hold: a last movement direction exists, the current
 * lantern colour is in enabledIn, and no dialogue is open. The direction comes from the player's
 * current animator state. The fireball's homing target is the first Enemy-layer transform hit by a
 * fan of raycasts around that direction.
 */
using System.Linq;
using UnityEngine;

public class FireballShooter : MonoBehaviour
{
    public InputMaster inputMaster;
    public GameObject fireball;
    public LanternColors[] enabledIn;
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.E) && inputMaster.last_nonozero_direction.magnitude > 0f && 
            enabledIn.Contains(Lantern.Instance.LanternColor) && !GameObject.FindGameObjectWithTag("Dialogue").GetComponent<DialogueManager>().isInsideDialogue)

        {
            var newObject = Instantiate(fireball);
            newObject.transform.position = transform.position;
            var fireballScript = newObject.GetComponent<Fireball>();
            fireballScript.shootDirection = GetDirection();
            fireballScript.target = FindTarget(fireballScript.shootDirection);
        }
    }

    private Vector3 GetDirection()
    {
        // Checks state names on layer 0; if none match, it falls back to the last input direction,
        // which may be diagonal.
        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("right_still") || 
            GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("right"))
        {
            return Vector3.right;
        }
        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("left_still") || 
            GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("left"))
        {
            return Vector3.left;
        }
        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("up_still") || 
            GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("up"))
        {
            return Vector3.up;
        }
        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("down_still") || 
            GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("down"))
        {
            return Vector3.down;
        }
        return inputMaster.last_nonozero_direction;    
    } 

    private Transform FindTarget(Vector2 direction)
    {
        // Casts six 5-unit rays at -45, -30, -15, 0, 15 and 30 degrees; the first hit wins, and
        // null leaves the fireball flying straight.
        for (var a = -45; a < 45; a += 15)
        {
            var hit = Physics2D.Raycast(transform.position, Vector2Extension.Rotate(direction,a), 5, LayerMask.GetMask("Enemy"));
            if (hit.collider != null)
            {
                return hit.collider.transform;
            }
        }
        return null;
    }
}

public static class Vector2Extension
{
    public static Vector2 Rotate(this Vector2 v, float degrees) {
        // Rotates counterclockwise about the z axis; for example, (1,0) rotated by 90 gives (0,1).
        return Quaternion.Euler(0, 0, degrees) * v;
    }
}
