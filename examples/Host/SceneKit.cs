using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small helpers for building scenes by hand: what the Unity editor's scene and prefab files would hold.
/// </summary>
public static class Kit
{
    /// <summary>The root objects that the host built for the current scene (for path lookups that see inactive ones).</summary>
    public static readonly List<GameObject> Roots = new List<GameObject>();

    /// <summary>A new object under parent (or at the root), with an optional tag.</summary>
    public static GameObject Go(string name, GameObject parent = null, string tag = null)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
        }
        else Roots.Add(go);
        if (tag != null) go.tag = tag;
        return go;
    }

    /// <summary>The object at path under parent ("A/B/C"), making every missing step.</summary>
    public static GameObject Node(GameObject parent, string path)
    {
        GameObject at = parent;
        foreach (string step in path.Split('/'))
        {
            Transform found = at.transform.Find(step);
            at = found != null ? found.gameObject : Go(step, at);
        }
        return at;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    /// <summary>A disabled TweenPosition between from and to (enabled tweens would play forward at once).</summary>
    public static TweenPosition AddTween(GameObject go, Vector3 from, Vector3 to, float duration = 0.3f)
    {
        var tw = go.AddComponent<TweenPosition>();
        tw.from = from;
        tw.to = to;
        tw.duration = duration;
        tw.enabled = false;
        return tw;
    }

    public static UILabel AddLabel(GameObject parent, string path, string text = "")
    {
        var label = Node(parent, path).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    public static UISprite AddSprite(GameObject parent, string path, string spriteName)
    {
        var sprite = Node(parent, path).AddComponent<UISprite>();
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>An NGUI button (with its sprite, an optional label child and animator).</summary>
    public static UIButton AddButton(GameObject parent, string path, string label = null, bool animator = false)
    {
        GameObject go = Node(parent, path);
        var sprite = go.AddComponent<UISprite>();
        sprite.spriteName = go.name;
        var button = go.AddComponent<UIButton>();
        button.normalSprite = go.name;
        if (animator) go.AddComponent<Animator>();
        if (label != null) AddLabel(go, "Label", label);
        return button;
    }

    /// <summary>A blank sprite standing for missing art.</summary>
    public static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    public static Sprite[] Arts(string prefix, int count)
    {
        var list = new Sprite[count];
        for (int i = 0; i < count; i++) list[i] = Art(prefix + i.ToString("00"));
        return list;
    }

    public static SpriteRenderer AddRenderer(GameObject go, string spriteName)
    {
        var r = go.AddComponent<SpriteRenderer>();
        r.sprite = Art(spriteName);
        return r;
    }

    /// <summary>An inactive root holding prefabs: objects outside the scene that get no Awake and no Find.</summary>
    public static GameObject PrefabHolder()
    {
        var holder = Go("Prefabs");
        holder.SetActive(false);
        return holder;
    }
}
