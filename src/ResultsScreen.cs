/*
 * Builds the end-of-run results screen entirely in code when the scene starts, reading counters
 * from GameSession.I. Start derives total answers, an accuracy percentage and elapsed seconds, and
 * logs one metrics event. It then builds an overlay canvas with a framed panel, two badge icons
 * drawn pixel by pixel, six label/value rows, a closing message and two buttons, all through
 * UIKit. The accuracy percentage chooses the star count, which sets both the badge metal and the
 * message. Play Again clears the session before reloading the first scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Pantalla de resultados.
/// </summary>
public class ResultsScreen : MonoBehaviour
{
    /// <summary>
    /// GoToMenu loads this only when Application.CanStreamedLevelBeLoaded accepts it; otherwise the
    /// button does nothing.
    /// </summary>
    public string menuScene = "Menu";
    public string firstScene = "C01_Intro";

    private void Start()
    {
        // Restores normal time speed so that Time.time and any scaled animation advance on this
        // screen whatever scale the previous scene left.
        Time.timeScale = 1f;
        GameSession g = GameSession.I;

        int total = g.CorrectAnswers + g.WrongAnswers;
        // Integer percentage, rounded: 7 correct of 9 gives 77.78, shown as 78. With no answers at
        // all it is 0 rather than a division by zero.
        int percent = total > 0 ? Mathf.RoundToInt(100f * g.CorrectAnswers / total) : 0;
        // Elapsed run time on the same scaled clock as GameSession.StartTime, so both must come
        // from Time.time.
        float seconds = Time.time - g.StartTime;

        // Records the answer count, whether accuracy reached the 70% pass mark, and the seconds
        // taken.
        MetricsLogger.Log("DEMO_COMPLETA", total, percent >= 70, seconds);

        // Sorting order 10 draws this overlay canvas above canvases with a lower order.
        RectTransform ui = UIKit.Canvas(transform, "Resultados", 10);

        UIKit.Stretch(UIKit.Box(ui, "Fondo", new Color32(26, 18, 32, 255)));
        RectTransform panel = UIKit.Framed(ui, "Panel", new Vector2(0, 20f), new Vector2(700f, 430f));

        TMPro.TextMeshProUGUI title = UIKit.Text(panel, "YOU WIN, DETECTIVE!", 36f, UIKit.Gold, TMPro.TextAlignmentOptions.Top);
        // Moves the title's top edge 16 units down from the panel's top.
        title.rectTransform.offsetMax = new Vector2(0, -16f);
        title.fontStyle = TMPro.FontStyles.Bold;

        // 3 estrellas = oro; 2 = plata; 1 = bronce.
        int stars = percent >= 90 ? 3 : percent >= 70 ? 2 : 1;
        // Worked cases: 95% gives 3 stars, GOLD; 75% gives 2, SILVER; 50% gives 1, BRONZE. A run
        // with no answers (0%) also gives 1.
        string material = stars == 3 ? "GOLD" : stars == 2 ? "SILVER" : "BRONZE";
        string badge = "(" + stars + "/3) " + material + " BADGE";
        Sprite insignia = Badge(stars);
        // Icon anchors at the panel's left-middle, so x 64 and x 636 mirror each other inside the
        // 700-wide panel, 168 above centre.
        UIKit.Icon(panel, insignia, new Vector2(64f, 168f), 72f);
        UIKit.Icon(panel, insignia, new Vector2(636f, 168f), 72f);

        string words = percent >= 90 ? "Excellent, Detective!"
                     : percent >= 70 ? "Great job, Detective!"
                     : "Good try! Play again to improve.";

        // Rows sit 38 units apart, from y 120 down to y -70, all relative to the panel centre.
        Row(panel, "Points", g.Score.ToString(), 120f);
        Row(panel, "Correct answers", g.CorrectAnswers + " / " + total, 82f);
        Row(panel, "Accuracy", percent + "%  " + badge, 44f);
        // Minutes and zero-padded seconds: 125.7 s shows as 2:05.
        Row(panel, "Time", (Mathf.FloorToInt(seconds / 60f) + ":" + Mathf.FloorToInt(seconds % 60f).ToString("00")), 6f);
        Row(panel, "Clues found", g.ClueNames.Count.ToString(), -32f);
        // Shows a dash when no achievement was earned.
        Row(panel, "Achievements", g.Achievements.Count > 0 ? string.Join(", ", g.Achievements) : "-", -70f);

        // Placed before parenting; SetParent with worldPositionStays false keeps these anchored
        // values.
        RectTransform message = UIKit.Place(
            new GameObject("Mensaje", typeof(RectTransform)).GetComponent<RectTransform>(),
            new Vector2(0.5f, 0.5f), new Vector2(0f, -122f), new Vector2(620f, 36f));
        message.SetParent(panel, false);
        TMPro.TextMeshProUGUI res = UIKit.Text(message, words, 22f, UIKit.Orange, TMPro.TextAlignmentOptions.Center);
        res.fontStyle = TMPro.FontStyles.Bold;

        Button playAgain = UIKit.Button(ui, "Play Again", UIKit.LoadIcon("jugar"), new Vector2(-140f, -230f), new Vector2(240f, 48f), PlayAgain);
        UIKit.Button(ui, "Main Menu", UIKit.LoadIcon("salir"), new Vector2(140f, -230f), new Vector2(240f, 48f), GoToMenu);
        // Gives Play Again the initial selection so keyboard navigation starts there.
        playAgain.Select();
    }

    /// <summary>
    /// Insignia pixel art proceduralmente para los resultados.
    /// </summary>
    private static Sprite Badge(int starCount)
    {
        // Metal tint for 3, 2 or any other star count.
        Color32 metal = starCount == 3 ? new Color32(201, 162, 77, 255)
                      : starCount == 2 ? new Color32(190, 196, 204, 255)
                      : new Color32(176, 112, 64, 255);
        // Darker metal for the outer ring, blended 35% toward the navy outline colour.
        Color32 metalDark = Color32.Lerp(metal, new Color32(26, 18, 32, 255), 0.35f);
        Color32 navy = new Color32(26, 18, 32, 255);
        Color32 cream = UIKit.Cream;
        Color32 teal = UIKit.Teal;
        Color32 tealDark = UIKit.TealDark;
        Color32 clear = new Color32(0, 0, 0, 0);

        const int s = 32;
        Texture2D tex = new Texture2D(s, s, TextureFormat.RGBA32, false);
        // Point filtering keeps the 32×32 pixels sharp when scaled up.
        tex.filterMode = FilterMode.Point;
        Color32[] px = new Color32[s * s];
        // Centred between columns 15 and 16. In texture coordinates row 0 is the bottom, so y 19.5
        // raises the medal and leaves the lower rows for the ribbons.
        Vector2 centre = new Vector2(15.5f, 19.5f);

        for (int y = 0; y < s; y++)
        {
            for (int x = 0; x < s; x++)
            {
                Vector2 p = new Vector2(x, y);
                float d = Vector2.Distance(p, centre);

                Color32 c = clear;

                if (y < 12)
                {
                    // Banderas dobladas en punta debajo de la medalla.
                    if (((x >= 9 && x <= 13) || (x >= 18 && x <= 22)) && !(y < 3 && (x == 11 || x == 20)))
                    {
                        // The outer columns of each strip get the darker teal edge.
                        c = (x == 9 || x == 13 || x == 18 || x == 22) ? tealDark : teal;
                    }
                }

                // Contorno oscuro; luego anillo metálico oscuro alrededor del centro metálico.
                if (d <= 12.5f) { c = navy; }
                if (d <= 11.3f) { c = (d > 9.3f) ? metalDark : metal; }

                // Estrella.
                Vector2 rel = p - centre;
                // Shifting by π/2 makes angle 0 point straight up, so one of the five lobes from
                // cos(5·ang) faces upward.
                float ang = Mathf.Atan2(rel.y, rel.x) - Mathf.PI / 2f;
                float shape = (Mathf.Cos(ang * 5f) + 1f) / 2f;
                // Star radius runs from 3 between points to 8 at the tips. Straight up gives shape
                // 1 and radius 8, while halfway between tips gives shape 0 and radius 3. The
                // fourth power narrows the tips.
                float starR = Mathf.Lerp(3f, 8f, Mathf.Pow(shape, 4f));
                if (d <= starR) { c = cream; }

                // Row-major index matching SetPixels32's bottom-up layout.
                px[y * s + x] = c;
            }
        }

        tex.SetPixels32(px);
        tex.Apply();
        // Full-texture sprite with a centred pivot at 16 pixels per unit.
        return Sprite.Create(tex, new Rect(0, 0, s, s), new Vector2(0.5f, 0.5f), 16f);
    }

    /// <summary>
    /// Builds a 600×34 row centred at height y. The label spans x 0–270 (offsetMax -330) and the
    /// bold value spans x 280–600, leaving a 10-unit gap.
    /// </summary>
    private static void Row(RectTransform panel, string label, string value, float y)
    {
        RectTransform row = UIKit.Place(
            new GameObject(label, typeof(RectTransform)).GetComponent<RectTransform>(),
            new Vector2(0.5f, 0.5f), new Vector2(0, y), new Vector2(600f, 34f));
        row.SetParent(panel, false);

        RectTransform l = UIKit.Text(row, label, 21f, UIKit.Teal, TMPro.TextAlignmentOptions.Left).rectTransform;
        l.offsetMax = new Vector2(-330f, 0);
        RectTransform v = UIKit.Text(row, value, 21f, UIKit.Cream, TMPro.TextAlignmentOptions.Left).rectTransform;
        v.offsetMin = new Vector2(280f, 0);
        v.GetComponent<TMPro.TextMeshProUGUI>().fontStyle = TMPro.FontStyles.Bold;
    }

    private void PlayAgain()
    {
        // Clears session counters before the load so the new run does not inherit this run's
        // score, answers or clues.
        GameSession.I.ResetAll();
        SceneManager.LoadScene(firstScene);
    }

    private void GoToMenu()
    {
        // Skips the load when the scene is not available to load.
        if (Application.CanStreamedLevelBeLoaded(menuScene))
        {
            SceneManager.LoadScene(menuScene);
        }
    }
}
