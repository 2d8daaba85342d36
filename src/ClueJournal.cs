using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Journal for everything Enedina has found so far, and her achievements.
///
/// Open/close: press TAB (ESC also closes it). While open it locks the game UI
/// so walking/interaction stop; it stays out of the way while the pause menu is open.
/// Filled live from GameSession, so it shows every clue the player found this run.
/// </summary>
public class ClueJournal : MonoBehaviour
{
    public static bool Open { get; private set; }

    /// <summary>Frame the journal last closed (-1 if never), so other input
    /// handlers can ignore the same key press that closed the journal.</summary>
    public static int ClosedFrame = -1;

    RectTransform canvas;
    GameObject root;
    TextMeshProUGUI body;

    void Update()
    {
        if (PauseMenu.Paused) return; // never fight the pause menu for input ownership

        // Closing is checked first and returns, so the same TAB press cannot reopen the journal
        // this frame.
        if (Open && (TabPressed() || EscPressed())) { SetOpen(false); return; }
        // Opening is refused while the UI is busy, for example during a clue dialogue.
        if (!Open && TabPressed() && !GameUI.I.Busy) SetOpen(true);
    }

    void SetOpen(bool on)
    {
        // The UI is built lazily on first use.
        if (root == null) Build();
        Open = on;
        if (!on) ClosedFrame = Time.frameCount;
        root.SetActive(on);
        // Lock on open, Unlock on close, so each open pairs with exactly one close.
        if (on) { Refresh(); GameUI.I.Lock(); }
        else GameUI.I.Unlock();
    }

    void Refresh()
    {
        var s = GameSession.I;
        var sb = new StringBuilder();

        if (s.ClueNames.Count == 0)
            sb.Append("<color=#7CB8AE>No clues yet. Explore and press E near objects.</color>\n");
        // ClueNames and ClueDescriptions are read by the same index, so both lists must stay the
        // same length.
        for (int i = 0; i < s.ClueNames.Count; i++)
        {
            sb.Append("<color=#C9A24D>").Append(i + 1).Append(". ").Append(s.ClueNames[i]).Append("</color>\n");
            sb.Append("<size=85%>").Append(s.ClueDescriptions[i]).Append("</size>\n\n");
        }

        sb.Append("<color=#EE8A3A>ACHIEVEMENTS</color>\n");
        if (s.Achievements.Count == 0)
            sb.Append("<size=85%>-</size>");
        else
            sb.Append("<size=85%>").Append(string.Join("   ", s.Achievements)).Append("</size>");

        body.text = sb.ToString();
    }

    // ---------------------------------------------------------------------
    // Construction
    // ---------------------------------------------------------------------
    void Build()
    {
        // Sort order 65 decides which overlays draw above or below the journal.
        canvas = UIKit.Canvas(transform, "Diario", 65);
        var veil = UIKit.Stretch(UIKit.Box(canvas, "Oscuro", new Color(0f, 0f, 0f, 0.55f)));
        root = veil.gameObject;

        var panel = UIKit.Framed(veil, "Panel", Vector2.zero, new Vector2(620f, 440f));

        var title = UIKit.Text(panel, "CLUE JOURNAL", 30, UIKit.Gold, TextAlignmentOptions.Top);
        title.rectTransform.offsetMax = new Vector2(0f, -16f);
        title.fontStyle = FontStyles.Bold;

        body = UIKit.Text(panel, "", 18, UIKit.Cream, TextAlignmentOptions.TopLeft);
        body.rectTransform.offsetMin = new Vector2(34f, 44f);
        body.rectTransform.offsetMax = new Vector2(-34f, -66f);
        // Long journals are cut with an ellipsis; there is no scrolling.
        body.overflowMode = TextOverflowModes.Ellipsis;

        var close = UIKit.Text(panel, "TAB  close", 14, UIKit.Teal, TextAlignmentOptions.Bottom);
        close.rectTransform.offsetMin = new Vector2(0f, 14f);
    }

    void OnDestroy()
    {
        // Open is static and would otherwise stay true after this object is destroyed, for example
        // on a scene change. GameUI is not unlocked here.
        if (Open) Open = false;
    }

    static bool TabPressed() =>
        Keyboard.current != null && Keyboard.current.tabKey.wasPressedThisFrame;
    static bool EscPressed() =>
        Keyboard.current != null && Keyboard.current.escapeKey.wasPressedThisFrame;
}
