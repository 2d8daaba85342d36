using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Object = UnityEngine.Object;

// Does Unity's part: boots the stand-in, registers the scenes, loads the first one, then
// plays one command a line from standard input and prints the screen after each.
Host.Boot(typeof(GameUI).Assembly);
Scenes.Register();
bool quit = false;
// Setting quit ends the loop, and it keeps the screen from being printed after the game quits.
Application.quitting += () => { quit = true; Console.WriteLine("The game quits."); };
SceneManager.LoadScene(args.Length > 0 ? args[0] : Scenes.Title);
Host.Run(1f);
Console.WriteLine(ScreenText.Show());

string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    // The line splits into at most two words, the command and the rest, so 'click Start game'
    // gives 'click' and 'Start game'.
    string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    if (Console.IsInputRedirected) Console.WriteLine("> " + line.Trim());
    string rest = words.Length > 1 ? words[1].Trim() : "";
    // Commands other than wait and hold are followed by two seconds of frames, which is 120
    // frames.
    float seconds = 2f;
    switch (words[0].ToLowerInvariant())
    {
        case "wait":
            // The number is parsed with the invariant culture, so '0.5' works in any locale. Run
            // always takes at least one frame, so 'wait 0' still runs one.
            seconds = float.Parse(rest, CultureInfo.InvariantCulture);
            break;
        case "hold":
            string[] held = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // The command needs a known key and a number of seconds. For example, 'hold d 1.5'
            // holds D through round(1.5 × 60) = 90 frames before releasing it, and one more frame
            // follows.
            if (held.Length != 2 || ScreenText.KeyNamed(held[0]) is not Key key) { Console.WriteLine("usage: hold KEY SECONDS"); continue; }
            Host.Hold(key);
            Host.Run(float.Parse(held[1], CultureInfo.InvariantCulture));
            Host.Release(key);
            seconds = 1f / 60f;
            break;
        case "click":
            // With no label, the click has no target. A label that matches no visible,
            // interactable button prints a message and runs no frames.
            Button target = rest.Length == 0 ? null : ScreenText.ButtonLabelled(rest);
            if (rest.Length > 0 && target == null) { Console.WriteLine($"no button '{rest}' on screen"); continue; }
            Host.Click(target);
            break;
        case "load":
            SceneManager.LoadScene(rest);
            break;
        default:
            if (ScreenText.KeyNamed(words[0]) is not Key pressed) { Console.WriteLine($"unknown command '{line.Trim()}'"); continue; }
            Host.Press(pressed);
            break;
    }
    Host.Run(seconds);
    if (!quit) Console.WriteLine(ScreenText.Show());
}

/// <summary>What a player would see: the visible texts as far as they are typed, the buttons,
/// the bars, the sprites and Enedina.</summary>
public static class ScreenText
{
    static readonly Dictionary<string, Key> Keys = new Dictionary<string, Key>
    {
        ["e"] = Key.E, ["space"] = Key.Space, ["enter"] = Key.Enter, ["esc"] = Key.Escape, ["tab"] = Key.Tab,
        ["r"] = Key.R, ["1"] = Key.Digit1, ["2"] = Key.Digit2, ["3"] = Key.Digit3, ["a"] = Key.A, ["d"] = Key.D,
        ["left"] = Key.LeftArrow, ["right"] = Key.RightArrow,
    };

    public static Key? KeyNamed(string name) => Keys.TryGetValue(name.ToLowerInvariant(), out var key) ? key : null;

    public static string Show()
    {
        var lines = new List<string> { $"--- {SceneManager.GetActiveScene().name}  {Time.timeSinceLevelLoad:0.0} s ---" };
        foreach (var text in Object.FindObjectsByType<TMP_Text>(FindObjectsSortMode.None))
        {
            // Texts inside a button are left out here because they make up that button's label.
            if (!Visible(text) || text.GetComponentInParent<Button>() != null) continue;
            string typed = Typed(text);
            if (typed.Length > 0) lines.Add("  " + typed.Replace("\n", " / "));
        }
        var buttons = Object.FindObjectsByType<Button>(FindObjectsSortMode.None).Where(Visible)
            .Select(b => "[" + Label(b) + (b.interactable ? "]" : " (off)]")).ToArray();
        if (buttons.Length > 0) lines.Add("  buttons: " + string.Join(" ", buttons));
        foreach (var bar in Object.FindObjectsByType<Image>(FindObjectsSortMode.None))
            if (bar.type == Image.Type.Filled && Visible(bar)) lines.Add($"  bar {bar.fillAmount:0%}");
        var sprites = Object.FindObjectsByType<SpriteRenderer>(FindObjectsSortMode.None).Where(s => s.enabled && s.sprite != null)
            .Select(s => $"{s.name} ({s.transform.position.x:0.0})").ToArray();
        if (sprites.Length > 0) lines.Add("  sprites: " + string.Join(", ", sprites));
        var player = Object.FindFirstObjectByType<PlayerPlatformer>();
        if (player != null)
            lines.Add($"  Enedina x={player.transform.position.x:0.00} {player.GetComponent<Animator>().state}{(player.enabled ? "" : " (frozen)")}");
        return string.Join("\n", lines);
    }

    /// <summary>The active, interactable button on screen whose label is this.</summary>
    public static Button ButtonLabelled(string label) =>
        Object.FindObjectsByType<Button>(FindObjectsSortMode.None)
            .FirstOrDefault(b => Visible(b) && b.interactable && string.Equals(Label(b), label, StringComparison.OrdinalIgnoreCase));

    static string Label(Button b) => string.Join(" ", b.GetComponentsInChildren<TMP_Text>().Select(t => t.GetParsedText().Trim()));

    static string Typed(TMP_Text t)
    {
        string s = t.GetParsedText();
        // The text is cut at maxVisibleCharacters, so text that is revealed letter by letter
        // prints only as far as it has been typed. A negative count gives nothing, and a count
        // past the end gives the whole text.
        return s.Substring(0, Math.Min(s.Length, Math.Max(0, t.maxVisibleCharacters))).Trim();
    }

    /// <summary>Enabled and drawn with some alpha through its canvas groups.</summary>
    static bool Visible(Behaviour b)
    {
        if (!b.isActiveAndEnabled) return false;
        float alpha = b is Graphic g ? g.color.a : 1f;
        // The alpha of every canvas group from the object up to the root is multiplied in. For
        // example, a group at 0.5 over a text of alpha 0.5 gives 0.25.
        for (var t = b.transform; t != null; t = t.parent)
        {
            var group = t.GetComponent<CanvasGroup>();
            if (group != null) alpha *= group.alpha;
        }
        return alpha > 0.02f;
    }
}
