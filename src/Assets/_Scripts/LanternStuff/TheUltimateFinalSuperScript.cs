/*
 * Final scene sequence. On any trigger entry it hides itself, switches the lantern to Wine and
 * opens the first dialogue. StartTheUltimateFinalCutScene runs this object's Helper and opens the
 * second dialogue three seconds later, and LoadCredits fades to the "Outro" scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public sealed class TheUltimateFinalSuperScript : MonoBehaviour
{
    [FormerlySerializedAs("dialogue")]
    public Dialogue dialogueBeforeDrink;
    public Dialogue dialogueAfterDrink;

    void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("Dialogue enter!");
        // Disabling the collider keeps the sequence from starting again; no tag is checked.
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<SpriteRenderer>().enabled = false;
        
        Lantern.Instance.EnableColor("Wine");
        var dm = GameObject.FindGameObjectWithTag("Dialogue").GetComponent<DialogueManager>();
        dm.EnterDialogue(dialogueBeforeDrink);
    }

    public void StartTheUltimateFinalCutScene()
    {
        Debug.Log("Final");
        GetComponent<Helper>().Trigger();
        StartCoroutine(Drink());
    }
    
    private IEnumerator Drink()
    {
        yield return new WaitForSeconds(3f);
        var dm = GameObject.FindGameObjectWithTag("Dialogue").GetComponent<DialogueManager>();
        dm.EnterDialogue(dialogueAfterDrink);
    }

    public void LoadCredits()
    {
        GetComponent<Helper>().FadeToLevel("Outro");
    }
}
