using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static void Run(int frames, params KeyCode[] keys)
    {
        for (var i = 0; i < frames; i++)
        {
            Engine.Frame(keys);
        }
    }

    static GameObject Find(string name) => Engine.roots.First(o => o.name == name);

    static DialogueManager Dialogue => Find("Dialogue").GetComponent<DialogueManager>();

    // Loads the Level and reads through its opening dialogue.
    static void Level()
    {
        Scenes.Register();
        Engine.Load("Level");
        for (var i = 0; i < 2; i++)
        {
            Run(1);
            Run(1, KeyCode.Return);
        }
        Run(1);
    }

    [Fact]
    public void TheOpeningDialogueShowsLineByLineInTheSpeakersColours()
    {
        Scenes.Register();
        Engine.Load("Level");
        Run(1);
        Assert.True(Dialogue.dialogueWindow.activeSelf);
        Assert.Equal("The realms hide in the dark. Find the lantern.", Dialogue.dialogueText.text);
        Assert.Equal(new Color(0.8235294f, 0.6627451f, 0.8392157f), Dialogue.bubble.color);
        Run(1, KeyCode.Return);
        Assert.Equal("I go east, then.", Dialogue.dialogueText.text);
        Assert.Equal(new Color(1f, 0.5647059f, 0.73333335f), Dialogue.bubble.color);
        Run(1, KeyCode.Return);
        Assert.True(Dialogue.isInsideDialogue);
        Run(1);
        Run(1, KeyCode.Return);
        Assert.False(Dialogue.isInsideDialogue);
        Assert.False(Dialogue.dialogueWindow.activeSelf);
    }

    [Fact]
    public void TheLanternSwitchesOnlyToUnlockedColoursAndTintsTheRealm()
    {
        Level();
        var lantern = Lantern.Instance;
        Run(1, KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4);
        Assert.Equal(LanternColors.None, lantern.LanternColor);
        lantern.EnableColor("Blue");
        Run(1, KeyCode.Alpha2);
        Assert.Equal(LanternColors.Blue, lantern.LanternColor);
        var blue = lantern.colors[2];
        Assert.Equal(blue.lanternColor, Find("Player").transform.GetChild(0).GetComponent<SpriteRenderer>().color);
        Assert.Equal(blue.tilemapTint, Find("Ground").GetComponent<Tilemap>().color);
        Assert.All(Find("Environment").GetComponentsInChildren<SpriteRenderer>(), sr => Assert.Equal(blue.tilemapTint, sr.color));
        Assert.Equal(blue.lanternColor, blue.button.color);
        Assert.True(blue.button.enabled);
        Assert.Equal(lantern.colors[1].tilemapTint, lantern.colors[1].button.color);
        Assert.False(lantern.colors[1].button.enabled);
        Assert.True(Find("Bridge").activeSelf && Find("BridgeLight").activeSelf && Find("Wall").activeSelf);

        lantern.EnableColor("Red");
        Run(1, KeyCode.Alpha3);
        Assert.Equal(LanternColors.Red, lantern.LanternColor);
        Assert.False(Find("Bridge").activeSelf || Find("BridgeLight").activeSelf || Find("Wall").activeSelf);

        lantern.EnableColor("Wine");
        Assert.Equal(LanternColors.Wine, lantern.LanternColor);
        Assert.Throws<ArgumentOutOfRangeException>(() => lantern.EnableColor("Purple"));
    }

    [Fact]
    public void TheDoorOpensOnlyWhileBothCountedInputsAreIn()
    {
        Level();
        var gate = Find("Gate").GetComponent<And>();
        gate.Input1(true);
        Assert.True(Find("Door").activeSelf);
        gate.Input2(true);
        Assert.False(Find("Door").activeSelf);
        gate.Input1(true);
        gate.Input1(false);
        Assert.False(Find("Door").activeSelf);
        gate.Input1(false);
        Assert.True(Find("Door").activeSelf);
    }

    [Fact]
    public void TheIntroFadesIntoTheLevelAndHelpersShowTheirObjectsLate()
    {
        Scenes.Register();
        Engine.Load("Intro");
        var black = Find("Black");
        Run(50);
        Assert.Equal("Intro", Engine.scene);
        Assert.True(black.GetComponent<Image>().color.a > 0.9f);
        Run(10);
        Assert.Equal("Level", Engine.scene);
        Assert.Same(black, Engine.roots.Single(o => o.name == "Black"));
        Run(60);
        Assert.Equal(0, black.GetComponent<Image>().color.a);

        Find("Reveal").GetComponent<Helper>().TriggerWithDelay(1);
        Run(49);
        Assert.False(Find("GreenPickup").activeSelf);
        Run(2);
        Assert.True(Find("GreenPickup").activeSelf);
    }

    [Fact]
    public void TheCutSceneEndsInTheCredits()
    {
        Level();
        var quit = false;
        Application.quitting += () => quit = true;
        Find("Dragon").GetComponent<TheUltimateFinalSuperScript>().StartTheUltimateFinalCutScene();
        Assert.True(Find("DrinkingDragon").activeSelf);
        Run(148);
        Assert.False(Dialogue.isInsideDialogue);
        Run(2);
        Assert.Equal("Ahh. The realms are yours.", Dialogue.dialogueText.text);
        Run(1, KeyCode.Return);
        Run(60);
        Assert.Equal("Outro", Engine.scene);
        Assert.True(Find("TheEnd").activeSelf);
        Assert.False(quit);
        Run(1, KeyCode.Return);
        Assert.True(quit);
    }

    [Fact]
    public void GameObjectUtilityDestroysChildrenAtOnceAndSetsTheActiveState()
    {
        var parent = new GameObject("Parent");
        for (var i = 0; i < 3; i++)
        {
            new GameObject("Child").transform.SetParent(parent.transform);
        }
        GameObjectUtility.DestroyChildrenImmediate(parent.transform);
        Assert.Equal(0, parent.transform.childCount);
        GameObjectUtility.CheapSetActive(parent, false);
        Assert.False(parent.activeSelf);
    }
}
