using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// Pantalla de inicio. Cualquier tecla inicia el juego y Escape cierra la
/// aplicación.
/// </summary>
public class TitleScreen : MonoBehaviour
{
    [Tooltip("Nombre exacto de la escena del juego.")]
    public string gameScene = "Cuarto";

    public TMP_Text pressKeyText;
    public ScreenFader fader;

    /// <summary>
    /// Once set, this flag is never cleared. It stops a second load, and stops Escape from working,
    /// while the fade is running.
    /// </summary>
    private bool starting;

    private void Update()
    {
        if (pressKeyText != null)
        {
            // Parpadeo lento para indicar que la pantalla espera al jugador.
            pressKeyText.alpha = 0.25f + 0.75f * Mathf.PingPong(Time.time * 1.2f, 1f);
        }

        if (starting) { return; }
        // Prioridad: primero Escape para que nunca quede atrapado el jugador.
        if (QuitPressed())
        {
            Application.Quit();
            return;
        }

        // Escape also counts as any key, so the quit check has to come first.
        if (AnyKeyPressed())
        {
            starting = true;
            if (fader != null)
            {
                fader.FadeToScene(gameScene);
            }
            else
            {
                SceneManager.LoadScene(gameScene);
            }
        }
    }

    private static bool QuitPressed()
    {
        return Keyboard.current != null && Keyboard.current.escapeKey.wasPressedThisFrame;
    }

    private static bool AnyKeyPressed()
    {
        // Each device may be absent, so null counts as not pressed.
        bool anyKey = Keyboard.current != null && Keyboard.current.anyKey.wasPressedThisFrame;
        bool click  = Mouse.current != null && Mouse.current.leftButton.wasPressedThisFrame;
        return anyKey || click;
    }
}
