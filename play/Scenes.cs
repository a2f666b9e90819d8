// The scenes, built in code as Unity's scene files would hold them: the scene files are not here.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        // Each key maps to a builder that takes no arguments. Program starts with Intro and the
        // Intro's Helper names Level, so those strings must match these keys.
        Engine.scenes["Intro"] = Intro;
        Engine.scenes["Level"] = Level;
        Engine.scenes["Outro"] = Outro;
    }

    static void Intro()
    {
        Make("Helper", 0, 0).AddComponent<Helper>().fadeToLevel = "Level";
        Black();
    }

    static void Outro()
    {
        Black();
        Make("Credits", 0, 0).AddComponent<Exit>();
        var helper = Make("Helper", 0, 0).AddComponent<Helper>();
        // TheEnd is made, stored in objectsToEnable and then turned off. It starts hidden and is
        // left for this Helper, which is set to trigger at once, to turn on.
        helper.triggerImmediately = true;
        helper.objectsToEnable = new[] { Make("TheEnd", 0, 0) };
        helper.objectsToEnable[0].SetActive(false);
    }

    // The Level is walked through from left to right.
    static void Level()
    {
        Black();
        var dialogue = Make("Dialogue", 0, 0);
        // Status finds the manager through this tag; the stub's FindWithTag returns the first
        // object with the tag that is active in the hierarchy.
        dialogue.tag = "Dialogue";
        var manager = dialogue.AddComponent<DialogueManager>();
        manager.startImmediately = true;
        manager.dialogue.texts = new[]
        {
            Line(Characters.Mage, "Find the lantern."),
            Line(Characters.Girl, "I go east."),
        };
        // The window sits at (0,-4) under Dialogue and carries both the bubble Image and the text,
        // so Status reads the bubble colour from this object.
        manager.dialogueWindow = Make("Window", 0, -4, dialogue);
        manager.bubble = manager.dialogueWindow.AddComponent<Image>();
        manager.dialogueText = manager.dialogueWindow.AddComponent<TextMeshProUGUI>();
        var hud = Make("HUD", 0, 4);
        // Four Images sit at x 0 to 3 under the HUD at (0,4). Their order, White, Blue, Red,
        // Green, is the order in which the lantern entries below take them, buttons[0] to
        // buttons[3].
        var buttons = new[] { "White", "Blue", "Red", "Green" }.Select((name, i) => Make(name, i, 0, hud).AddComponent<Image>()).ToArray();
        var ground = Make("Ground", 0, 0).AddComponent<Tilemap>();
        var environment = Make("Environment", 0, 0);
        Make("Tree", 5, 2, environment).AddComponent<SpriteRenderer>();
        Make("Rock", 17, -3, environment).AddComponent<SpriteRenderer>();

        var player = Make("Player", 0, 0);
        player.tag = "Player";
        player.layer = LayerMask.NameToLayer("Player");
        var body = player.AddComponent<Rigidbody2D>();
        // With the stub's step, drag 10 scales velocity by 1/(1+10*0.02), about 0.83, on each
        // physics step, so the player stops quickly once no force is added. The enemy's drag of 1
        // gives about 0.98.
        body.drag = 10;
        player.AddComponent<BoxCollider2D>();
        var animator = player.AddComponent<Animator>();
        var lamp = Make("Lamp", 0, 0.5f, player).AddComponent<SpriteRenderer>();
        var lantern = player.AddComponent<Lantern>();
        // There is one entry per colour, from None to Wine. None and Wine have no HUD button, so
        // their button is null.
        lantern.colors = new[]
        {
            Entry(LanternColors.None, new Color(0.3f, 0.3f, 0.3f), new Color(0.5f, 0.5f, 0.5f), null),
            Entry(LanternColors.White, new Color(1, 1, 0.9f), new Color(0.8f, 0.8f, 0.8f), buttons[0]),
            Entry(LanternColors.Blue, new Color(0.2f, 0.4f, 1), new Color(0.6f, 0.7f, 1), buttons[1]),
            Entry(LanternColors.Red, new Color(1, 0.2f, 0.2f), new Color(1, 0.6f, 0.6f), buttons[2]),
            Entry(LanternColors.Green, new Color(0.2f, 1, 0.3f), new Color(0.6f, 1, 0.7f), buttons[3]),
            Entry(LanternColors.Wine, new Color(0.5f, 0, 0.2f), new Color(0.7f, 0.4f, 0.5f), null),
        };
        lantern.lanternRenderer = lamp;
        // The ground tilemap is the only one passed to the lantern.
        lantern.tilemaps = new[] { ground };
        lantern.environment = environment;
        var input = player.AddComponent<InputMaster>();
        input.animator = animator;
        input.rigidbody = body;
        input.forceSizes = new Vector2(40, 40);
        input.lamp = lamp;
        var shooter = player.AddComponent<FireballShooter>();
        shooter.inputMaster = input;
        shooter.enabledIn = new[] { LanternColors.Red, LanternColors.Wine };

        // The path runs east along y=0: White at x=2, Blue at 4, the sign at 6, the reveal at 7
        // and Green at 8, the bridge at 10, the wall at 12, the plates at 14, the door at 16, the
        // enemy at 20 and the dragon at 26.
        Pickup("LanternPickup", 2, lantern, "White");
        Pickup("BluePickup", 4, lantern, "Blue");
        var sign = Zone("Sign", 6, 0).AddComponent<DialogueTrigger>();
        sign.dialogue.texts = new[] { Line(Characters.Girl, "Take the red flame.") };
        var reveal = Make("Reveal", 7, 0).AddComponent<Helper>();
        reveal.objectsToEnable = new[] { Pickup("GreenPickup", 8, lantern, "Green") };
        // GreenPickup is built active, stored in the reveal Helper's list and then turned off. The
        // stub's physics skips inactive objects, so its trigger does nothing until the Helper
        // enables it.
        reveal.objectsToEnable[0].SetActive(false);
        // When the sign's dialogue ends, Red is enabled and the reveal is triggered with a delay
        // of 1. The lambda captures lantern and reveal from this method.
        sign.dialogue.endCallback.AddListener(() =>
        {
            lantern.EnableColor("Red");
            reveal.TriggerWithDelay(1);
        });

        var bridge = Make("Bridge", 10, 0);
        bridge.AddComponent<RealmEnabler>().enabledIn = new[] { LanternColors.Blue };
        var bridgeLight = bridge.AddComponent<OnEnableAndDisable>();
        bridgeLight.toEnable.Add(Make("BridgeLight", 10, 1));
        // The same BridgeLight object goes into both toEnable and toDisable2.
        bridgeLight.toDisable2.Add(bridgeLight.toEnable[0]);
        Make("Wall", 12, 0).AddComponent<RealmDisabler>().disabledIn = new[] { LanternColors.Red };

        var box = Make("Box", 14, -2);
        // This is the tag that PlateB's targetTags names below.
        box.tag = "Box";
        box.AddComponent<Rigidbody2D>();
        box.AddComponent<BoxCollider2D>();
        var boxScript = box.AddComponent<Box>();
        boxScript.movableIn = new[] { LanternColors.Green };
        boxScript.colliderDisabledIn = new[] { LanternColors.Blue };
        var plateA = Zone("PlateA", 14, 0).AddComponent<Key>();
        // PlateB sits at the box's own start, (14,-2), so the two overlap from the outset. With
        // the stub's contacts, the first physics step sends PlateB an OnTriggerEnter2D from the
        // box.
        var plateB = Zone("PlateB", 14, -2).AddComponent<Key>();
        plateB.targetTags = new[] { "Box" };
        // The gate gets Input1 from PlateA and Input2 from PlateB, each set to true on enter and
        // false on exit.
        var gate = Make("Gate", 15, 3).AddComponent<And>();
        // Both fields share one array, which holds the Door at x 16.
        gate.objectsToDisableOnTrue = gate.objectsToEnableOnFalse = new[] { Make("Door", 16, 0) };
        plateA.onTriggerEnter.AddListener(() => gate.Input1(true));
        plateA.onTriggerExit.AddListener(() => gate.Input1(false));
        plateB.onTriggerEnter.AddListener(() => gate.Input2(true));
        plateB.onTriggerExit.AddListener(() => gate.Input2(false));

        var enemy = Make("Enemy", 20, 0);
        enemy.layer = LayerMask.NameToLayer("Enemy");
        enemy.AddComponent<Rigidbody2D>().drag = 1;
        enemy.AddComponent<BoxCollider2D>();
        var enemyScript = enemy.AddComponent<Enemy>();
        enemyScript.renderer = Make("Sprite", 0, 0, enemy).AddComponent<SpriteRenderer>();
        enemyScript.movementDisabledIn = new[] { LanternColors.Blue };
        enemyScript.speed = 2;
        enemyScript.radius = 4;

        var dragon = Zone("Dragon", 26, 0);
        dragon.AddComponent<SpriteRenderer>();
        // The finale chains its two dialogues: the end of the first starts the cut scene, and the
        // end of the second calls LoadCredits.
        var finale = dragon.AddComponent<TheUltimateFinalSuperScript>();
        finale.dialogueBeforeDrink.texts = new[] { Line(Characters.Dragon, "Wine! I thirst.") };
        finale.dialogueBeforeDrink.endCallback.AddListener(finale.StartTheUltimateFinalCutScene);
        finale.dialogueAfterDrink.texts = new[] { Line(Characters.Dragon, "Ahh. Thank you.") };
        finale.dialogueAfterDrink.endCallback.AddListener(finale.LoadCredits);
        var drinking = dragon.AddComponent<Helper>();
        drinking.objectsToEnable = new[] { Make("DrinkingDragon", 26, 1) };
        // DrinkingDragon starts hidden and is held in the dragon's Helper list, like TheEnd in the
        // Outro.
        drinking.objectsToEnable[0].SetActive(false);

        var prefabs = Make("Prefabs", 0, -20);
        // Prefabs is inactive, so its children are inactive in the hierarchy, and the stub's
        // bodies, colliders and FindWithTag skip them. Instantiate gives a copy no parent and
        // copies the fireball's own activeSelf, which is true, so each copy runs.
        prefabs.SetActive(false);
        var fireball = Make("Fireball", 0, 0, prefabs);
        fireball.layer = LayerMask.NameToLayer("Fireball");
        var fireballScript = fireball.AddComponent<Fireball>();
        fireballScript.speed = 6;
        fireballScript.sprite = Make("Sprite", 0, 0, fireball).transform;
        // The explosion is a sibling of the fireball under Prefabs, not its child. Instantiating
        // the fireball does not copy it, so each clone's explosion field still points at this one.
        fireballScript.explosion = Make("Explosion", 0, 0, prefabs);
        fireballScript.explosion.AddComponent<ExplosionManager>();
        fireball.AddComponent<Rigidbody2D>();
        fireball.AddComponent<BoxCollider2D>();
        // The shooter holds the inactive template, not a live fireball.
        shooter.fireball = fireball;
        // As the project's physics settings would: a fireball starts inside the player.
        Physics2D.IgnoreLayerCollision(player.layer, fireball.layer);
    }

    static void Black()
    {
        var black = Make("Black", 0, 0);
        black.tag = "Black";
        // Alpha is 0, so the overlay starts clear and Status prints fade=0 until something changes
        // it.
        black.AddComponent<Image>().color = new Color(0, 0, 0, 0);
        black.AddComponent<FadeToBlack>();
    }

    static GameObject Make(string name, float x, float y, GameObject parent = null)
    {
        var o = new GameObject(name);
        // SetParent keeps the world position and the next line then overwrites it, so x and y are
        // always relative to the parent. For example, Lamp ends up at the player's position plus
        // (0,0.5).
        o.transform.SetParent(parent?.transform);
        o.transform.localPosition = new Vector3(x, y, 0);
        return o;
    }

    static GameObject Zone(string name, float x, float y)
    {
        var zone = Make(name, x, y);
        // The collider keeps the stub's default 1x1 size. isTrigger makes overlaps send trigger
        // messages instead of collision ones.
        zone.AddComponent<BoxCollider2D>().isTrigger = true;
        return zone;
    }

    static GameObject Pickup(string name, float x, Lantern lantern, string color)
    {
        // Pickups always lie on y=0, the path the player walks.
        var pickup = Zone(name, x, 0);
        var key = pickup.AddComponent<Key>();
        key.disableWhenTriggered = true;
        // Each listener captures its own colour name and passes it to Lantern.EnableColor.
        key.onTriggerEnter.AddListener(() => lantern.EnableColor(color));
        return pickup;
    }

    static DialogueLine Line(Characters character, string text) => new DialogueLine { character = character, text = text };

    static LanternColorColor Entry(LanternColors name, Color lanternColor, Color tilemapTint, Image button)
    {
        return new LanternColorColor { name = name, lanternColor = lanternColor, tilemapTint = tilemapTint, button = button };
    }
}
