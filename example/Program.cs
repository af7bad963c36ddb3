/*
 * Drives the game from standard input. It sets the invariant culture, registers the scenes, loads
 * SampleScene and runs one frame. It then passes each typed line to Run until input ends or the
 * host has quit. Most commands run one frame afterwards, so their effect shows before the next
 * line is read.
 */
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
        // Typed numbers parse the same way on every machine, and any number or date text the game
        // formats does too.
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
        // The 1e-4 margin stops float drift from adding a frame. With a step of 0.02 and seconds =
        // 1, t after fifty steps can sit just under 1, and the margin ends the loop there.
        for (float t = 0; t < seconds - 1e-4f; t += UnityHost.FrameStep)
        {
            UnityHost.Frame();
            // This is the time left until real time catches up with game time t + FrameStep, so
            // frames never run ahead of the clock.
            TimeSpan left = end - DateTime.Now - TimeSpan.FromSeconds(seconds - t - UnityHost.FrameStep);
            if (left > TimeSpan.Zero)
            {
                Thread.Sleep(left);
            }
        }
    }

    public static void Run(string line)
    {
        // At most four words are split off, and repeated spaces give no empty words.
        string[] words = line.Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "click":
                int n = 1;
                // N defaults to 1 and must parse as an integer when given; a missing path, a bad N
                // or a failed press all print the same message.
                if (words.Length < 2 || (words.Length > 2 && !int.TryParse(words[2], out n)) || !UnityHost.Press(words[1], n))
                {
                    Console.WriteLine("No button " + (words.Length > 1 ? words[1] : "") + " on screen");
                    return;
                }
                UnityHost.Frame();
                break;
            case "pause":
            case "resume":
                UnityHost.Pause(words[0] == "pause");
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
                Console.WriteLine("Commands: click PATH [N], pause, resume, wait SECONDS, key KEYCODE, tap, screen, quit");
                break;
        }
    }
}
