using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine with its own PlayerPrefs file and a captured console.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected EngineTest()
    {
        Engine.Reset();
        PlayerPrefs.file = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Engine.Reset();
        Console.SetOut(console);
        File.Delete(PlayerPrefs.file);
    }

    protected static void Frames(float seconds)
    {
        for (int i = 0; i < (int)Math.Round(seconds * 60); i++)
            Engine.Step();
    }

    protected void NoExceptions() => Assert.DoesNotContain("[exception]", output.ToString());
}

/// <summary>
/// Drives the host's scenes with the host's own commands, as a piped run would.
/// </summary>
public abstract class GameTest : EngineTest
{
    protected GameTest()
    {
        Program.Start();
        Run("wait 1");
    }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands)
            Program.Run(command);
    }

    protected static string Text(string name) =>
        Object.FindObjectsOfType<Graphic>().Where(g => g.name == name)
            .Select(g => g is Text t ? t.text : ((TMP_Text)g).text).FirstOrDefault();

    protected static Button Button(string name) => Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
}
