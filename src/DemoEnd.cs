using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// End of the demo: hides the mission chrome and shows the end card, then
/// R returns to the title scene while the card is visible. Esc quits at any time.
/// </summary>
public class DemoEnd : MonoBehaviour
{
    public GameObject endPanel;
    [Tooltip("Objetos que se ocultan al terminar, por ejemplo el texto del objetivo.")]
    public GameObject[] hideOnEnd;
    public ScreenFader fader;

    public string titleScene = "Titulo";

    void Start()
    {
        // The card stays hidden until Show is called.
        if (endPanel != null) endPanel.SetActive(false);
    }

    public void Show()
    {
        // Hide mission/progress chrome so the final card reads clean.
        foreach (var go in hideOnEnd) if (go != null) go.SetActive(false);
        if (endPanel != null) endPanel.SetActive(true);
        // Time.timeSinceLevelLoad counts seconds since this scene loaded, shown rounded to a whole
        // number.
        Debug.Log("[METRIC LOG] Demo completada en " + Time.timeSinceLevelLoad.ToString("0") + "s");
    }

    void Update()
    {
        // Esc quits the application; R returns to the title once the end card is shown.
        if (KeyDown(true)) { Application.Quit(); return; }
        // R is honoured only while the end card is active.
        if (endPanel != null && endPanel.activeSelf && KeyDown(false))
        {
            // Fades out when a fader is assigned; otherwise it loads the title directly.
            if (fader != null) fader.FadeToScene(titleScene);
            else SceneManager.LoadScene(titleScene);
        }
    }

    static bool KeyDown(bool escape)
    {
        var kb = Keyboard.current;
        if (kb == null) return false;
        return escape ? kb.escapeKey.wasPressedThisFrame : kb.rKey.wasPressedThisFrame;
    }
}
