using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Menú de pausa: Escape detiene el juego (timeScale 0) y muestra el panel;
/// Escape otra vez o Resume lo reanuda, Quit cierra el juego. GameUI adds it
/// to its own object, and every input check asks Paused.
/// </summary>
public class PauseMenu : MonoBehaviour
{
    public static bool Paused { get; private set; }

    GameObject panel;

    void Update()
    {
        if (Keyboard.current == null || !Keyboard.current.escapeKey.wasPressedThisFrame) return;
        // The journal owns Esc while it is open, and on the frame it closed.
        if (ClueJournal.Open || ClueJournal.ClosedFrame == Time.frameCount) return;
        SetPaused(!Paused);
    }

    void SetPaused(bool on)
    {
        if (panel == null) Build();
        Paused = on;
        Time.timeScale = on ? 0f : 1f;
        panel.SetActive(on);
    }

    void Build()
    {
        // Sort order 70 draws the menu above the journal (65) and the game UI (50).
        var canvas = UIKit.Canvas(transform, "Pausa", 70);
        var veil = UIKit.Stretch(UIKit.Box(canvas, "Oscuro", new Color(0f, 0f, 0f, 0.6f)));
        panel = veil.gameObject;

        var box = UIKit.Framed(veil, "Panel", Vector2.zero, new Vector2(380f, 280f));
        var title = UIKit.Text(box, "PAUSED", 34, UIKit.Gold, TextAlignmentOptions.Top);
        title.rectTransform.offsetMax = new Vector2(0f, -20f);
        title.fontStyle = FontStyles.Bold;

        UIKit.Button(box, "Resume", UIKit.LoadIcon("jugar"), new Vector2(0f, 0f), new Vector2(240f, 48f), () => SetPaused(false));
        UIKit.Button(box, "Quit", UIKit.LoadIcon("salir"), new Vector2(0f, -70f), new Vector2(240f, 48f), Application.Quit);
    }

    void OnDestroy()
    {
        // Paused is static and would otherwise outlive the scene that held the menu, and the next
        // scene would start with time stopped and no menu to resume it.
        if (Paused) Time.timeScale = 1f;
        Paused = false;
    }
}
