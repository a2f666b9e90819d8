// The start: does Unity's part. It loads the Intro, then runs frames from the keys held, a line of standard input at a time.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

Scenes.Register();
var quit = false;
// Setting quit stops both loops below, so no status is printed after quit and the rest of the
// input stays unread.
Application.quitting += () =>
{
    Console.WriteLine("quit");
    quit = true;
};
Engine.Load("Intro");
string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
    var frames = 1;
    // A last word like x30 runs 30 frames with the same keys held; otherwise one frame runs. The
    // count is removed so it isn't parsed as a key.
    if (words.Count > 0 && words[^1].StartsWith('x') && int.TryParse(words[^1][1..], out var count))
    {
        frames = count;
        words.RemoveAt(words.Count - 1);
    }
    // Any other word throws from Enum.Parse. A lone x does too: its empty count fails to parse, so
    // it stays in the list as a key.
    var keys = words.Select(Enum.Parse<KeyCode>).ToArray();
    for (var i = 0; i < frames && !quit; i++)
    {
        Engine.Frame(keys);
    }
    if (!quit)
    {
        Console.WriteLine(Status());
        // Each root prints as name(x,y) when active and name:off when not.
        Console.WriteLine(string.Join(" ", Engine.roots.Select(o => o.activeSelf ? o.name + Point(o.transform.position) : o.name + ":off")));
    }
}

static string Status()
{
    var status = $"t={Number(Time.time)} scene={Engine.scene}";
    if (Lantern.Instance)
    {
        status += $" lantern={Lantern.Instance.LanternColor}";
    }
    var player = GameObject.FindWithTag("Player");
    if (player)
    {
        status += $" player={Point(player.transform.position)}";
    }
    var dialogue = GameObject.FindWithTag("Dialogue")?.GetComponent<DialogueManager>();
    if (dialogue)
    {
        var bubble = dialogue.bubble.color;
        status += dialogue.isInsideDialogue ? $" dialogue=\"{dialogue.dialogueText.text}\"" : " dialogue=-";
        status += $" bubble={Number(bubble.r)},{Number(bubble.g)},{Number(bubble.b)}";
    }
    var black = GameObject.FindWithTag("Black");
    if (black)
    {
        status += $" fade={Number(black.GetComponent<Image>().color.a)}";
    }
    return status;
}

// Prints at most two decimals with a dot in any culture, so 0.5f prints 0.5 and 3f prints 3.
static string Number(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);

static string Point(Vector3 p) => $"({Number(p.x)},{Number(p.y)})";
