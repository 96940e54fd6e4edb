using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine stand-in is one global world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program as the start does and plays it with typed commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter m_console = Console.Out;
    readonly StringWriter m_output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(m_output);
        Program.Boot();
    }

    public void Dispose()
    {
        Console.SetOut(m_console);
    }

    protected static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Execute(line);
        }
    }

    /// <summary>
    /// From the title through level select into the level, past its story pages.
    /// </summary>
    protected static void EnterLevel(int index)
    {
        Play("click SceneController.LoadLevelSelectScene", "wait 0.6", "click LevelSceneController.MoveToLevelScene " + index, "wait 0.1",
            "click LoadPageController.LoadNextPage", "click LoadPageController.LoadNextPage", "wait 2.1");
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected static GameObject Player { get { return GameObject.Find("PlayerCharacter"); } }

    /// <summary>
    /// How many times the program has printed this line so far.
    /// </summary>
    protected int Printed(string line)
    {
        return Regex.Matches(m_output.ToString(), "^" + Regex.Escape(line) + "\r?$", RegexOptions.Multiline).Count;
    }

    /// <summary>
    /// Runs frames until the condition holds, at most the given seconds; true if it held.
    /// </summary>
    protected static bool WaitUntil(Func<bool> condition, float seconds)
    {
        for (float t = 0f; t < seconds; t += Host.FrameTime)
        {
            if (condition())
            {
                return true;
            }
            Host.Step();
        }
        return condition();
    }

    protected static int Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex; } }
}
