// The start: registers the scene builders, loads build index 0 and runs frames while it reads
// typed commands, one a line. It does the engine's part and no more.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    const string Usage = "Commands: tap X Y, key NAME, wait SECONDS, click Script.Method [INT], show";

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
            case "tap" when words.Length >= 3 && Number(words[1], out float x) && Number(words[2], out float y):
                // Began this frame, Ended the next.
                Vector2 point = new Vector2(x, y);
                Host.Touch(point, TouchPhase.Began);
                Host.Step();
                Host.Touch(point, TouchPhase.Ended);
                Host.Step();
                break;
            case "key" when words.Length >= 2 && Enum.TryParse(words[1], out KeyCode key) && Enum.IsDefined(key):
                Host.Press(key);
                Host.Step();
                break;
            case "wait" when words.Length >= 2 && Number(words[1], out float seconds):
                for (int frame = (int)Math.Round(seconds / Host.FrameTime); frame > 0; frame--)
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
                Console.WriteLine(Usage);
                break;
        }
    }

    static bool Number(string word, out float number)
    {
        return float.TryParse(word, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out number);
    }

    /// <summary>
    /// Calls the public method on the first active object that carries the script, as a UI
    /// button's click does.
    /// </summary>
    static void Click(string[] words)
    {
        string[] names = words.Length > 1 ? words[1].Split('.') : new string[0];
        int number = 0;
        if (names.Length < 2 || names[0] == "" || (words.Length > 2 && !int.TryParse(words[2], out number)))
        {
            Console.WriteLine(Usage);
            return;
        }
        Type script = typeof(SceneController).Assembly.GetType(names[0]);
        UnityEngine.Object target = script == null ? null : UnityEngine.Object.FindObjectOfType(script);
        if (target == null)
        {
            Console.WriteLine("No active " + names[0]);
            return;
        }
        // Only a public method that takes the words given: none, or one int.
        MethodInfo method = script.GetMethod(names[1], words.Length > 2 ? new[] { typeof(int) } : Type.EmptyTypes);
        if (method == null)
        {
            Console.WriteLine(Usage);
            return;
        }
        object[] arguments = words.Length > 2 ? new object[] { number } : null;
        method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
    }
}
