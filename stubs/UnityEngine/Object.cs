// A stand-in for Unity's UnityEngine, not Unity: objects, components and their messages, written from what the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);

    public static bool operator !=(Object a, Object b) => !(a == b);

    public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

    public static GameObject Instantiate(GameObject original)
    {
        var copies = new Dictionary<Object, Object>();
        Engine.building++;
        var copy = Copy(original, null, copies);
        copy.name = original.name + "(Clone)";
        foreach (var pair in copies.Where(pair => pair.Key is Component))
        {
            foreach (var field in Engine.Serialized(pair.Key.GetType()))
            {
                var value = field.GetValue(pair.Key);
                field.SetValue(pair.Value, value is Object o && copies.TryGetValue(o, out var inCopy) ? inCopy : value);
            }
        }
        Engine.building--;
        Engine.Refresh();
        return copy;
    }

    static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
    {
        var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
        copy.SetActive(original.activeSelf);
        copy.transform.SetParent(parent);
        copy.transform.localPosition = original.transform.localPosition;
        copies[original] = copy;
        copies[original.transform] = copy.transform;
        foreach (var component in original.components)
        {
            copies[component] = copy.AddComponent(component.GetType());
        }
        foreach (var child in original.transform.children)
        {
            Copy(child.gameObject, copy.transform, copies);
        }
        return copy;
    }

    public static void Destroy(Object obj)
    {
        // Only GameObjects are accepted here: a component throws InvalidCastException in this
        // stub, while Unity's Destroy can also remove a single component.
        Engine.doomed.Add((GameObject)obj);
    }

    public static void DestroyImmediate(Object obj)
    {
        Engine.DestroyNow((GameObject)obj);
    }

    public static void DontDestroyOnLoad(Object target)
    {
        // A GameObject passed here throws InvalidCastException in this stub, since only components
        // are cast, while Unity takes either.
        var root = ((Component)target).transform;
        while (!(root.parent is null))
        {
            root = root.parent;
        }
        root.gameObject.kept = true;
    }
}

public sealed class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public readonly Transform transform;
    internal readonly List<Component> components = new List<Component>();
    internal bool kept;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.objects.Add(this);
    }

    public bool activeSelf { get; private set; } = true;

    public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        activeSelf = value;
        Engine.Refresh();
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    internal Component AddComponent(Type type)
    {
        var component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        Engine.Fill(component);
        components.Add(component);
        Engine.components.Add(component);
        Engine.Refresh();
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T[] GetComponentsInChildren<T>()
    {
        var active = transform.children.Where(child => child.gameObject.activeSelf);
        return components.OfType<T>().Concat(active.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();
    }

    public bool CompareTag(string tag) => this.tag == tag;

    /// <summary>
    /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);

    public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public bool CompareTag(string tag) => gameObject.CompareTag(tag);
}

public class Behaviour : Component
{
    bool isEnabled = true;
    internal bool awoken, running, started;

    public bool enabled
    {
        get => isEnabled;
        set
        {
            isEnabled = value;
            Engine.Refresh();
        }
    }
}

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(IEnumerator routine)
    {
        Engine.Resume(new Engine.Routine { owner = this, steps = routine });
    }
}

public class Transform : Component
{
    public Vector3 localPosition;
    internal readonly List<Transform> children = new List<Transform>();

    public Transform parent { get; private set; }

    public Vector3 position
    {
        // Only parent offsets add up here. Unity also applies the parents' rotation and scale,
        // which this stub ignores.
        get => parent is null ? localPosition : parent.position + localPosition;
        set => localPosition = parent is null ? value : value - parent.position;
    }

    public int childCount => children.Count;

    public Transform GetChild(int index) => children[index];

    public void SetParent(Transform newParent)
    {
        var world = position;
        parent?.children.Remove(this);
        parent = newParent;
        newParent?.children.Add(this);
        position = world;
        Engine.Refresh();
    }

    public void Translate(Vector3 translation)
    {
        localPosition += translation;
    }
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

public class WaitForSecondsRealtime : WaitForSeconds
{
    public WaitForSecondsRealtime(float time) : base(time)
    {
    }
}
