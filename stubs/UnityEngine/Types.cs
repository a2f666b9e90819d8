// A stand-in for Unity's UnityEngine, not Unity: the values, input, time and small components that the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static Vector2 zero => new Vector2(0, 0);

    public float magnitude => MathF.Sqrt(x * x + y * y);

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 down => new Vector3(0, -1, 0);
    public static Vector3 left => new Vector3(-1, 0, 0);
    public static Vector3 right => new Vector3(1, 0, 0);

    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

    public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
}

// Only turns about z: the scripts turn nothing else.
public struct Quaternion
{
    float radians;

    public static Quaternion Euler(float x, float y, float z) => new Quaternion { radians = z * MathF.PI / 180 };

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var (sin, cos) = MathF.SinCos(q.radians);
        return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
    }
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    public static Color white => new Color(1, 1, 1);
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);

    public static float Sin(float f) => MathF.Sin(f);
}

public static class Random
{
    static readonly System.Random random = new System.Random();

    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public static class Time
{
    public static float time { get; internal set; }

    /// <summary>
    /// This stub uses a fixed 0.02 for every frame, while Unity's deltaTime varies from frame to
    /// frame outside FixedUpdate.
    /// </summary>
    public static float deltaTime => 0.02f;
}

public enum KeyCode
{
    W, A, S, D, UpArrow, DownArrow, LeftArrow, RightArrow,
    Alpha1, Alpha2, Alpha3, Alpha4, Keypad1, Keypad2, Keypad3, Keypad4,
    E, Return,
}

public static class Input
{
    internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = held;

    public static bool GetKey(KeyCode key) => held.Contains(key);

    public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !previous.Contains(key);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Application
{
    public static event Action quitting;

    /// <summary>
    /// This stub only raises quitting and the process keeps running, while Unity's player shuts
    /// down.
    /// </summary>
    public static void Quit() => quitting?.Invoke();
}

// No controller asset is here: the state is the one last set with Play.
public class Animator : Behaviour
{
    readonly Dictionary<int, float> floats = new Dictionary<int, float>();
    string state;

    /// <summary>
    /// string.GetHashCode differs between runs in .NET, so these ids are not stable across runs,
    /// unlike Unity's hashes.
    /// </summary>
    public static int StringToHash(string name) => name.GetHashCode();

    public void SetFloat(int id, float value) => floats[id] = value;

    public float GetFloat(int id) => floats.GetValueOrDefault(id);

    public void Play(string stateName) => state = stateName;

    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
}

public struct AnimatorStateInfo
{
    internal string state;

    public bool IsName(string name) => state == name;
}

public class SpriteRenderer : Behaviour
{
    public Color color = Color.white;
    public bool flipX;
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header)
    {
    }
}

public class MultilineAttribute : Attribute
{
}

public class SerializeField : Attribute
{
}
