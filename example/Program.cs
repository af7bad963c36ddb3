using System;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: builds the scenes, loads SampleScene and plays Unity's part from typed commands.
public static class Program
{
    public static void Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        SceneManager.LoadScene("SampleScene");
        UnityHost.Frame();
        string line;
        while (!UnityHost.HasQuit && (line = Console.ReadLine()) != null)
        {
            Run(line.Trim());
        }
        UnityHost.Quit();
    }

    // Game time keeps pace with the real clock, which the game's own countdowns read.
    static void Wait(float seconds)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        for (float t = 0; t < seconds - 1e-4f; t += UnityHost.FrameStep)
        {
            UnityHost.Frame();
            TimeSpan left = end - DateTime.Now - TimeSpan.FromSeconds(seconds - t - UnityHost.FrameStep);
            if (left > TimeSpan.Zero)
            {
                Thread.Sleep(left);
            }
        }
    }

    public static void Run(string line)
    {
        string[] words = line.Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "click":
                GameObject target = words.Length > 2 ? UnityHost.Find(words[1]) : null;
                if (target == null)
                {
                    Console.WriteLine("No object " + (words.Length > 1 ? words[1] : ""));
                    return;
                }
                target.SendMessage(words[2], words.Length > 3 ? words[3] : null);
                UnityHost.Frame();
                break;
            case "wait":
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "key":
                UnityHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                UnityHost.Frame();
                break;
            case "tap":
                UnityHost.PressMouse();
                UnityHost.Frame();
                break;
            case "screen":
                foreach (string text in UnityHost.ScreenTexts())
                {
                    Console.WriteLine(text);
                }
                break;
            case "quit":
                UnityHost.Quit();
                break;
            default:
                Console.WriteLine("Commands: click PATH METHOD [ARG], wait SECONDS, key KEYCODE, tap, screen, quit");
                break;
        }
    }
}
