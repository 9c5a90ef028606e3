/*
 * Runs the game without a window, driven by text commands. Start sets the screen, the scene names
 * and the handler that builds each scene, then queues scene 0 and runs one frame; that scene is
 * built at the end of the frame. Main passes each input line to Run, which turns it into one or
 * more 1/60 s frames, with that frame's keys and touches set in Input. After every line, Print
 * writes the active scene's texts. The loop ends at end of input, or when Application.quitting
 * sets quit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does the host's part of Unity: loads scene 0, runs frames of 1/60 s on a 1080x1920 screen and
/// feeds them the keys, touches and button clicks read from standard input, one command a line.
/// </summary>
public static class Program
{
    public static bool quit;
    static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

    public static void Main()
    {
        Start();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            var scene = SceneManager.GetActiveScene().name;
            Run(line);
            // A scene that loads at the end of a frame is shown after its first frame.
            if (scene != SceneManager.GetActiveScene().name)
            {
                Frame();
            }
            Print();
        }
    }

    public static void Start()
    {
        Screen.width = 1080;
        Screen.height = 1920;
        SceneManager.scenes = new[] { "Menu", "City", "Caves", "Hills", "Mansion", "ComingSoon" };
        // Removing the handler first keeps a second call to Start from building each scene twice.
        SceneManager.sceneLoaded -= Scenes.Build;
        SceneManager.sceneLoaded += Scenes.Build;
        Application.quitting += () => quit = true;
        quit = false;
        held.Clear();
        SceneManager.LoadScene(0);
        Frame();
    }

    /// <summary>press, hold and release KEY; tap X Y; swipe X1 Y1 X2 Y2; click Type.Method; wait N.</summary>
    public static void Run(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A word that is not a number counts as 0, so "tap 540 x" taps at (540, 0); a command with
        // too few words throws when the missing number is indexed.
        var numbers = words.Skip(1).Select(w => float.TryParse(w, out var n) ? n : 0).ToArray();
        // Case is ignored, so "space" gives KeyCode.Space.
        KeyCode Key() => Enum.Parse<KeyCode>(words[1], true);
        switch (words.FirstOrDefault())
        {
            case "press":
                Frame(Key());
                break;
            case "hold":
                held.Add(Key());
                // A held key stays in Input.held on every later frame until release, and this
                // first frame also reports it as down.
                Frame(Key());
                break;
            case "release":
                held.Remove(Key());
                Frame();
                break;
            case "tap":
                Touch(TouchPhase.Began, numbers[0], numbers[1]);
                Touch(TouchPhase.Ended, numbers[0], numbers[1]);
                break;
            case "swipe":
                Touch(TouchPhase.Began, numbers[0], numbers[1]);
                Touch(TouchPhase.Moved, numbers[0], numbers[1]);
                Touch(TouchPhase.Moved, numbers[2], numbers[3]);
                Touch(TouchPhase.Ended, numbers[2], numbers[3]);
                break;
            case "click":
                var target = words[1].Split('.');
                // Takes the first live script on an active object whose class name matches, and
                // calls the named method with no arguments.
                var button = Object.FindObjectsOfType<MonoBehaviour>().First(b => b.GetType().Name == target[0]);
                button.GetType().GetMethod(target[1]).Invoke(button, null);
                Frame();
                break;
            case "wait":
                // The count is compared as a float, so "wait 2.5" runs three frames.
                for (int i = 0; i < numbers[0]; i++)
                {
                    Frame();
                }
                break;
            // An empty line runs no frame, but the scene is still printed.
            case null:
                break;
            default:
                Console.WriteLine("Unknown command: " + command);
                break;
        }
    }

    static void Touch(TouchPhase phase, float x, float y)
    {
        Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, y) } };
        Frame();
    }

    static void Frame(params KeyCode[] down)
    {
        // Keys pressed this frame count as held too, and touches last for this one frame only.
        Input.down = new HashSet<KeyCode>(down);
        Input.held = new HashSet<KeyCode>(held.Concat(down));
        PlayerLoop.Frame(1 / 60f);
        Input.touches = new Touch[0];
    }

    static void Print()
    {
        Console.WriteLine("[" + SceneManager.GetActiveScene().name + "]");
        foreach (var text in Object.FindObjectsOfType<TextMesh>())
        {
            Console.WriteLine("  " + text.gameObject.name + ": " + text.text?.Replace("\n", " "));
        }
        foreach (var text in Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine("  " + text.gameObject.name + ": " + text.text);
        }
        var player = Object.FindObjectOfType<PlayerController>();
        if (player)
        {
            Console.WriteLine("  Player at " + player.transform.position);
        }
    }
}
