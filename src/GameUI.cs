/*
 * Builds the whole game interface in code and runs the timed sequences drawn on it: the HUD, the
 * interaction prompt, short notices, typewriter dialogue, multiple-choice questions, a
 * clapperboard title card and a black screen fade. One instance is kept in a static field. `I`
 * finds or creates it, and `Awake` builds the canvas, subscribes to the session's `Changed` event
 * and adds the pause menu and clue journal to the same object. Dialogue, questions and scene loads
 * call `Lock` and `Unlock` around their work so the player stays frozen while they run. Input
 * polling waits an extra frame at key points so one key press is never read twice.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Interfaz global del juego, construida por código y estilo pixel art.
/// Se crea sola la primera vez que un script la pide. Incluye la claqueta,
/// diálogos con máquina de escribir y preguntas con clicks.
/// </summary>
public class GameUI : MonoBehaviour
{
    /// <summary>
    /// Set by `Awake` and cleared by `OnDestroy`. `Current` returns it as it is and may be null,
    /// while `I` never returns null.
    /// </summary>
    private static GameUI instance;
    public static GameUI Current => instance;

    /// <summary>
    /// When left empty, `Awake` fills it with TextMeshPro's default font asset before any text is
    /// built.
    /// </summary>
    [Header("Fuente (vacío = la de TextMeshPro por defecto)")]
    public TMP_FontAsset font;

    [Header("Colores (paleta del juego)")]
    public Color panelColor   = new Color32(26, 18, 32, 230);    // #1A1220
    public Color borderColor  = new Color32(201, 162, 77, 255);  // #C9A24D
    public Color textColor    = new Color32(255, 244, 214, 255); // #FFF4D6
    public Color accentColor  = new Color32(124, 184, 174, 255); // #7CB8AE
    public Color goodColor    = new Color32(138, 184, 90, 255);  // #8AB85A
    public Color badColor     = new Color32(240, 110, 100, 255); // rojo contraste con el fondo
    public Color energyColor  = new Color32(238, 138, 58, 255);  // #EE8A3A

    [Header("Sonidos (opcionales)")]
    public AudioClip correctClip;
    public AudioClip wrongClip;
    public AudioClip pickupClip;
    public AudioClip typeClip;

    [Tooltip("Suena al acercarse a un objeto. Si lo dejas vacío, se carga solo " +
             "desde Assets/Resources/Audio/near (.wav u .ogg).")]
    public AudioClip nearClip;

    /// <summary>
    /// Lazy access: it first uses the cached instance, then any `GameUI` already in the scene, and
    /// only then creates a new object. `AddComponent` runs `Awake` at once, which sets `instance`
    /// and builds the UI before the getter returns.
    /// </summary>
    public static GameUI I
    {
        get
        {
            if (instance == null)
            {
                instance = FindFirstObjectByType<GameUI>();
                if (instance == null)
                {
                    var go = new GameObject("GameUI");
                    instance = go.AddComponent<GameUI>();
                }
            }
            return instance;
        }
    }

    /// <summary> Font asset usado en la interfaz (El del GameUI de la escena, o el
    /// de TextMeshPro por defecto). </summary>
    public static TMP_FontAsset FindFont()
    {
        // Works even before `Awake` has run by searching the scene. It falls back to TextMeshPro's
        // default font when no `GameUI` exists or none has a font set.
        var ui = instance != null ? instance : FindFirstObjectByType<GameUI>();
        return ui != null && ui.font != null ? ui.font : TMP_Settings.defaultFontAsset;
    }

    /// <summary>
    /// Counts nested locks rather than using a flag, so a dialogue started inside a question does
    /// not unfreeze the player when the dialogue ends.
    /// </summary>
    public bool Busy => lockCount > 0;
    private int lockCount;

    private GameSession session;
    private Canvas canvas;
    private AudioSource sfx;

    // HUD
    private TextMeshProUGUI objectiveText, scoreText, counterText, promptText, toastText;
    private Image energyFill;
    private GameObject dialogueBox, questionPanel;
    private TextMeshProUGUI speakerText, dialogueText, continueHint;
    private TextMeshProUGUI qInstruction, qText, qFeedback;
    private readonly Button[] optionButtons = new Button[3];
    private readonly TextMeshProUGUI[] optionLabels = new TextMeshProUGUI[3];
    /// <summary>
    /// Index of the option picked in `Ask`. A value of -1 means no pick yet. It is written by the
    /// button click listeners and by number keys.
    /// </summary>
    private int chosen = -1;

    // Efectos
    private CanvasGroup bannerGroup, fader;
    private RectTransform bannerRoot, clapStick;
    private TextMeshProUGUI bannerBig, bannerSmall;
    /// <summary>
    /// Kept so a new `Toast` can stop the running one, which would otherwise hide the new notice
    /// when its own timer ran out.
    /// </summary>
    private Coroutine toastRoutine;
    private RectTransform promptBox, toastBox;

    void Awake()
    {
        // A second `GameUI` destroys itself. It returns before building anything, so it neither
        // subscribes to the session nor adds a second pause menu. `Destroy` only takes effect at
        // the end of the frame.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;

        if (font == null) font = TMP_Settings.defaultFontAsset;
        sfx = gameObject.AddComponent<AudioSource>();
        if (nearClip == null)
            nearClip = Resources.Load<AudioClip>("Audio/near");

        // The option buttons only receive clicks if an `EventSystem` exists, so one is created if
        // the scene has none.
        EnsureEventSystem();
        Build();

        // `Build` runs before the subscription, so `RefreshHud` always finds the HUD texts already
        // created when the event fires.
        session = GameSession.I;
        session.Changed += RefreshHud;

        // El menú de pausa y el diario viven en este mismo objeto
        if (GetComponent<PauseMenu>() == null) gameObject.AddComponent<PauseMenu>();
        if (GetComponent<ClueJournal>() == null) gameObject.AddComponent<ClueJournal>();

        RefreshHud();
    }

    /// <summary>
    /// Only the live instance clears the static field, so a rejected duplicate cannot wipe out the
    /// real one. The unsubscribe stops the session from calling back into a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        if (instance == this) instance = null;
        if (session != null) session.Changed -= RefreshHud;
    }

    /// <summary>
    /// `Build` leaves the fader fully opaque, so this fade-in is what first reveals each scene.
    /// </summary>
    IEnumerator Start()
    {
        // Cada escena arranca en negro y aparece
        yield return Fade(1f, 0f, 0.6f);
    }

    // ------------------------------------------------------------ bloqueo

    /// <summary> Congela al jugador durante diálogos y preguntas. </summary>
    public void Lock()
    {
        // Each `Lock` must be paired with one `Unlock`. The player is disabled on every call, even
        // when it was already locked.
        lockCount++;
        SetPlayer(false);
    }

    public void Unlock()
    {
        // Clamped at zero so an extra `Unlock` cannot drive the count negative, which would make
        // later locks fail to freeze the player.
        lockCount = Mathf.Max(0, lockCount - 1);
        if (lockCount == 0) SetPlayer(true);
    }

    private static void SetPlayer(bool on)
    {
        // Only the first `PlayerPlatformer` found is toggled. With none in the scene, locking has
        // no effect on movement.
        var player = FindFirstObjectByType<PlayerPlatformer>();
        if (player != null) player.enabled = on;
    }

    // ------------------------------------------------------------ HUD

    public void SetObjective(string text)
    {
        // The text's parent is the mission panel, so an empty or null objective hides the whole
        // panel instead of showing an empty frame.
        objectiveText.text = string.IsNullOrEmpty(text) ? "" : $"<color=#C9A24D>MISSION</color>  {text}";
        objectiveText.transform.parent.gameObject.SetActive(!string.IsNullOrEmpty(text));
    }

    public void SetCounter(string label, int found, int total)
    {
        // If total is zero or less, the counter is cleared. For example, ("Clues", 2, 5) shows
        // "Clues: 2/5".
        counterText.text = total > 0 ? $"{label}: {found}/{total}" : "";
    }

    public void RefreshHud()
    {
        // Returns early when the HUD texts have not been built.
        if (scoreText == null) return;
        var session = GameSession.I;
        scoreText.text = $"<color=#C9A24D>POINTS</color> {session.Score}";
        // Energy is shown as a fraction of 5. For example, energy 3 fills 0.6 of the bar.
        energyFill.fillAmount = session.Energy / 5f;
    }

    /// <summary> Pastilla discreta unas líneas por debajo de Enedina. </summary>
    public void ShowPrompt(string text)
    {
        string body = text ?? "";
        // The 11-character prefix "Press E to " is removed because the box already draws an E key.
        // For example, "Press E to open the door" becomes "Open the door".
        if (body.StartsWith("Press E to ")) body = body.Substring(11);
        if (body.Length > 0) body = char.ToUpper(body[0]) + body.Substring(1);
        promptText.text = body;
        // Ancho según el texto, en pasos de 2 para que los píxeles queden parejos
        float natural = promptText.GetPreferredValues(body).x;
        // Adds 64 px for the key icon and padding, with a minimum width of 120. The result is
        // rounded to an even number: a text 101.3 px wide gives 165.3, then 82.65 halves, rounded
        // to 83, giving a 166 px box.
        promptBox.sizeDelta = new Vector2(Mathf.Round(Mathf.Max(120f, natural + 64f) / 2f) * 2f, promptBox.sizeDelta.y);
        promptBox.gameObject.SetActive(true);
    }

    public void HidePrompt()
    {
        promptBox.gameObject.SetActive(false);
    }

    /// <summary> Aviso breve en la parte superior. </summary>
    public void Toast(string text, bool good = true)
    {
        if (toastRoutine != null) StopCoroutine(toastRoutine);
        toastRoutine = StartCoroutine(ToastRoutine(text, good));
    }

    private IEnumerator ToastRoutine(string text, bool good)
    {
        toastText.text = text;
        toastText.color = good ? goodColor : badColor;
        float natural = toastText.GetPreferredValues(text).x;
        // The width is the text plus 40 px, capped at 800. The box's height stays the same.
        toastBox.sizeDelta = new Vector2(Mathf.Min(800f, natural + 40f), toastBox.sizeDelta.y);
        toastBox.gameObject.SetActive(true);
        // `WaitForSeconds` runs on scaled time, so a notice shown while time is scaled to zero
        // stays up until time resumes.
        yield return new WaitForSeconds(2.2f);
        toastBox.gameObject.SetActive(false);
    }

    public void PlaySfx(AudioClip clip)
    {
        // Every clip field is optional, so a missing clip is silently skipped.
        if (clip != null) sfx.PlayOneShot(clip);
    }

    public void PlayPickup() => PlaySfx(pickupClip);
    public void PlayNear() => PlaySfx(nearClip);

    // ------------------------------------------------------------ diálogos

    public IEnumerator ShowLines(string speaker, string[] lines)
    {
        // A null or empty array returns before locking, so the caller never has to unlock.
        if (lines == null || lines.Length == 0) yield break;

        Lock();
        dialogueBox.SetActive(true);
        speakerText.text = speaker;
        // Waits one frame so the box has its real size. This also keeps the key that opened the
        // dialogue from being read by the typing loop on the same frame.
        yield return null; // un frame para que la caja tenga su tamaño real

        foreach (string line in lines)
        {
            // Empty entries are skipped without showing a box or waiting for input.
            if (string.IsNullOrEmpty(line)) continue;

            dialogueText.text = line;
            dialogueText.maxVisibleCharacters = 0;
            continueHint.gameObject.SetActive(false);

            int total = line.Length;
            // The loop runs to `total` inclusive so the last step shows the whole line. It reveals
            // one character every 0.025 s and plays the type sound on every third step (0, 3, 6…).
            for (int i = 0; i <= total; i++)
            {
                dialogueText.maxVisibleCharacters = i;
                if (i % 3 == 0) PlaySfx(typeClip);
                // A press while typing reveals the rest of the line at once. That same press does
                // not also advance to the next line, because of the frame skip below.
                if (AdvancePressed())
                {
                    dialogueText.maxVisibleCharacters = total;
                    break;
                }
                yield return new WaitForSeconds(0.025f);
            }

            // Set far above any line length so the full text stays visible however TextMeshPro
            // counts characters.
            dialogueText.maxVisibleCharacters = 99999;
            continueHint.gameObject.SetActive(true);
            yield return null; // no leer el mismo input que acaba la línea

            while (!AdvancePressed()) yield return null;
            // Skips the frame of the advancing press so the next line's typing loop does not see
            // it and finish typing at once.
            yield return null;
        }

        dialogueBox.SetActive(false);
        Unlock();
    }

    // ------------------------------------------------------------ preguntas

    [System.Serializable]
    public class Question
    {
        /// <summary>
        /// Nested data type edited in the Inspector. `correct` is a 0-based index into `options`,
        /// and only the first three options can be shown.
        /// </summary>
        [Tooltip("Nombre corto para las métricas, por ejemplo N1_Camara.")]
        public string id = "N1_Pregunta";
        public string instruction = "Complete the sentence:";
        [TextArea] public string text = "Enedina _____ movies.";
        public string[] options = { "love", "loves", "loving" };
        [Tooltip("0 = primera opción, 1 = segunda, 2 = tercera.")]
        public int correct = 1;
        [TextArea] public string feedbackCorrect = "Correct! Enedina loves movies.";
        [TextArea] public string feedbackWrong = "Try again! Remember the third-person singular rule.";
    }

    /// <summary>
    /// Blocks until the player picks the correct option and changes score, energy and the answer
    /// counters on `GameSession` along the way. Callers yield on it and continue only after the
    /// panel has closed.
    /// </summary>
    public IEnumerator Ask(Question q)
    {
        Lock();
        var session = GameSession.I;

        questionPanel.SetActive(true);
        qInstruction.text = q.instruction;
        qText.text = q.text;
        qFeedback.text = "Click an answer or press 1, 2 or 3";
        qFeedback.color = accentColor;

        for (int i = 0; i < optionButtons.Length; i++)
        {
            // Buttons beyond the number of options are hidden. Every button is made interactable
            // again, because a previous question may have disabled some of them.
            bool has = q.options != null && i < q.options.Length;
            optionButtons[i].gameObject.SetActive(has);
            optionButtons[i].interactable = true;
            if (has) optionLabels[i].text = $"{i + 1})  {q.options[i]}";
        }

        int attempts = 0;
        float t0 = Time.time;
        bool solved = false;
        // The interact key that opened the question is also pressed this frame. Skipping a frame
        // keeps it from counting as input.
        yield return null; // esa misma E no debe contar como respuesta

        while (!solved)
        {
            chosen = -1;
            // Both paths lead here: number keys are polled each frame, and a click sets `chosen`
            // through the listener added in `Build`. A disabled button neither fires its click nor
            // passes the interactable check, so an option already marked wrong cannot be chosen
            // again.
            while (chosen < 0)
            {
                int pressed = NumberPressed();
                if (pressed >= 0 && pressed < q.options.Length && optionButtons[pressed].interactable)
                    chosen = pressed;
                yield return null;
            }

            // `attempts` counts every pick, right or wrong, and is passed to the metrics log. For
            // example, one wrong pick then the right one logs attempts 1 and 2 and nets +15
            // points.
            attempts++;
            bool correct = chosen == q.correct;
            MetricsLogger.LogAnswer(q.id, attempts, q.options[chosen], correct);

            if (correct)
            {
                solved = true;
                session.CorrectAnswers++;
                session.AddScore(20);
                session.AddEnergy(1);
                qFeedback.color = goodColor;
                qFeedback.text = q.feedbackCorrect + "   <size=70%>+20</size>";
                PlaySfx(correctClip);
                MetricsLogger.Log(q.id, attempts, true, Time.time - t0);

                // Once solved, all buttons are disabled. The feedback then stays up for at least
                // 0.4 s and at most about 2.9 s, or ends sooner on an advance press.
                foreach (var b in optionButtons) b.interactable = false;
                yield return new WaitForSeconds(0.4f);
                float until = Time.time + 2.5f;
                while (Time.time < until && !AdvancePressed()) yield return null;
            }
            else
            {
                session.WrongAnswers++;
                session.AddScore(-5);
                session.AddEnergy(-1);
                // Only the wrong button is disabled. With three options and two wrong picks, only
                // the correct one is left to choose.
                optionButtons[chosen].interactable = false;
                qFeedback.color = badColor;
                qFeedback.text = q.feedbackWrong + "   <size=70%>-5</size>";
                // When energy drops to zero or below, 3 energy is given back so the question can
                // continue.
                if (session.Energy <= 0)
                {
                    qFeedback.text += "\nEnedina is tired... Let's try again!";
                    session.AddEnergy(3);
                }
                PlaySfx(wrongClip);
                yield return new WaitForSeconds(0.3f);
            }
        }

        questionPanel.SetActive(false);
        Unlock();
    }

    // ------------------------------------------------------------ claqueta

    /// <summary>
    /// Claqueta: entra con rebote, el palo cae, queda un
    /// rato o hasta que el jugador pulse avanzar. Dura ~seconds.
    /// </summary>
    public IEnumerator Banner(string big, string small, float seconds = 2.2f)
    {
        bannerBig.text = big;
        bannerSmall.text = small;
        // Starts 420 px above the centre, off the reference screen, with the stick raised 22
        // degrees.
        bannerRoot.anchoredPosition = new Vector2(0, 420f);
        clapStick.localEulerAngles = new Vector3(0, 0, 22f);
        bannerGroup.alpha = 1f;

        float t = 0f;
        while (t < 0.35f)
        {
            float u = t / 0.35f;
            // ease-out-back: sobrepasa el centro y vuelve
            float c = 1f + 2.2f * Mathf.Pow(u - 1f, 3f) + 1.2f * Mathf.Pow(u - 1f, 2f);
            bannerRoot.anchoredPosition = new Vector2(0, Mathf.LerpUnclamped(420f, 20f, c));
            yield return null;
            // The animation steps use unscaled time, so they still play when the game's time scale
            // is zero.
            t += Time.unscaledDeltaTime;
        }
        // The final pose is set outright because the loop stops at a t value just short of the
        // end.
        bannerRoot.anchoredPosition = new Vector2(0, 20f);

        t = 0f;
        while (t < 0.12f)
        {
            clapStick.localEulerAngles = new Vector3(0, 0, Mathf.Lerp(22f, 0f, t / 0.12f));
            yield return null;
            t += Time.unscaledDeltaTime;
        }
        clapStick.localEulerAngles = Vector3.zero;
        // The type sound is played when the stick lands, as the clap.
        PlaySfx(typeClip);

        // The hold is timed with scaled `Time.time`, unlike the unscaled enter and exit
        // animations. An advance press cuts it short.
        float until = Time.time + seconds;
        while (Time.time < until && !AdvancePressed()) yield return null;

        t = 0f;
        while (t < 0.3f)
        {
            float u = t / 0.3f;
            // Squaring u makes the exit start slowly and speed up as the banner rises back
            // off-screen.
            bannerRoot.anchoredPosition = new Vector2(0, Mathf.Lerp(20f, 420f, u * u));
            yield return null;
            t += Time.unscaledDeltaTime;
        }
        // The alpha is only zeroed after the banner is off-screen. The same alpha is set back to 1
        // at the start of the next banner.
        bannerGroup.alpha = 0f;
    }

    // ------------------------------------------------------------ escenas

    public IEnumerator Fade(float from, float to, float seconds)
    {
        yield return FadeGroup(fader, from, to, seconds);
    }

    public void LoadScene(string sceneName)
    {
        // Runs as a coroutine on this object, so callers do not need to yield. The player stays
        // locked through the fade out.
        StartCoroutine(LoadRoutine(sceneName));
    }

    private IEnumerator LoadRoutine(string sceneName)
    {
        Lock();
        yield return Fade(0f, 1f, 0.6f);
        // The scene switch only happens after the screen is fully black, which hides the swap.
        SceneManager.LoadScene(sceneName);
    }

    private static IEnumerator FadeGroup(CanvasGroup g, float from, float to, float seconds)
    {
        // Uses unscaled time so fades still run when the time scale is zero. If `seconds` is zero
        // or less, the loop is skipped and the alpha jumps straight to `to`.
        for (float t = 0f; t < seconds; t += Time.unscaledDeltaTime)
        {
            g.alpha = Mathf.Lerp(from, to, t / seconds);
            yield return null;
        }
        // The final alpha is set outright so the fade always ends exactly on its target value.
        g.alpha = to;
    }

    // ------------------------------------------------------------ construcción

    void Build()
    {
        var canvasGo = new GameObject("Canvas", typeof(RectTransform));
        canvasGo.transform.SetParent(transform, false);
        canvas = canvasGo.AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        // The overlay canvas is drawn above canvases with a lower sorting order. Within it,
        // children created later draw on top, so the clapperboard covers the dialogue and the
        // fader, created last, covers everything.
        canvas.sortingOrder = 50;

        var scaler = canvasGo.AddComponent<CanvasScaler>();
        scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        // Layout numbers below are in 960×540 reference pixels and scale with the screen, balanced
        // equally between width and height.
        scaler.referenceResolution = new Vector2(960, 540);
        scaler.matchWidthOrHeight = 0.5f;

        canvasGo.AddComponent<GraphicRaycaster>();

        var root = canvasGo.transform;

        // Misión arriba a la izquierda
        var missionPanel = Panel(root, "Mision", new Vector2(0, 1), new Vector2(0, 1), new Vector2(12, -12), new Vector2(430, 40));
        objectiveText = Text(missionPanel, "Texto", 17, TextAlignmentOptions.MidlineLeft, new Vector2(12, 4));
        // Hidden until `SetObjective` gives it text.
        missionPanel.gameObject.SetActive(false);

        // Puntuación y energía arriba a la derecha
        var hudPanel = Panel(root, "HUD", new Vector2(1, 1), new Vector2(1, 1), new Vector2(-12, -12), new Vector2(230, 92));
        scoreText = Text(hudPanel, "Puntos", 17, TextAlignmentOptions.TopLeft, new Vector2(12, 6));

        var energyLabel = Text(hudPanel, "EnergiaTexto", 13, TextAlignmentOptions.MidlineLeft, new Vector2(12, 6));
        energyLabel.text = "<color=#EE8A3A>ENERGY</color>";
        Place(energyLabel.rectTransform, new Vector2(0, 1), new Vector2(0, 1), new Vector2(12, -32), new Vector2(70, 20));

        var barBg = Box(hudPanel, "BarraFondo", new Color32(59, 42, 58, 255));
        Place(barBg, new Vector2(0, 1), new Vector2(0, 1), new Vector2(82, -35), new Vector2(136, 14));
        var barFill = Box(barBg, "BarraRelleno", energyColor);
        barFill.anchorMin = Vector2.zero;
        barFill.anchorMax = Vector2.one;
        barFill.offsetMin = new Vector2(2, 2);
        barFill.offsetMax = new Vector2(-2, -2);
        energyFill = barFill.GetComponent<Image>();
        energyFill.sprite = WhiteSprite();
        // A Filled image needs a sprite to fill, hence the plain white sprite tinted with the
        // energy color. `RefreshHud` drives its `fillAmount`.
        energyFill.type = Image.Type.Filled;
        energyFill.fillMethod = Image.FillMethod.Horizontal;

        counterText = Text(hudPanel, "Contador", 17, TextAlignmentOptions.BottomLeft, new Vector2(12, 8));
        counterText.color = accentColor;

        // Tecla E + acción, cerca de Enedina
        promptBox = PixelPanel(root, "Prompt", new Vector2(0.5f, 0), new Vector2(0.5f, 0), new Vector2(0, 150), new Vector2(200, 44));

        var keyBtn = Box(promptBox, "TeclaE", Color.white);
        Place(keyBtn, new Vector2(0, 0.5f), new Vector2(0, 0.5f), new Vector2(10, 1), new Vector2(28, 32));
        keyBtn.GetComponent<Image>().sprite = PixelKey();

        promptText = Text(promptBox, "Texto", 18, TextAlignmentOptions.MidlineLeft, Vector2.zero);
        // The left offset of 48 leaves room for the 28 px key icon placed 10 px in, and matches
        // the padding `ShowPrompt` adds when sizing the box.
        promptText.rectTransform.offsetMin = new Vector2(48, 0);
        promptText.rectTransform.offsetMax = new Vector2(-10, 0);
        promptText.fontStyle = FontStyles.Bold;
        promptText.textWrappingMode = TextWrappingModes.NoWrap;
        promptBox.gameObject.SetActive(false);

        // Avisos breves arriba
        toastBox = PixelPanel(root, "Aviso", new Vector2(0.5f, 1), new Vector2(0.5f, 1), new Vector2(0, -70), new Vector2(400, 44));
        toastText = Text(toastBox, "Texto", 20, TextAlignmentOptions.Center, new Vector2(14, 0));
        toastText.fontStyle = FontStyles.Bold;
        toastText.textWrappingMode = TextWrappingModes.NoWrap;
        toastBox.gameObject.SetActive(false);

        // Diálogos abajo
        var dialogPanel = Panel(root, "Dialogo", new Vector2(0.5f, 0), new Vector2(0.5f, 0), new Vector2(0, 16), new Vector2(760, 120));
        dialogueBox = dialogPanel.gameObject;
        speakerText = Text(dialogPanel, "Nombre", 16, TextAlignmentOptions.TopLeft, new Vector2(18, 10));
        speakerText.color = borderColor;
        speakerText.fontStyle = FontStyles.Bold;
        dialogueText = Text(dialogPanel, "Texto", 21, TextAlignmentOptions.TopLeft, new Vector2(18, 10));
        // The top offset of 34 keeps the dialogue text below the speaker name, which shares the
        // same panel.
        dialogueText.rectTransform.offsetMax = new Vector2(-18, -34);
        continueHint = Text(dialogPanel, "Seguir", 13, TextAlignmentOptions.BottomRight, new Vector2(14, 8));
        continueHint.text = "SPACE  >";
        continueHint.color = accentColor;
        dialogueBox.SetActive(false);

        // Preguntas al centro
        var qPanel = Panel(root, "Pregunta", new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0, 20), new Vector2(620, 330));
        questionPanel = qPanel.gameObject;

        var header = Text(qPanel, "Titulo", 15, TextAlignmentOptions.Top, new Vector2(16, 12));
        header.text = "<color=#C9A24D>ENGLISH DETECTIVE</color>";
        qInstruction = Text(qPanel, "Instruccion", 16, TextAlignmentOptions.Top, new Vector2(16, 38));
        qInstruction.color = accentColor;
        qText = Text(qPanel, "Frase", 26, TextAlignmentOptions.Top, new Vector2(16, 66));
        qText.fontStyle = FontStyles.Bold;

        for (int i = 0; i < 3; i++)
        {
            // The `for` loop variable is shared by every closure, so each listener captures its
            // own copy. Without it, every button would report index 3.
            int index = i;
            var option = Box(qPanel, "Opcion" + (i + 1), new Color32(47, 95, 98, 255));
            // The three options are stacked 46 px apart, at −132, −178 and −224 from the panel's
            // top.
            Place(option, new Vector2(0.5f, 1), new Vector2(0.5f, 1), new Vector2(0, -132 - i * 46), new Vector2(360, 38));
            var oo = option.gameObject.AddComponent<Outline>();
            oo.effectColor = accentColor;
            oo.effectDistance = new Vector2(2, -2);

            var button = option.gameObject.AddComponent<Button>();
            var colors = button.colors;
            // Button colors multiply the image color, so 1.3 brightens the option on hover and the
            // disabled color dims and slightly fades an option already ruled out.
            colors.highlightedColor = new Color(1.3f, 1.3f, 1.3f);
            colors.disabledColor = new Color(0.45f, 0.45f, 0.45f, 0.8f);
            button.colors = colors;
            button.onClick.AddListener(() => chosen = index);
            optionButtons[i] = button;

            optionLabels[i] = Text(option, "Texto", 20, TextAlignmentOptions.Center, Vector2.zero);
        }

        qFeedback = Text(qPanel, "Retro", 17, TextAlignmentOptions.Bottom, new Vector2(16, 14));
        questionPanel.SetActive(false);

        // Claqueta
        var bannerGo = new GameObject("Claqueta", typeof(RectTransform));
        bannerGo.transform.SetParent(root, false);
        bannerRoot = (RectTransform)bannerGo.transform;
        Place(bannerRoot, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0, 420), new Vector2(580, 242));
        bannerGroup = bannerGo.AddComponent<CanvasGroup>();
        bannerGroup.alpha = 0f;
        // The banner never takes clicks, so question buttons under it stay usable.
        bannerGroup.blocksRaycasts = false;

        var board = PixelPanel(bannerRoot, "Tablero", new Vector2(0.5f, 0), new Vector2(0.5f, 0), Vector2.zero, new Vector2(580, 190));

        var hinge = Box(bannerRoot, "Bisagra", Color.white);
        Place(hinge, new Vector2(0.5f, 0), new Vector2(0.5f, 0), new Vector2(0, 188), new Vector2(572, 24));
        StripeImage(hinge.GetComponent<Image>(), false);

        clapStick = Box(bannerRoot, "Palo", Color.white);
        // The stick's pivot is its bottom-left corner, so the 22-degree tilt in `Banner` swings it
        // open from its left end like a real clapper.
        Place(clapStick, new Vector2(0, 0), new Vector2(0, 0), new Vector2(4, 212), new Vector2(572, 24));
        StripeImage(clapStick.GetComponent<Image>(), true);

        bannerBig = Text(board, "Grande", 40, TextAlignmentOptions.Top, Vector2.zero);
        bannerBig.rectTransform.offsetMin = new Vector2(20, 0);
        bannerBig.rectTransform.offsetMax = new Vector2(-20, -24);
        bannerBig.textWrappingMode = TextWrappingModes.NoWrap;
        // Auto-size shrinks a long title from 40 down to 24 before it overflows on one line.
        bannerBig.enableAutoSizing = true;
        bannerBig.fontSizeMin = 24;
        bannerBig.fontSizeMax = 40;
        bannerBig.overflowMode = TextOverflowModes.Overflow;
        bannerBig.color = borderColor;
        bannerBig.fontStyle = FontStyles.Bold;

        var rule = Box(board, "Linea", new Color32(122, 90, 36, 255));
        Place(rule, new Vector2(0.5f, 1), new Vector2(0.5f, 1), new Vector2(0, -84), new Vector2(520, 4));

        bannerSmall = Text(board, "Chico", 21, TextAlignmentOptions.Top, Vector2.zero);
        bannerSmall.rectTransform.offsetMin = new Vector2(24, 14);
        bannerSmall.rectTransform.offsetMax = new Vector2(-24, -100);
        bannerSmall.lineSpacing = 12f;
        bannerSmall.enableAutoSizing = true;
        bannerSmall.fontSizeMin = 14;
        bannerSmall.fontSizeMax = 21;

        // Fundido a negro para los cambios de escena
        var fadeRt = Box(root, "Fundido", Color.black);
        fadeRt.anchorMin = Vector2.zero;
        fadeRt.anchorMax = Vector2.one;
        fadeRt.offsetMin = Vector2.zero;
        fadeRt.offsetMax = Vector2.zero;
        fader = fadeRt.gameObject.AddComponent<CanvasGroup>();
        fader.alpha = 1f;
        // The fader blocks no raycasts, so even a black screen does not swallow clicks.
        fader.blocksRaycasts = false;
    }

    // ------------------------------------------------------------ piezas de UI

    private RectTransform Panel(Transform parent, string name, Vector2 anchor, Vector2 pivot, Vector2 pos, Vector2 size)
    {
        // A panel is a box in the panel color placed like any other element, plus a 2 px border
        // outline.
        var rt = Box(parent, name, panelColor);
        Place(rt, anchor, pivot, pos, size);
        var outline = rt.gameObject.AddComponent<Outline>();
        outline.effectColor = borderColor;
        outline.effectDistance = new Vector2(2, -2);
        return rt;
    }

    private static RectTransform Box(Transform parent, string name, Color color)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        var img = go.AddComponent<Image>();
        img.color = color;
        return (RectTransform)go.transform;
    }

    private static void Place(RectTransform rt, Vector2 anchor, Vector2 pivot, Vector2 pos, Vector2 size)
    {
        rt.anchorMin = anchor;
        rt.anchorMax = anchor;
        rt.pivot = pivot;
        rt.anchoredPosition = pos;
        rt.sizeDelta = size;
    }

    /// <summary>
    /// Each text stretches over its parent, inset by `margin` on every side. Raycast targeting is
    /// turned off so labels on option buttons do not block clicks meant for the button.
    /// </summary>
    private TextMeshProUGUI Text(Transform parent, string name, float size, TextAlignmentOptions align, Vector2 margin)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        var t = go.AddComponent<TextMeshProUGUI>();
        if (font != null) t.font = font;
        t.fontSize = size;
        t.alignment = align;
        t.color = textColor;
        t.textWrappingMode = TextWrappingModes.Normal;
        t.raycastTarget = false;
        var rt = t.rectTransform;
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.offsetMin = margin;
        rt.offsetMax = -margin;
        return t;
    }

    /// <summary> Cuadro estilo pixel art (marco dorado) reutilizable. </summary>
    private RectTransform PixelPanel(Transform parent, string name, Vector2 anchor, Vector2 pivot, Vector2 pos, Vector2 size)
    {
        var rt = Box(parent, name, Color.white);
        Place(rt, anchor, pivot, pos, size);
        var img = rt.GetComponent<Image>();
        img.sprite = PixelFrame();
        // Sliced with the frame's 3 px borders, so the corners stay crisp at any box size and only
        // the middle stretches.
        img.type = Image.Type.Sliced;
        return rt;
    }

    /// <summary> Pinta una imagen como franja de claqueta (negro y blanco). </summary>
    private static void StripeImage(Image img, bool stick)
    {
        // The stripe sprite is built once and cached in a static field shared by every caller.
        // Rows 0 and 11 are solid dark edges. The rest use (x + y) % 16 < 8: on row 1, x 0–6 are
        // cream, x 7–14 are dark and x 15 wraps back to cream, which makes diagonal bands.
        if (pixelStripes == null)
        {
            string[] rows = new string[12];
            for (int y = 0; y < 12; y++)
            {
                char[] chars = new char[16];
                for (int x = 0; x < 16; x++)
                    chars[x] = (y == 0 || y == 11)
                        ? 'k'                                   // aristas negras
                        : (((x + y) % 16) < 8 ? 'c' : 'k');      // franjas diagonales
                rows[y] = new string(chars);
            }
            var tex = PixelTexture(rows);
            // Repeat wrap lets the Tiled image lay the 16-px pattern end to end along the 572-px
            // strip.
            tex.wrapMode = TextureWrapMode.Repeat;
            pixelStripes = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height),
                                         new Vector2(0.5f, 0.5f), 50f);
        }
        img.sprite = pixelStripes;
        img.type = Image.Type.Tiled;
        // The hinge is tinted light grey so it reads as a separate piece from the bright stick
        // above it.
        if (!stick) img.color = new Color(0.85f, 0.85f, 0.85f);
    }

    /// <summary> Marco de cuadro de píxeles (k borde negro, g dorado, G dorado
    /// oscuro, f relleno oscuro). </summary>
    public static Sprite PixelFrame()
    {
        if (pixelFrame != null) return pixelFrame;
        var tex = PixelTexture(new[]
        {
            ".kkkkkkk.",
            "kgggggggk",
            "kgGGGGGgk",
            "kgGfffGgk",
            "kgGfffGgk",
            "kgGfffGgk",
            "kgGGGGGgk",
            "kgggggggk",
            ".kkkkkkk.",
        });
        // The 3-px border on each side matches the frame's outer ring of dark, gold and dark-gold
        // pixels, which `Sliced` images keep unscaled.
        pixelFrame = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height),
                                   new Vector2(0.5f, 0.5f), 50f, 0, SpriteMeshType.FullRect,
                                   new Vector4(3, 3, 3, 3));
        return pixelFrame;
    }

    /// <summary> Tecla de píxeles (cuerpo crema con letrero dorado). </summary>
    private static Sprite PixelKey()
    {
        if (pixelKey != null) return pixelKey;
        var tex = PixelTexture(new[]
        {
            ".kkkkkkkkkkkk.",
            "kcccccccccccck",
            "kccckkkkkkccck",
            "kccckkkkkkccck",
            "kccckkccccccck",
            "kccckkccccccck",
            "kccckkkkkcccck",
            "kccckkkkkcccck",
            "kccckkccccccck",
            "kccckkccccccck",
            "kccckkkkkkccck",
            "kccckkkkkkccck",
            "kcccccccccccck",
            "kssssssssssssk",
            "kssssssssssssk",
            ".kkkkkkkkkkkk.",
        });
        pixelKey = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height),
                                 new Vector2(0.5f, 0.5f), 50f);
        return pixelKey;
    }

    private static Texture2D PixelTexture(string[] rows)
    {
        // The width comes from the first row, so every row must be the same length.
        int h = rows.Length, w = rows[0].Length;
        var tex = new Texture2D(w, h, TextureFormat.RGBA32, false);
        tex.filterMode = FilterMode.Point;
        tex.wrapMode = TextureWrapMode.Clamp;
        for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
                tex.SetPixel(x, h - 1 - y, PixelColor(rows[y][x]));
        tex.Apply();
        return tex;
    }

    /// <summary>
    /// Maps the letters used in the pixel strings to colors. Any other character, such as '.', is
    /// fully transparent.
    /// </summary>
    private static Color32 PixelColor(char c) => c switch
    {
        'k' => new Color32(26, 18, 32, 255),       // negro profundo
        'g' => new Color32(201, 162, 77, 255),     // dorado
        'G' => new Color32(122, 90, 36, 255),      // dorado oscuro
        'f' => new Color32(38, 28, 46, 240),       // relleno oscuro
        'c' => new Color32(255, 244, 214, 255),    // crema
        's' => new Color32(201, 162, 77, 255),     // dorado (letrero)
        _ => new Color32(0, 0, 0, 0),
    };

    /// <summary> Sprite blanco liso (el Image relleno toma color del Image). </summary>
    private static Sprite WhiteSprite()
    {
        if (whiteSprite == null)
        {
            // Reuses Unity's built-in white texture. The image's own color supplies the tint.
            var tex = Texture2D.whiteTexture;
            whiteSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height),
                                        new Vector2(0.5f, 0.5f));
        }
        return whiteSprite;
    }

    /// <summary>
    /// Static caches, filled on first use and shared by every `GameUI`.
    /// </summary>
    private static Sprite pixelFrame, pixelKey, pixelStripes, whiteSprite;

    private static void EnsureEventSystem()
    {
        if (FindFirstObjectByType<EventSystem>() != null) return;
        var go = new GameObject("EventSystem", typeof(EventSystem));
        // Adds the Input System's UI module, so clicks and navigation are read through the new
        // input package rather than the legacy input manager.
        go.AddComponent<InputSystemUIInputModule>();
    }

    // ------------------------------------------------------------ entrada

    /// <summary> Espacio, Enter o E: avanzar diálogos y continuar. </summary>
    public static bool AdvancePressed()
    {
        // All three input helpers report nothing while the pause menu is open, so dialogue and
        // questions cannot advance behind it.
        if (PauseMenu.Paused) return false;
        var kb = Keyboard.current;
        // E counts as advance as well as interact. This is why `ShowLines` and `Ask` skip a frame
        // after the interaction that started them.
        return kb != null && (kb.spaceKey.wasPressedThisFrame || kb.enterKey.wasPressedThisFrame
                              || kb.numpadEnterKey.wasPressedThisFrame || kb.eKey.wasPressedThisFrame);
    }

    public static bool InteractPressed()
    {
        if (PauseMenu.Paused) return false;
        return Keyboard.current != null && Keyboard.current.eKey.wasPressedThisFrame;
    }

    /// <summary>
    /// Number row or numpad 1–3 map to option indices 0–2. It returns −1 when no such key went down
    /// this frame, when paused, or when there is no keyboard.
    /// </summary>
    private static int NumberPressed()
    {
        if (PauseMenu.Paused) return -1;
        var kb = Keyboard.current;
        if (kb == null) return -1;
        if (kb.digit1Key.wasPressedThisFrame || kb.numpad1Key.wasPressedThisFrame) return 0;
        if (kb.digit2Key.wasPressedThisFrame || kb.numpad2Key.wasPressedThisFrame) return 1;
        if (kb.digit3Key.wasPressedThisFrame || kb.numpad3Key.wasPressedThisFrame) return 2;
        return -1;
    }
}
