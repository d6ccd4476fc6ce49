using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The engine's state is shared: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as play/ does: the scenes class builds each scene, and a test holds keys, clicks
/// buttons, runs frames and reads what the scripts did or printed.
/// </summary>
public abstract class Game : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    protected Game()
    {
        Console.SetOut(output);
        Scenes.Start();
    }

    public void Dispose() => Console.SetOut(console);

    protected int Printed(string text) => output.ToString().Split('\n').Count(line => line.Contains(text));

    protected static void Run(float seconds)
    {
        Input.SetKeys(new KeyCode[0]);
        for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Frame(1f / 60);
    }

    /// <summary>Holds the keys for a frame, then releases them for a frame.</summary>
    protected static void Press(params KeyCode[] keys)
    {
        Input.SetKeys(keys);
        Engine.Frame(1f / 60);
        Run(1f / 60);
    }

    protected static void Click(string button) => GameObject.Find(button).GetComponent<Button>().onClick.Invoke();

    /// <summary>Loads a scene from the menu; its scripts start on the next frame.</summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame(1f / 60);
    }

    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static GameObject Player => GameObject.Find("Player");
    protected static PlayerStateSystem States => Player.GetComponent<PlayerStateSystem>();
    protected static bool IsGameOver => GameManager.Instance.IsGameOver();
    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
}
