// The start: registers the scene builders, loads build index 0 and runs frames while it reads
// typed commands, one a line. It does the engine's part and no more.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Boot();
        string line;
        while (!Host.HasQuit && (line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    /// <summary>
    /// Registers the scenes and runs the first frame, which loads the title.
    /// </summary>
    public static void Boot()
    {
        Host.Reset();
        Scenes.Register();
        SceneManager.LoadScene(0);
        Host.Step();
    }

    /// <summary>
    /// tap X Y, key NAME, wait SECONDS, click Script.Method [INT], show.
    /// </summary>
    public static void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.Length == 0 ? "" : words[0])
        {
            case "":
                break;
            case "tap":
                // Began this frame, Ended the next.
                Vector2 point = new Vector2(Number(words[1]), Number(words[2]));
                Host.Touch(point, TouchPhase.Began);
                Host.Step();
                Host.Touch(point, TouchPhase.Ended);
                Host.Step();
                break;
            case "key":
                Host.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                Host.Step();
                break;
            case "wait":
                for (int frame = (int)Math.Round(Number(words[1]) / Host.FrameTime); frame > 0; frame--)
                {
                    Host.Step();
                }
                break;
            case "click":
                Click(words);
                break;
            case "show":
                Console.Write(Host.Screen());
                break;
            default:
                Console.WriteLine("Commands: tap X Y, key NAME, wait SECONDS, click Script.Method [INT], show");
                break;
        }
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Calls the public method on the first active object that carries the script, as a UI
    /// button's click does.
    /// </summary>
    static void Click(string[] words)
    {
        string[] names = words[1].Split('.');
        Type script = typeof(SceneController).Assembly.GetType(names[0]);
        UnityEngine.Object target = script == null ? null : UnityEngine.Object.FindObjectOfType(script);
        if (target == null)
        {
            Console.WriteLine("No active " + names[0]);
            return;
        }
        object[] arguments = words.Length > 2 ? new object[] { int.Parse(words[2]) } : null;
        script.GetMethod(names[1]).Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
    }
}
