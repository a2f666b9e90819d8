/*
 * Serializable dialogue data: each line pairs text with a speaking character, and a whole dialogue
 * carries an end callback.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public enum Characters
{
    Mage,
    ArciMage,
    Girl,
    Dragon,
    NONE,
}

[Serializable]
public struct DialogueLine
{
    [Multiline] public string text;
    public Characters character;
}

[Serializable]
public class Dialogue
{
    public DialogueLine[] texts;
    public UnityEvent endCallback;
}
