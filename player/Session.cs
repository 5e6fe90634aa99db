/*
 * Drives one game from text commands. The constructor builds the named scene and runs one frame,
 * and Run parses each line into frames, clicks or direct method calls. Time passes only through
 * Host.RunFrame, in steps of FrameLength (0.02 s), and each click is followed by one frame so the
 * game can react. Look, Find and Click share one walk over the scene: the root objects except the
 * tween and sound helpers, then active children depth first, so "click name n" picks the n-th
 * match in the order look prints.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

// One game being played: runs frames on a fixed clock and carries out the typed commands.
public class Session
{
    public const float FrameLength = 0.02f;
    public readonly GameObject Root;

    public Session(string game)
    {
        Root = Scenes.Build(game);
        Host.RunFrame(FrameLength);
    }

    public void Run(string line)
    {
        // Splitting on spaces and tabs and dropping empty entries allows extra spacing, and a
        // blank line does nothing.
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        float seconds;
        // n stays 1 for "click name"; TryParse overwrites it only when a third word is present.
        int n = 1;
        if (words[0] == "look" && words.Length == 1)
            Look();
        else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            Wait(seconds);
        else if (words[0] == "click" && (words.Length == 2 || words.Length == 3 && int.TryParse(words[2], out n)))
            Click(words[1], n);
        else if (words[0] == "send" && words.Length == 3)
            Send(words[1], words[2]);
        else
            Console.WriteLine("unknown command: " + line + " (look, click <name> [n], wait <seconds>, send <name> <method>, quit)");
    }

    public void Wait(float seconds)
    {
        // Subtracting half a frame rounds to the nearest frame despite float drift: wait 0.1 runs
        // t = 0, 0.02, 0.04, 0.06, 0.08, which is 5 frames, and wait 0.01 runs none.
        for (float t = 0; t < seconds - FrameLength / 2; t += FrameLength)
            Host.RunFrame(FrameLength);
    }

    public bool Click(string name, int n = 1)
    {
        List<GameObject> found = Find(name, true);
        // n counts from 1. A value of 0 or below, or one past the last match, prints a message and
        // runs no frame.
        if (n < 1 || found.Count < n)
        {
            Console.WriteLine("nothing clickable named " + name + (n != 1 ? " #" + n : ""));
            return false;
        }
        Host.Click(found[n - 1]);
        Host.RunFrame(FrameLength);
        return true;
    }

    public void Send(string name, string method)
    {
        List<GameObject> found = Find(name, false);
        // Only the first match is used. GetComponentsInChildren also returns behaviours of child
        // objects, and the next line skips those.
        foreach (MonoBehaviour b in found.Count > 0 ? found[0].GetComponentsInChildren<MonoBehaviour>() : new MonoBehaviour[0])
        {
            // Only a parameterless instance method of that name, public or not, on a component of
            // that object itself is taken. The first such component is called and the search
            // stops.
            MethodInfo m = b.gameObject != found[0] ? null : b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m != null)
            {
                m.Invoke(b, null);
                return;
            }
        }
        Console.WriteLine(found.Count == 0 ? "no object named " + name : name + " has no method " + method);
    }

    // The active objects of that name, in the order look shows them.
    public List<GameObject> Find(string name, bool clickable)
    {
        List<GameObject> found = new List<GameObject>();
        foreach (Transform t in Roots())
            Collect(t, name, clickable, found);
        return found;
    }

    static void Collect(Transform t, string name, bool clickable, List<GameObject> found)
    {
        // An inactive object hides its whole subtree, as in Print, so hidden objects are neither
        // found nor listed.
        if (!t.gameObject.activeSelf)
            return;
        if (t.name == name && (!clickable || IsClickable(t)))
            found.Add(t.gameObject);
        foreach (Transform child in t)
            Collect(child, name, clickable, found);
    }

    static bool IsClickable(Transform t)
    {
        Collider2D c = t.GetComponent<Collider2D>();
        // A disabled Collider2D counts as not clickable.
        return c != null && c.enabled;
    }

    static List<Transform> Roots()
    {
        List<Transform> roots = new List<Transform>();
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (t.parent == null && t.name != "[DOTween]" && t.name != "SoundManager")
                roots.Add(t);
        return roots;
    }

    public void Look()
    {
        foreach (Transform t in Roots())
            Print(t, 0);
    }

    static void Print(Transform t, int depth)
    {
        if (!t.gameObject.activeSelf)
            return;
        // Each level of depth is indented by two spaces.
        Console.WriteLine(new string(' ', depth * 2) + t.name + " " + t.position + (IsClickable(t) ? " [click]" : ""));
        foreach (Transform child in t)
            Print(child, depth + 1);
    }
}
