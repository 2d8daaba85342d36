using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;

/// <summary>
/// A clue object placed on a level. Collecting it reports to the level's
/// LevelManager (when it counts as a clue).
///
/// Interaction flow for one clue object:
///   1. Player gets near, presses E.
///   2. Enedina reacts to it (the "before" lines).
///   3. A multiple choice question (the "decision, not a donation" rule).
///   4. Correct answer: her "after" lines, clue saved, points, next objective.
/// Every content string is scene-editable so the team can design levels
/// without code changes.
/// </summary>
public class Clue : MonoBehaviour
{
    [Tooltip("Elige la pista y al dar Play se llenan solos todos los textos (están en ClueLibrary.cs). Deja 'Personalizada' para escribirlos tú abajo.")]
    public ClueId preset = ClueId.Personalizada;
    [Header("Pista")]
    public string clueName = "The Camera";
    [Tooltip("Descripción corta en inglés para el diario de pistas.")]
    [TextArea] public string description = "Enedina's camera. She uses it to make videos.";
    public bool countsAsClue = true;
    public int points = 10;

    [Header("Diálogos (personaje: Enedina)")]
    public string speaker = "ENEDINA";
    [Tooltip("Lo que dice después de acertar.")]
    [TextArea] public string[] after = { "This is my camera.", "I use it to make videos." };
    [Tooltip("Lo que dice al encontrarla, antes de la pregunta. Puede ir vacío.")]
    [TextArea] public string[] before;

    [Header("Pregunta de inglés")]
    public bool hasQuestion = true;
    public GameUI.Question question = new GameUI.Question();

    [Header("Al terminar")]
    [Tooltip("Ocultar el objeto al recogerlo (para las hojas del guion).")]
    public bool hideWhenDone;
    [Tooltip("Nuevo texto de misión (vacío = no cambia).")]
    public string nextObjective = "";
    [Tooltip("Enedina se pone de espaldas mientras habla (objetos de la pared: póster, foto).")]
    public bool lookBack;
    public UnityEvent onDone;

    public string promptText = "Press E to interact";

    public bool Done { get; private set; }
    bool near;
    bool running;

    void Awake()
    {
        // Runs in Awake, so the preset overwrites the inspector strings before any interaction.
        if (preset != ClueId.Personalizada) ClueLibrary.Apply(this);
    }

    void Update()
    {
        // Only one run at a time, never after Done, and not while another dialogue or the journal
        // holds the UI.
        if (!near || Done || running || GameUI.I.Busy) return;
        if (GameUI.InteractPressed()) StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        running = true;
        GameUI ui = GameUI.I;
        ui.HidePrompt();

        // Enedina pauses to look at the clue.
        var player = Object.FindFirstObjectByType<PlayerPlatformer>();
        if (player != null) player.PlayInteract(0.75f);

        // Locked until the Unlock below. Run has no early exit, so each Lock gets exactly one
        // Unlock.
        ui.Lock();
        ui.PlayPickup();
        yield return new WaitForSeconds(0.5f);

        // Objects on the back wall (posters, photos): she turns around.
        if (lookBack && player != null) player.HoldPose("Back");

        // 1) She notices the clue and reacts to it.
        yield return ui.ShowLines(speaker, before);

        // 2) Multiple choice question.
        if (hasQuestion) yield return ui.Ask(question);

        // 3) Reward and story beat after success.
        yield return ui.ShowLines(speaker, after);
        // Set before the rewards, so re-entering the trigger no longer shows the prompt.
        Done = true;
        if (countsAsClue)
        {
            // Clue, score and toast only for counted clues. A non-counting object like the desk
            // gives nothing.
            GameSession.I.AddClue(clueName, description);
            GameSession.I.AddScore(points);
            ui.Toast($"+{points}  {clueName}", true);
        }
        if (!string.IsNullOrEmpty(nextObjective)) ui.SetObjective(nextObjective);
        if (hideWhenDone)
            foreach (var s in GetComponentsInChildren<SpriteRenderer>())
                s.enabled = false;

        // The pose is released before unlocking, so the player regains control facing normally.
        if (lookBack && player != null) player.ReleasePose();
        ui.Unlock();
        running = false;

        // Level bookkeeping (only actual clue pieces count toward it,
        // e.g. not the desk).
        if (countsAsClue && LevelManager.Current != null) LevelManager.Current.ClueFound();
        onDone?.Invoke();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("Player")) return;
        near = true;
        // After Done the player still gets near, but no prompt or sound.
        if (!Done)
        {
            GameUI.I.ShowPrompt(promptText);
            GameUI.I.PlayNear();
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (!other.CompareTag("Player")) return;
        near = false;
        // Uses the null-checked Current, unlike the direct GameUI.I calls elsewhere.
        if (GameUI.Current != null) GameUI.Current.HidePrompt();
    }
}
