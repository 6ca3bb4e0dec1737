using System;
using System.IO;
using GameHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game at MainMenu, as the host does (then the scene given, if any), with a
// fresh PlayerPrefs file, and ends with no error raised by any script.
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest(string scene = null)
    {
        Engine.Reset();
        PlayerPrefs.path = Path.GetTempFileName();
        Console.SetOut(Output);
        Prepare();
        Commands.Start(scene);
    }

    // Saved progress and settings that a test wants before the game starts.
    protected virtual void Prepare() { }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(PlayerPrefs.path);
        Assert.Empty(Engine.Errors);
    }

    protected static void Click(string name) { Assert.True(Commands.Click(name), "no button " + name); }
    protected static void Wait(float seconds) { Engine.Run(seconds); }
    protected static void WaitUntil(Func<bool> done, float seconds = 5f)
    {
        for (float t = 0; t < seconds && !done(); t += Engine.FrameTime) Engine.Step();
        Assert.True(done(), "not within " + seconds + " s");
    }
    protected static GameObject Find(string name) { return Engine.Objects.Find(o => o.name == name); }
    protected static T Find<T>(string name) { return Find(name).GetComponent<T>(); }
    protected static string Label(string button) { return Find(button).GetComponentInChildren<UnityEngine.UI.Text>().text; }
}
