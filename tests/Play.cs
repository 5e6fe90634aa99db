/*
 * Runs one game through a Session for one test. It seeds Unity's random, sends Console output into
 * a buffer the tests read, and exposes the game's result and lives. Find and Click take 1-based
 * positions among objects of one name. Dispose tears the scene down and restores the console, so
 * the next test starts empty. Parallel runs are off because the console and the scene are shared
 * by all tests.
 */
using System;
using System.IO;
using DG.Tweening;
using EduUtils.Interface;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays one game through the player's session, with what it logs and sounds captured.
public sealed class Play : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    public readonly Session Session;

    public Play(string game, int seed = 1)
    {
        // The same seed makes a game lay out the same way on every run.
        UnityEngine.Random.InitState(seed);
        // Output is redirected before the Session exists, so anything it logs from the start is
        // captured.
        Console.SetOut(output);
        Session = new Session(game);
    }

    public string Output { get { return output.ToString(); } }

    /// <summary>
    /// Tests read -1 as running, 1 as won and 0 as lost.
    /// </summary>
    public int Result { get { return Session.Root.GetComponentInChildren<MainGameScript>().result; } }

    /// <summary>
    /// Lives are the LifeHUD's children that are still active.
    /// </summary>
    public int Lifes
    {
        get
        {
            int lifes = 0;
            foreach (Transform life in Session.Root.GetComponentInChildren<LifeHUD>().transform)
                lifes += life.gameObject.activeSelf ? 1 : 0;
            return lifes;
        }
    }

    public GameObject Find(string name, int n = 1)
    {
        // n is 1-based; asking for more objects than exist throws from the list index.
        return Session.Find(name, false)[n - 1];
    }

    public void Wait(float seconds)
    {
        Session.Wait(seconds);
    }

    public void Click(string name, int n = 1)
    {
        // Fails the test when Session.Click reports it found nothing to click.
        Assert.True(Session.Click(name, n), "nothing clickable named " + name);
    }

    public void Dispose()
    {
        // Tweens are killed before their objects are destroyed. Then every root object, with its
        // children, is removed, and the console is restored last.
        DOTween.KillAll();
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (t.parent == null)
                UnityEngine.Object.DestroyImmediate(t.gameObject);
        Console.SetOut(console);
    }
}
