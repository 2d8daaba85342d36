/*
 * Builds the game's scenes in code. Register maps each scene name to a method, and the host runs
 * that method only when the scene loads, creating the objects and filling their fields. The
 * helpers at the bottom make the pieces the levels repeat: canvases, centred labels, props
 * standing on the floor with a sprite and a box collider, the player, clues, pickups and doors.
 * Props are placed along x from the player at 0. A door is a clue whose onDone event loads the
 * next scene, except the study's exit, which calls DemoEnd.Show instead.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityStandIn;

/// <summary>
/// The game's scenes, laid out as a level designer lays them out in the editor:
/// objects, the project's components and their inspector fields, nothing more.
/// </summary>
public static class Scenes
{
    public const string Title = "Titulo", Intro = "C01_Intro", Level1 = "N1_MiCuarto",
        Level2 = "N2_CasaAbuela", Level3 = "N3_Estudio", Results = "Resultados";

    /// <summary>
    /// This must run after Host.Boot, which clears every registered scene, and before the first
    /// scene is loaded.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene(Title, TitleScene);
        Host.RegisterScene(Intro, IntroScene);
        Host.RegisterScene(Level1, Level1Scene);
        Host.RegisterScene(Level2, Level2Scene);
        Host.RegisterScene(Level3, Level3Scene);
        // Set hands the component back after filling it, so the results scene fits in one
        // expression.
        Host.RegisterScene(Results, () => Object("Resultados").AddComponent<ResultsScreen>().Set(r => { r.firstScene = Intro; r.menuScene = Title; }));
    }

    static void TitleScene()
    {
        var canvas = Canvas("Canvas");
        Label(canvas, "Titulo", "ENGLISH DETECTIVE\n<size=60%>An English detective story</size>");
        var press = Label(canvas, "Presiona", "PRESS ANY KEY");

        var fade = Object("Fundido", canvas);
        fade.AddComponent<Image>().color = Color.black;
        var fader = fade.AddComponent<ScreenFader>();

        var title = Object("Titulo").AddComponent<TitleScreen>();
        title.gameScene = Intro;
        title.pressKeyText = press;
        title.fader = fader;
    }

    static void IntroScene()
    {
        var intro = Object("Cinematica").AddComponent<CinematicIntro>();
        intro.nextScene = Level1;
        intro.animatic = new VideoClip("animatic", 3);
    }

    static void Level1Scene()
    {
        Level(LevelId.Nivel1);
        Player(0f);
        Clue(ClueId.N1_Escritorio, "Escritorio", 2f);
        Card("Carta El Sol", 3f, "THE SUN", 10);
        Clue(ClueId.N1_Poster, "Poster", 4f);
        Energy("Energia", 5f);
        Clue(ClueId.N1_Camara, "Camara", 6f);
        Clue(ClueId.N1_Collar, "Caja del collar", 8f);
        Door("Puerta", 10f, Level2);
    }

    static void Level2Scene()
    {
        Level(LevelId.Nivel2);
        Player(0f);
        Clue(ClueId.N2_Fotografia, "Fotografia", 3f);
        Card("Carta La Luna", 4.5f, "THE MOON", 10);
        Clue(ClueId.N2_Carta, "Carta", 6f);
        // The study is through the door on the left.
        Door("Puerta del estudio", -3f, Level3);
    }

    static void Level3Scene()
    {
        Level(LevelId.Nivel3);
        Player(0f);
        // The ClueId values are counted up from N3_Hoja1, so the five pages need consecutive enum
        // values. The pages stand at x = 2, 4, 6, 8 and 10.
        for (int i = 0; i < 5; i++) Clue(ClueId.N3_Hoja1 + i, "Hoja " + (i + 1), 2f + 2f * i);

        var canvas = Canvas("Canvas Final");
        var mission = Label(canvas, "Mision", "Find the five pages of the old script.");
        var card = Object("Tarjeta final", canvas);
        card.AddComponent<Image>().color = Color.black;
        Label(card.transform, "Texto", "END OF THE DEMO\nThank you for playing, detective!\n<size=60%>R  title     ESC  quit</size>");

        var end = Object("Fin de la demo").AddComponent<DemoEnd>();
        end.endPanel = card;
        end.hideOnEnd = new[] { mission.gameObject };
        // The exit gets no next scene, so DemoEnd.Show is its only onDone listener. It stands at
        // 12, past the last page.
        Door("Salida", 12f, null).onDone.AddListener(end.Show);
    }

    // ------------------------------------------------------------ pieces

    static GameObject Object(string name, Transform parent = null)
    {
        // Every object made here has a RectTransform, which the canvases and labels need.
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static T Set<T>(this T component, System.Action<T> fields)
    {
        fields(component);
        return component;
    }

    static Transform Canvas(string name)
    {
        var go = Object(name);
        go.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        return go.transform;
    }

    static TextMeshProUGUI Label(Transform parent, string name, string text)
    {
        var t = Object(name, parent).AddComponent<TextMeshProUGUI>();
        t.text = text;
        t.alignment = TextAlignmentOptions.Center;
        return t;
    }

    /// <summary>An object on the floor at x, with a sprite.</summary>
    static GameObject Prop(string name, float x, Vector2 size, bool trigger)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, 0f, 0f);
        // A blank 16×16 texture at 16 pixels per unit gives a one-unit sprite. Its pivot (0.5, 0)
        // is the bottom centre, so the prop stands on y = 0.
        go.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(16, 16), new Rect(0, 0, 16, 16), new Vector2(0.5f, 0f), 16f);
        var box = go.AddComponent<BoxCollider2D>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    static void Level(LevelId preset)
    {
        Object("Nivel").AddComponent<LevelManager>().preset = preset;
        Object("GameManager").AddComponent<GameManager>();
    }

    static void Player(float x)
    {
        var go = Prop("Enedina", x, new Vector2(0.8f, 1.8f), false);
        go.tag = "Player";
        go.AddComponent<PlayerPlatformer>();
    }

    static Clue Clue(ClueId preset, string name, float x)
    {
        // Clue boxes are 1 by 2 and the player's box is 0.8 by 1.8, so they overlap within (1 +
        // 0.8) / 2 = 0.9 of each other's x. The player at 1.2 already touches the desk at 2.
        // Pickups are 0.6 wide, so they need to be within 0.7.
        var clue = Prop(name, x, new Vector2(1f, 2f), true).AddComponent<Clue>();
        clue.preset = preset;
        return clue;
    }

    /// <summary>A door: a clue with no lines and no question that loads the next scene.</summary>
    static Clue Door(string name, float x, string next)
    {
        // The door starts from the Personalizada preset and has its fields cleared by hand, so it
        // asks nothing and does not count as a clue.
        var door = Clue(ClueId.Personalizada, name, x);
        door.countsAsClue = false;
        door.hasQuestion = false;
        door.before = new string[0];
        door.after = new string[0];
        door.promptText = next != null ? "Press E to open the door" : "Press E to leave the study";
        // Each door gets a new event that starts with no listeners; Level3Scene adds the exit's
        // listener after Door returns.
        door.onDone = new UnityEvent();
        // The scene name is captured here, and the load through GameUI.I happens only when onDone
        // is invoked.
        if (next != null) door.onDone.AddListener(() => GameUI.I.LoadScene(next));
        return door;
    }

    static void Card(string name, float x, string word, int points)
    {
        var card = Prop(name, x, new Vector2(0.6f, 0.8f), true).AddComponent<Collectible>();
        card.word = word;
        card.points = points;
    }

    static void Energy(string name, float x)
    {
        var energy = Prop(name, x, new Vector2(0.6f, 0.8f), true).AddComponent<Collectible>();
        energy.kind = Collectible.Kind.Energy;
        energy.energy = 1;
    }
}
