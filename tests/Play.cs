using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a new launch of the game in the example's scenes: its own preferences file, an
/// English machine, a store that answers unpaid, and the log kept for the test to read.
/// </summary>
public abstract class Play : IDisposable
{
    private readonly StringWriter log = new StringWriter();
    private readonly TextWriter console = Console.Out;

    protected Play()
    {
        Environment.SetEnvironmentVariable("LC_ALL", "en_US.UTF-8");
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        UnityPurchasing.AnswerPaidForTest(false);
        // A new process: the store that Purchaser keeps in statics is not set up yet.
        foreach (var field in typeof(Purchaser).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
        {
            field.SetValue(null, null);
        }
        Console.SetOut(log);
        Scenes.Register();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(PlayerPrefs.FilePath);
    }

    protected static EventRunner Runner => Find<EventRunner>("Engine");

    protected static GameData Data => Find<GameData>("Engine");

    protected static string Talk => Find<Text>("TalkText").text;

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>A click with no frames run after it.</summary>
    protected static void Press(string name) => Find<Button>(name).onClick.Invoke();

    /// <summary>The example's commands, each followed by its frames.</summary>
    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Command(command);
        }
    }

    /// <summary>What was logged since the last call.</summary>
    protected string TakeLog()
    {
        string text = log.ToString();
        log.GetStringBuilder().Clear();
        return text;
    }
}
