// The host's part, played here in place of the Unity player: it loads the scenes that Scenes.cs
// builds, runs the frames and turns typed commands into clicks, toggles and typing.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>The frame time that runs at start and after each command.</summary>
    public const float CommandSeconds = 4;

    private static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();

    public static void Main()
    {
        Start(Scenes.First);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    public static void Start(string scene)
    {
        Scenes.Register();
        Host.LoadFirstScene(scene);
        Run(CommandSeconds);
    }

    /// <summary>click NAME, choose N, toggle NAME, type NAME TEXT or wait SECONDS.</summary>
    public static void Command(string line)
    {
        Console.WriteLine("> " + line);
        string[] words = line.Trim().Split(' ', 3);
        string name = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click":
                Find<Button>(name)?.onClick.Invoke();
                break;
            case "choose":
                var buttons = GameObject.Find("ChoiceButtons")?.transform;
                if (buttons != null && int.TryParse(name, out int n) && n >= 1 && n <= buttons.childCount)
                {
                    buttons.GetChild(n - 1).GetComponent<Button>().onClick.Invoke();
                }
                else
                {
                    Console.WriteLine("No choice " + name);
                }
                break;
            case "toggle":
                var toggle = Find<Toggle>(name);
                if (toggle != null)
                {
                    toggle.isOn = !toggle.isOn;
                }
                break;
            case "type":
                var text = Find<Text>(name);
                if (text != null)
                {
                    text.text = words.Length > 2 ? words[2] : "";
                }
                break;
            case "wait":
                Run(float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) ? seconds : 0);
                return;
            default:
                Console.WriteLine("Unknown command: " + words[0]);
                return;
        }
        Run(CommandSeconds);
    }

    private static T Find<T>(string name) where T : Component
    {
        var found = GameObject.Find(name)?.GetComponent<T>();
        if (found == null)
        {
            Console.WriteLine("Not found: " + name);
        }
        return found;
    }

    /// <summary>Runs the frames, printing each visible text whose content changed.</summary>
    private static void Run(float seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds / Time.deltaTime); frame++)
        {
            Host.RunFrame();
            foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
            {
                if ((shown.TryGetValue(text, out string last) ? last : "") != text.text)
                {
                    shown[text] = text.text;
                    Console.WriteLine(text.name + ": " + text.text);
                }
            }
        }
    }
}
