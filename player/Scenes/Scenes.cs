using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;

// The games' scenes, built as Unity would load them. Each game adds a public static method named after it
// that builds its objects under an inactive root and returns the root; Build activates it.
public static partial class Scenes
{
    static MethodInfo Builder(string game)
    {
        MethodInfo m = typeof(Scenes).GetMethod(game, BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes);
        return m != null && m.ReturnType == typeof(GameObject) ? m : null;
    }

    public static bool Has(string game)
    {
        return Builder(game) != null;
    }

    public static IEnumerable<string> Names
    {
        get { return typeof(Scenes).GetMethods(BindingFlags.Public | BindingFlags.Static).Where(m => m.ReturnType == typeof(GameObject) && m.GetParameters().Length == 0).Select(m => m.Name).OrderBy(n => n); }
    }

    public static GameObject Build(string game)
    {
        GameObject root = (GameObject)Builder(game).Invoke(null, null);
        root.SetActive(true);
        return root;
    }

    // An inactive scene root.
    static GameObject Root(string name)
    {
        GameObject root = new GameObject(name);
        root.SetActive(false);
        return root;
    }

    static GameObject Make(string name, GameObject parent, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    // An object that takes clicks: it has a 2D collider.
    static GameObject Clickable(string name, GameObject parent, float x = 0, float y = 0)
    {
        GameObject go = Make(name, parent, x, y);
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    static GameObject Sprite(string name, GameObject parent, float x = 0, float y = 0)
    {
        GameObject go = Make(name, parent, x, y);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    // A placeholder sound whose name says what it would sound.
    static AudioClip Clip(string name, float seconds = 0.5f)
    {
        return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
    }

    static AudioClip[] Clips(params string[] names)
    {
        return names.Select(n => Clip(n, 1)).ToArray();
    }

    // Where prefabs sit: inactive, so only their clones run.
    static GameObject Prefabs(GameObject root)
    {
        GameObject holder = Make("Prefabs", root);
        holder.SetActive(false);
        return holder;
    }

    static ParticleSystemCleaner Effect(string name, GameObject parent, float seconds = 0.5f)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<ParticleSystem>().duration = seconds;
        return go.AddComponent<ParticleSystemCleaner>();
    }

    // A sequence with a placeholder child for each name.
    static ObjectSequence Sequence(string name, GameObject parent, params string[] childNames)
    {
        GameObject go = Make(name, parent);
        foreach (string child in childNames)
            Sprite(child, go);
        return go.AddComponent<ObjectSequence>();
    }

    static LifeHUD Lifes(GameObject parent, int count = 3)
    {
        GameObject hud = Make("Lifes", parent);
        for (int i = 1; i <= count; i++)
            Sprite("life" + i, hud);
        return hud.AddComponent<LifeHUD>();
    }
}
