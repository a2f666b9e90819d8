/*
 * Holds the current lantern colour and applies it to the world. SetColor tints the lantern sprite,
 * every tilemap and each active SpriteRenderer under environment, tells each registered RealmActor
 * to Act, and refreshes the colour buttons. Per-colour flags decide which buttons show;
 * EnableColor turns a flag on by name, except Wine, which it switches to directly. Instance is set
 * in Awake and RealmActors register through it in their own Awake, so the lantern must wake first;
 * Start then applies the starting colour to everything registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public enum LanternColors
{
    None,
    White,
    Blue,
    Red,
    Green,
    Wine,
}

[Serializable]
public struct LanternColorColor
{
    public LanternColors name;
    [FormerlySerializedAs("color")]
    public Color lanternColor;
    public Color tilemapTint;
    public Image button;
}

public class Lantern : MonoBehaviour
{
    [field: SerializeField] public LanternColors LanternColor { get; private set; }
    public LanternColorColor[] colors;
    public SpriteRenderer lanternRenderer;
    public Tilemap[] tilemaps;
    public GameObject environment;
    public bool WhiteEnabled, BlueEnabled, RedEnabled, GreenEnabled;

    private Dictionary<LanternColors, Color> _colors;
    private Dictionary<LanternColors, Color> _tilemapTints;

    public static Lantern Instance;
    public List<RealmActor> realmActors;

    void Awake()
    {
        Instance = this;
        // ToDictionary throws on duplicate names, so each colour may appear only once in colors.
        _colors = colors.ToDictionary(c => c.name, c => c.lanternColor);
        _tilemapTints = colors.ToDictionary(c => c.name,  c => c.tilemapTint);
    }

    void Start()
    {
        SetColor(LanternColor);
    }

    public void EnableColor(string color)
    {
        switch (color)
        {
            case "White":
                WhiteEnabled = true;
                break;
            case "Blue":
                BlueEnabled = true;
                break;
            case "Red":
                RedEnabled = true;
                break;
            case "Green":
                GreenEnabled = true;
                break;
            case "Wine":
                SetColor(LanternColors.Wine);
                break;
            default:
                // Any other name throws, so the string must match exactly.
                throw new ArgumentOutOfRangeException(nameof(color), color, null);
        }
        SetButtonsColors(LanternColor);
    }

    public void SetColor(LanternColors color)
    {
        // Every colour passed here needs an entry in colors, or the dictionary lookups throw.
        LanternColor = color;
        if (lanternRenderer)
        {
            lanternRenderer.color = _colors[color];
        }
        foreach (var tilemap in tilemaps)
        {
            tilemap.color = _tilemapTints[color];
        }
        foreach (var sr in environment.GetComponentsInChildren<SpriteRenderer>())
        {
            sr.color = _tilemapTints[color];
        }

        foreach (var realmActor in realmActors)
        {
            realmActor.Act(color);
        }
        SetButtonsColors(color);
    }

    private void SetButtonsColors(LanternColors color)
    {
        foreach (var c in colors)
        {
            if (c.button != null)
            {
                // The selected colour's button shows its lantern colour and the rest show their
                // tilemap tint; Wine and None buttons keep their enabled state.
                c.button.color = c.name == color ? c.lanternColor : c.tilemapTint;
                switch (c.name)
                {
                    case LanternColors.White:
                        c.button.enabled = WhiteEnabled;
                        break;
                    case LanternColors.Blue:
                        c.button.enabled = BlueEnabled;
                        break;
                    case LanternColors.Red:
                        c.button.enabled = RedEnabled;
                        break;
                    case LanternColors.Green:
                        c.button.enabled = GreenEnabled;
                        break;
                }
            }
        }
    }
}
