/*
 * Reads WASD or the arrow keys on each physics step into a unit direction, drives the animator's
 * movement floats, and pushes the rigidbody by that direction times forceSizes. While a dialogue
 * is open it zeroes the animator input and velocity and skips both force and colour keys. Number
 * keys 1 to 4, on either the top row or the keypad, switch the Lantern on this same object to
 * White, Blue, Red or Green once that colour is enabled.
 */
using UnityEngine;

public class InputMaster : MonoBehaviour
{
    private static readonly int HorizontalMovement = Animator.StringToHash("horizontal_movement");
    private static readonly int VerticalMovement = Animator.StringToHash("vertical_movement");
    public Animator animator;
    public Rigidbody2D rigidbody;
    public Vector2 forceSizes;

    private Lantern lantern;
    public SpriteRenderer lamp;
    public Vector3 last_nonozero_direction;
    
    private void Awake()
    {
        lantern = GetComponent<Lantern>();
    }

    void FixedUpdate()
    {
        var vertical = 0f;
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            vertical += 1;
        }
        if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            vertical -= 1;
        }
        // Opposite keys cancel each other: W and S together give 0.
        vertical = Mathf.Clamp(vertical, -1f, 1f);

        var horizontal = 0f;
        if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
        {
            horizontal += 1;
        }
        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
        {
            horizontal -= 1;
        }
        horizontal = Mathf.Clamp(horizontal, -1f, 1f);
        
        // Normalises diagonals: W plus D gives dist √2, so each axis becomes about 0.707.
        var dist = new Vector2(vertical, horizontal).magnitude;
        if (dist > 0)
        {
            vertical /= dist;
            horizontal /= dist;
            // Updated before the dialogue check, so it keeps tracking keys during dialogue;
            // FireballShooter reads it.
            last_nonozero_direction = new Vector3(horizontal, vertical, 0);
        }

        if(GameObject.FindGameObjectWithTag("Dialogue").GetComponent<DialogueManager>().isInsideDialogue)
        {
            vertical = 0f;
            horizontal = 0f;
            rigidbody.velocity = Vector2.zero;
        }

        animator.SetFloat(HorizontalMovement, horizontal);
        animator.SetFloat(VerticalMovement, vertical);

        if(GameObject.FindGameObjectWithTag("Dialogue").GetComponent<DialogueManager>().isInsideDialogue)
        return;
        rigidbody.AddForce(new Vector2(horizontal * forceSizes.x, vertical * forceSizes.y));

        if (lantern.WhiteEnabled)
        {
            // GetKey is true on every step the key is held, so SetColor runs again each time.
            if (Input.GetKey(KeyCode.Alpha1) || Input.GetKey(KeyCode.Keypad1))
            {
                lantern.SetColor(LanternColors.White);
            }
        }
        if (lantern.BlueEnabled)
        {
            if (Input.GetKey(KeyCode.Alpha2) || Input.GetKey(KeyCode.Keypad2))
            {
                lantern.SetColor(LanternColors.Blue);
            }
        }
        if (lantern.RedEnabled)
        {
            if (Input.GetKey(KeyCode.Alpha3) || Input.GetKey(KeyCode.Keypad3))
            {
                lantern.SetColor(LanternColors.Red);
            }
        }
        if (lantern.GreenEnabled)
        {
            if (Input.GetKey(KeyCode.Alpha4) || Input.GetKey(KeyCode.Keypad4))
            {
                lantern.SetColor(LanternColors.Green);
            }
        }
    }
}
