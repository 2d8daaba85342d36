using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// La partida del jugador: puntos, energía, respuestas, pistas y logros.
/// One session a run, kept across scene loads because it is a plain class
/// behind the static I, not a scene object.
/// </summary>
public class GameSession
{
    /// <summary>Energy at the start of a run, and what Ask gives back to a tired Enedina.</summary>
    public const int StartEnergy = 3;

    private static GameSession instance;
    public static GameSession I => instance ??= new GameSession();

    /// <summary>Raised on every change of score, energy, clues or achievements.</summary>
    public event System.Action Changed;

    public int Score { get; private set; }
    public int Energy { get; private set; }
    public int CorrectAnswers { get; set; }
    public int WrongAnswers { get; set; }
    public float StartTime { get; private set; }

    // ClueNames and ClueDescriptions are filled together, so one index reads both.
    public readonly List<string> ClueNames = new List<string>();
    public readonly List<string> ClueDescriptions = new List<string>();
    public readonly List<string> Achievements = new List<string>();

    private GameSession()
    {
        ResetAll();
    }

    public void AddScore(int amount)
    {
        Score += amount;
        Changed?.Invoke();
    }

    public void AddEnergy(int amount)
    {
        Energy += amount;
        Changed?.Invoke();
    }

    public void AddClue(string name, string description)
    {
        ClueNames.Add(name);
        ClueDescriptions.Add(description);
        Changed?.Invoke();
    }

    public void AddAchievement(string name)
    {
        Achievements.Add(name);
        Changed?.Invoke();
    }

    /// <summary>A new run: every value back to its start, timed from now.</summary>
    public void ResetAll()
    {
        Score = 0;
        Energy = StartEnergy;
        CorrectAnswers = 0;
        WrongAnswers = 0;
        ClueNames.Clear();
        ClueDescriptions.Clear();
        Achievements.Clear();
        StartTime = Time.time;
        Changed?.Invoke();
    }
}
