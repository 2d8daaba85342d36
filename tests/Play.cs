using System;
using System.IO;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityStandIn;
using Xunit;

// The engine stand-in is one world per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the stand-in with the example's scenes for each test and records what the game prints.</summary>
public abstract class Play : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter Log = new StringWriter();

    protected Play()
    {
        Console.SetOut(Log);
        Host.Boot(typeof(GameUI).Assembly);
        Scenes.Register();
        GameSession.I.ResetAll();
    }

    public void Dispose() => Console.SetOut(console);

    protected static void Load(string scene, float seconds = 1f)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        Host.Run(seconds);
    }

    protected static void Tap(Key key, float seconds = 0.5f)
    {
        Host.Press(key);
        Host.Run(seconds);
    }

    protected static string Screen => ScreenText.Show();
    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
}
