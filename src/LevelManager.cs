using System.Collections;
using UnityEngine;

/// <summary>
/// Un nivel: claqueta, misión, contador de pistas y logro al completarlo.
/// Placed once in each level scene. Choosing a preset fills the mission fields
/// from ClueLibrary; Personalizado keeps the inspector values.
/// </summary>
public class LevelManager : MonoBehaviour
{
    const string Speaker = "ENEDINA";

    public static LevelManager Current { get; private set; }

    public LevelId preset = LevelId.Personalizado;

    [Header("Claqueta")]
    public string levelNumber = "LEVEL 1";
    public string levelTitle = "";

    [Header("Misión")]
    public string mission = "";
    [TextArea] public string[] introLines;
    public string counterLabel = "Clues";
    public int totalClues = 3;

    [Header("Al completar")]
    [TextArea] public string[] completeLines;
    public string achievementName = "";
    [TextArea] public string achievementText = "";
    [Tooltip("Misión después de completar el nivel (vacío = sin misión).")]
    public string afterObjective = "";

    int found;

    void Awake()
    {
        Current = this;
        // Applied in Awake, as Clue does, so the preset is in place before anything reads it.
        if (preset != LevelId.Personalizado) ClueLibrary.Apply(this);
    }

    void OnDestroy()
    {
        if (Current == this) Current = null;
    }

    IEnumerator Start()
    {
        GameUI ui = GameUI.I;
        ui.SetCounter(counterLabel, 0, totalClues);
        yield return ui.Banner(levelNumber, levelTitle);
        yield return ui.ShowLines(Speaker, introLines);
        ui.SetObjective(mission);
    }

    /// <summary>Called by each counted clue once it is done.</summary>
    public void ClueFound()
    {
        found++;
        GameUI.I.SetCounter(counterLabel, found, totalClues);
        if (found == totalClues) StartCoroutine(Complete());
    }

    IEnumerator Complete()
    {
        GameUI ui = GameUI.I;
        yield return ui.ShowLines(Speaker, completeLines);
        GameSession.I.AddAchievement(achievementName);
        ui.Toast($"ACHIEVEMENT  {achievementName}: {achievementText}", true);
        ui.SetObjective(afterObjective);
    }
}
