using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static GameTests() => Scenes.Register();

    static void Run(int frames, params KeyCode[] keys)
    {
        for (var i = 0; i < frames; i++)
        {
            Engine.Frame(keys);
        }
    }

    static GameObject Find(string name) => Engine.roots.First(o => o.name == name);

    static DialogueManager Dialogue => Find("Dialogue").GetComponent<DialogueManager>();

    static Transform Player => Find("Player").transform;

    // Holds D, and Return every other frame while a dialogue is open, until the player reaches x; then lets it stop.
    static void WalkTo(float x)
    {
        for (var i = 0; i < 999 && Player.position.x < x; i++)
        {
            Run(1, Dialogue.isInsideDialogue && i % 2 == 0 ? KeyCode.Return : KeyCode.D);
        }
        Run(30);
    }

    // Loads the Level and reads through its opening dialogue.
    static void Level()
    {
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
        Engine.Load("Level");
        Run(1);
        Assert.True(Dialogue.dialogueWindow.activeSelf);
        Assert.Equal("Find the lantern.", Dialogue.dialogueText.text);
        Assert.Equal(new Color(0.8235294f, 0.6627451f, 0.8392157f), Dialogue.bubble.color);
        Run(1, KeyCode.Return);
        Assert.Equal("I go east.", Dialogue.dialogueText.text);
        Assert.Equal(new Color(1f, 0.5647059f, 0.73333335f), Dialogue.bubble.color);
        var next = new Dialogue { texts = new[] { new DialogueLine { text = "Again." } } };
        Dialogue.dialogue.endCallback.AddListener(() => Dialogue.EnterDialogue(next));
        Run(1);
        Run(1, KeyCode.Return);
        Assert.Equal("Again.", Dialogue.dialogueText.text);
        Assert.True(Dialogue.dialogueWindow.activeSelf);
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
        Level(); // the Box stands on PlateB: Input2 is in
        var gate = Find("Gate").GetComponent<And>();
        gate.Input1(true);
        gate.Input1(true);
        gate.Input1(false);
        Assert.False(Find("Door").activeSelf);
        gate.Input2(false);
        Assert.True(Find("Door").activeSelf);
    }

    [Fact]
    public void TheIntroFadesIntoTheLevelAndHelpersShowTheirObjectsLate()
    {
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
        Assert.Equal("Ahh. Thank you.", Dialogue.dialogueText.text);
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

    [Fact]
    public void TheKeysMoveThePlayerAndSetTheAnimatorButNotInADialogue()
    {
        Engine.Load("Level");
        Run(20, KeyCode.D);
        Assert.Equal(Vector3.zero, Player.position);
        Level();
        var animator = Find("Player").GetComponent<Animator>();
        var keys = new[] { KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow, KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow };
        for (var i = 0; i < keys.Length; i++)
        {
            var way = new[] { Vector3.right, Vector3.left, Vector3.up, Vector3.down }[i / 2];
            var start = Player.position;
            Run(10, keys[i]);
            Assert.Equal(way.x, animator.GetFloat(Animator.StringToHash("horizontal_movement")));
            Assert.Equal(way.y, animator.GetFloat(Animator.StringToHash("vertical_movement")));
            var moved = Player.position - start;
            Assert.True(moved.x * way.x + moved.y * way.y > 0.3f);
            Run(30);
        }
    }

    [Fact]
    public void ZonesUnlockColoursOpenTheSignOnceAndWorkTheDoor()
    {
        Level();
        WalkTo(2);
        Assert.False(Find("LanternPickup").activeSelf);
        Run(1, KeyCode.Alpha1);
        Assert.Equal(LanternColors.White, Lantern.Instance.LanternColor);
        Run(60, KeyCode.D);
        Assert.Equal("Take the red flame.", Dialogue.dialogueText.text);
        Assert.False(Lantern.Instance.RedEnabled);
        Run(1, KeyCode.Return);
        Assert.True(Lantern.Instance.RedEnabled);
        Run(30, KeyCode.D);
        Assert.False(Dialogue.isInsideDialogue);
        WalkTo(14);
        Assert.False(Find("Door").activeSelf);
        Run(1, KeyCode.Alpha2);
        Assert.True(Find("Door").activeSelf);
    }

    [Fact]
    public void TheEnemyFollowsThePlayerNearItButNotInBlue()
    {
        Level();
        var enemy = Find("Enemy").transform;
        WalkTo(12);
        Assert.Equal(20, enemy.position.x);
        WalkTo(16.5f);
        Assert.True(enemy.position.x < 20);
        Assert.True(enemy.GetChild(0).GetComponent<SpriteRenderer>().flipX);
        Run(1, KeyCode.Alpha2);
        var at = enemy.position;
        Run(20);
        Assert.Equal(at, enemy.position);
    }

    [Fact]
    public void FireballsFlyTheWayThePlayerFacesOrHomeOnTheEnemy()
    {
        Level();
        var output = new StringWriter();
        Console.SetOut(output);
        WalkTo(16);
        Run(1, KeyCode.Alpha1);
        Run(1, KeyCode.E);
        Run(1, KeyCode.Alpha3);
        Find("Sign").GetComponent<DialogueTrigger>().StartDialog();
        Run(1, KeyCode.E);
        Run(1, KeyCode.Return);
        Run(1, KeyCode.S);
        Run(1, KeyCode.E);
        var animator = Find("Player").GetComponent<Animator>();
        foreach (var state in new[] { "left_still", "right_still" })
        {
            animator.Play(state);
            Run(10);
            Run(1, KeyCode.E);
        }
        var shots = Engine.roots.Select(o => o.GetComponent<Fireball>()).Where(f => f != null).ToList();
        Assert.Equal(new[] { Vector3.down, Vector3.left, Vector3.right }, shots.Select(f => f.shootDirection));
        Assert.Equal(new[] { null, null, Find("Enemy").transform }, shots.Select(f => f.target));
        Run(50);
        Assert.Contains("Ouch!", output.ToString());
        Assert.DoesNotContain(Engine.roots, o => o.name == "Enemy");
        var explosion = Find("Explosion(Clone)");
        Run(101);
        Assert.False(explosion);
    }

    [Fact]
    public void TheBoxMovesOnlyInGreenLosesItsColliderInBlueAndAHitPutsItBack()
    {
        Level();
        var box = Find("Box");
        var body = box.GetComponent<Rigidbody2D>();
        WalkTo(14);
        Lantern.Instance.EnableColor("Green");
        Run(1, KeyCode.Alpha4);
        Assert.Equal(RigidbodyType2D.Dynamic, body.bodyType);
        body.velocity = new Vector2(1, 0);
        Run(10);
        Run(1, KeyCode.Alpha2);
        Assert.Equal(RigidbodyType2D.Static, body.bodyType);
        Assert.Equal(Vector2.zero, body.velocity);
        Assert.False(box.GetComponent<Collider2D>().enabled);
        Assert.True(box.transform.position.x > 14.1f);
        Run(1, KeyCode.Alpha3);
        Run(1, KeyCode.S);
        Run(1, KeyCode.E);
        Run(30);
        Assert.Equal(new Vector3(14, -2, 0), box.transform.position);
    }

    [Fact]
    public void WalkingOntoTheDragonSwitchesToWineAndOpensItsDialogue()
    {
        Level();
        WalkTo(24);
        Run(30, KeyCode.D);
        Assert.False(Find("Dragon").GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(LanternColors.Wine, Lantern.Instance.LanternColor);
        Assert.Equal("Wine! I thirst.", Dialogue.dialogueText.text);
        Run(1, KeyCode.Return);
        Assert.True(Find("DrinkingDragon").activeSelf);
    }
}
