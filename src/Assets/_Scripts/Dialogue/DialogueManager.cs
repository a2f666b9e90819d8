/*
 * Shows a dialogue one line at a time in a window, tints the speech bubble by speaker, and steps
 * forward when Return is pressed. EnterDialogue resets the position and shows the first line.
 * AdvanceDialogue moves to the next line, or past the last one calls ExitDialogue, which hides the
 * window and then runs the dialogue's end callback. Other scripts read isInsideDialogue to freeze
 * movement and shooting while a dialogue is open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DialogueManager : MonoBehaviour
{
    public bool startImmediately = false;
    public bool isInsideDialogue = false;
    public Dialogue dialogue;
    public GameObject dialogueWindow;
    public Image bubble;
    public TextMeshProUGUI dialogueText;
    public int dialogueIndex;

    private void Awake()
    {
        dialogueWindow.SetActive(false);
        if (startImmediately)
        {
            EnterDialogue(dialogue);
        }
    }
    
    private void Update()
    {
        if (isInsideDialogue && Input.GetKeyDown(KeyCode.Return))
        {
            AdvanceDialogue();
        }
    }
    
    public void EnterDialogue(Dialogue dial)
    {
        isInsideDialogue = true;
        dialogue = dial;
        dialogueWindow.SetActive(true);
        // Starts at -1 so the AdvanceDialogue call below lands on index 0; an empty texts array
        // exits straight away.
        dialogueIndex = -1;
        AdvanceDialogue();
    }

    public void AdvanceDialogue()
    { 
        dialogueIndex++;
        if (dialogueIndex < dialogue.texts.Length)
        {
            dialogueText.text = dialogue.texts[dialogueIndex].text;
            bubble.color = CharacterToColor(dialogue.texts[dialogueIndex].character);
        }
        else
        {
            ExitDialogue();
        }
    }

    /// <summary>
    /// Bubble tint per speaker; NONE gives white, and a value outside the enum throws.
    /// </summary>
    private Color CharacterToColor(Characters character)
    {
        switch (character)
        {
            case Characters.Mage:
                return new Color(0.8235294f, 0.6627451f, 0.8392157f);
            case Characters.ArciMage:
                return new Color(0.7647059f, 0.3647059f, 0.42745098f);
            case Characters.Girl:
                return new Color(1f, 0.5647059f, 0.73333335f);
            case Characters.Dragon:
                return new Color(0.9607843f, 0.58431375f, 0.40392157f);
            case Characters.NONE:
                return Color.white;
            default:
                throw new ArgumentOutOfRangeException(nameof(character), character, null);
        }
    }

    public void ExitDialogue()
    {
        // The callback is taken before dialogue is cleared, and state is reset before it runs, so
        // a callback that opens another dialogue is not undone afterwards.
        var endCallback = dialogue.endCallback;
        isInsideDialogue = false;
        dialogue = null;
        dialogueWindow.SetActive(false);
        endCallback?.Invoke();
    }
}
