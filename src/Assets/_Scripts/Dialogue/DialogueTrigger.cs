/*
 * When a Player-tagged collider enters, starts its dialogue through the manager tagged "Dialogue",
 * then disables its own BoxCollider2D so it fires once.
 */
using UnityEngine;

public class DialogueTrigger : MonoBehaviour
{
    public Dialogue dialogue;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("Player"))
            return;
        Debug.Log("Dialogue enter!");
        StartDialog();
        GetComponent<BoxCollider2D>().enabled = false;
    }

    public void StartDialog()
    {
        var dm = GameObject.FindGameObjectWithTag("Dialogue").GetComponent<DialogueManager>();
        dm.EnterDialogue(dialogue);
    }
}
