using System;
using System.IO;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityStandIn;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is one world per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the stand-in with the example's scenes for each test and records what the game prints.</summary>
public abstract class Play : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter Log = new StringWriter();
    /// <summary>Whether the game asked to quit.</summary>
    protected bool Quit;

    protected Play()
    {
        Console.SetOut(Log);
        Host.Boot(typeof(GameUI).Assembly);
        Scenes.Register();
        GameSession.I.ResetAll();
        Application.quitting += () => Quit = true;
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
    protected static PlayerPlatformer Player => Object.FindFirstObjectByType<PlayerPlatformer>();

    /// <summary>Frames until done, for at most the given seconds.</summary>
    protected static void RunUntil(Func<bool> done, float seconds = 5f)
    {
        for (int i = 0; i < seconds * 60f && !done(); i++) Host.Frame();
    }

    /// <summary>Closes that many lines of dialogue, each once it is typed out (the hint shows a
    /// frame early when the box opens, so it is read again a frame later).</summary>
    protected static void Lines(int count)
    {
        for (int i = 0; i < count; i++)
        {
            RunUntil(() => Screen.Contains("SPACE  >"));
            Host.Frame();
            RunUntil(() => Screen.Contains("SPACE  >"));
            Tap(Key.Space, 0.05f);
        }
    }

    /// <summary>Loads a level and plays its banner and intro lines.</summary>
    protected static void Enter(string level, int introLines)
    {
        Load(level);
        Lines(introLines);
    }

    /// <summary>Walks Enedina to x, holding D or A.</summary>
    protected static void WalkTo(float x)
    {
        float dir = Math.Sign(x - Player.transform.position.x);
        var key = dir > 0 ? Key.D : Key.A;
        Host.Hold(key);
        RunUntil(() => dir * (x - Player.transform.position.x) < 0.01f, 10f);
        Host.Release(key);
        Host.Frame();
    }

    /// <summary>Walks to the object at x and presses E.</summary>
    protected static void Examine(float x)
    {
        WalkTo(x);
        Tap(Key.E, 0.6f);
    }

    /// <summary>Plays the clue at x with lines before and after the right answer.</summary>
    protected static void Solve(float x, int before, Key right, int after)
    {
        Examine(x);
        Lines(before);
        Answer(right);
        Lines(after);
    }

    /// <summary>Picks an option once the question is up.</summary>
    protected static void Answer(Key option)
    {
        RunUntil(() => Screen.Contains("ENGLISH DETECTIVE"));
        Tap(option, 0.4f);
    }
}
