using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One run of the game through the console player, in a fresh data folder.
public sealed class Play : IDisposable
{
    /// <summary>
    /// Each Play gets its own data folder, so saves never leak between tests.
    /// </summary>
    public readonly string dataPath = Path.Combine(Path.GetTempPath(), "tycoon-tests", Guid.NewGuid().ToString("N"));
    public Host host;

    public Play() { host = new Host(dataPath); }

    /// <summary>
    /// A new host on the same folder keeps the saves made so far.
    /// </summary>
    public void Restart() { host = new Host(dataPath); }

    public string Do(params string[] commands)
    {
        string output = "";
        foreach (string command in commands)
            output += host.Run(command);
        // Any engine error logged during the commands fails the test right here.
        Assert.Empty(Engine.errors);
        return output;
    }

    public string Show(string name = "") { return Do("show " + name); }

    public T Get<T>(string name) { return Host.Find(name).GetComponent<T>(); }

    // Waits in steps until the screen shows the text.
    public string WaitFor(string text, float seconds = 30)
    {
        // The default of 30 seconds in 0.5 s steps means up to 61 checks before giving up.
        for (float waited = 0; waited <= seconds; waited += 0.5f)
        {
            string screen = Show();
            if (screen.Contains(text))
                return screen;
            Do("wait 0.5");
        }
        throw new Xunit.Sdk.XunitException($"never showed {text}:\n{Show()}");
    }

    // Logo, New Save, the prologue and a company name, up to the game screen.
    public void NewCompany(string name = "Acme", int slot = 1)
    {
        // The logo takes about eleven seconds before the menu takes clicks.
        Do("wait 11", "click New Save", $"click Save{slot}/New");
        WaitFor("scene: NewGame");
        // Space is pressed through the prologue, at most ten times, until the name field appears.
        for (int i = 0; i < 10 && !Show().Contains("CompanyName"); i++)
            Do("key Space", "wait 4");
        Do($"type CompanyName {name}", "click Start");
        WaitFor("scene: Game");
        Do("wait 3");
    }

    public GameManager Game => GameManager.gameInstance;

    public void Dispose()
    {
        // This removes the saves written by the run.
        if (Directory.Exists(dataPath))
            Directory.Delete(dataPath, true);
    }
}
