/*
 * Builds uGUI hierarchies from code with one shared palette. Each builder creates a GameObject
 * with a RectTransform and parents it with worldPositionStays false. It returns the RectTransform
 * or the main component, so calls nest, for example Place(Box(...)) or Stretch(Box(...)). Canvas
 * also makes sure an EventSystem exists, so the buttons, sliders and toggles built afterwards
 * receive input. Text fetches the font through GameUI.FindFont on every call and keeps the
 * TextMeshPro default when that returns null.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem.UI;
using UnityEngine.UI;

public static class UIKit
{
    // Paleta usada en toda la interfaz.
    public static readonly Color Panel    = new Color32(26, 18, 32, 235);
    /// <summary>
    /// Also used for the Framed outline, and matches the gold badge metal in ResultsScreen.
    /// </summary>
    public static readonly Color Gold     = new Color32(201, 162, 77, 255);
    public static readonly Color Cream    = new Color32(255, 244, 214, 255);
    public static readonly Color Teal     = new Color32(124, 184, 174, 255);
    public static readonly Color TealDark = new Color32(47, 95, 98, 255);
    public static readonly Color Orange   = new Color32(238, 138, 58, 255);

    /// <summary>
    /// Evaluated on every access, not cached.
    /// </summary>
    public static TMP_FontAsset Font => GameUI.FindFont();

    /// <summary>
    /// Crea un lienzo con escala estandarizada.
    /// </summary>
    public static RectTransform Canvas(Transform parent, string name, int order)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        // False keeps the new object's local position, rotation and scale instead of preserving
        // its world placement.
        go.transform.SetParent(parent, false);

        Canvas canvas = go.AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        canvas.sortingOrder = order;

        CanvasScaler scaler = go.AddComponent<CanvasScaler>();
        scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        // UI is laid out for 960×540 and scaled with the screen; matching 0.5 blends width and
        // height, so at 1920×1080 everything is drawn twice as large.
        scaler.referenceResolution = new Vector2(960f, 540f);
        scaler.matchWidthOrHeight = 0.5f;

        // Without a GraphicRaycaster, pointer clicks never reach this canvas's graphics.
        go.AddComponent<GraphicRaycaster>();
        EnsureEventSystem();
        return (RectTransform)go.transform;
    }

    /// <summary>
    /// Si falta EventSystem, los botones parecen visibles pero no
    /// responden al teclado ni al ratón.
    /// </summary>
    public static void EnsureEventSystem()
    {
        // Returns early when any EventSystem already exists, so building several canvases creates
        // only one.
        if (Object.FindFirstObjectByType<EventSystem>() != null) { return; }

        GameObject es = new GameObject("EventSystem", typeof(EventSystem));
        // Input module for the Input System package, which TitleScreen also reads input from.
        es.AddComponent<InputSystemUIInputModule>();
    }

    /// <summary>Crea un bloque sólido (sin borde) y devuelve su RectTransform.</summary>
    public static RectTransform Box(Transform parent, string name, Color color)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        Image img = go.AddComponent<Image>();
        img.color = color;
        return (RectTransform)go.transform;
    }

    /// <summary>Hace que un RectTransform llene a su padre.</summary>
    public static RectTransform Stretch(RectTransform rt)
    {
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.offsetMin = Vector2.zero;
        // Zero offsets with full anchors make the rect exactly the parent's size; callers then
        // adjust offsets to inset it.
        rt.offsetMax = Vector2.zero;
        return rt;
    }

    /// <summary>Posiciona un RectTransform con un ancla dada.</summary>
    public static RectTransform Place(RectTransform rt, Vector2 anchor, Vector2 pos, Vector2 size)
    {
        rt.anchorMin = anchor;
        rt.anchorMax = anchor;
        // Centred pivot makes pos the centre of the rect relative to the anchor point.
        rt.pivot = new Vector2(0.5f, 0.5f);
        rt.anchoredPosition = pos;
        rt.sizeDelta = size;
        return rt;
    }

    /// <summary>
    /// Panel con borde dorado — el recuadro característico del kit.
    /// </summary>
    public static RectTransform Framed(Transform parent, string name, Vector2 pos, Vector2 size)
    {
        // A Panel-coloured box centred at pos, given a gold Outline 3 units wide.
        RectTransform rt = Place(Box(parent, name, Panel), new Vector2(0.5f, 0.5f), pos, size);
        Outline o = rt.gameObject.AddComponent<Outline>();
        o.effectColor = Gold;
        o.effectDistance = new Vector2(3f, -3f);
        return rt;
    }

    /// <summary>
    /// Texto TMP que llena a su padre.
    /// </summary>
    public static TextMeshProUGUI Text(
        Transform parent, string text, float size, Color color,
        TextAlignmentOptions align = TextAlignmentOptions.Center)
    {
        GameObject go = new GameObject("Texto", typeof(RectTransform));
        go.transform.SetParent(parent, false);

        TextMeshProUGUI t = go.AddComponent<TextMeshProUGUI>();
        TMP_FontAsset font = Font;
        if (font != null) { t.font = font; }
        t.text = text;
        t.fontSize = size;
        t.color = color;
        t.alignment = align;
        // Text wraps inside the parent's width instead of overflowing.
        t.textWrappingMode = TextWrappingModes.Normal;
        // Text takes no raycasts, so pointer events reach the graphic beneath, such as a button's
        // Image.
        t.raycastTarget = false;

        Stretch(t.rectTransform);
        return t;
    }

    /// <summary>Muestra un recurso cuando existe; si no, mantiene el lienzo libre de huecos.</summary>
    public static Image Icon(Transform parent, Sprite sprite, Vector2 pos, float size)
    {
        GameObject go = new GameObject("Icono", typeof(RectTransform));
        go.transform.SetParent(parent, false);
        Image img = go.AddComponent<Image>();
        img.sprite = sprite;
        img.preserveAspect = true;
        img.raycastTarget = false;
        // Without a sprite the Image is disabled, so it does not draw a plain coloured square.
        img.enabled = sprite != null;
        RectTransform rt = (RectTransform)go.transform;
        // Anchored to the parent's left-middle, so pos.x is measured from the parent's left edge.
        rt.anchorMin = rt.anchorMax = new Vector2(0f, 0.5f);
        rt.anchoredPosition = pos;
        rt.sizeDelta = new Vector2(size, size);
        return img;
    }

    /// <summary>
    /// Botón con icono y texto.
    /// </summary>
    public static Button Button(
        Transform parent, string label, Sprite icon,
        Vector2 pos, Vector2 size, UnityEngine.Events.UnityAction onClick)
    {
        RectTransform rt = Place(Box(parent, "Boton " + label, TealDark), new Vector2(0.5f, 0.5f), pos, size);

        Outline o = rt.gameObject.AddComponent<Outline>();
        o.effectColor = Teal;
        o.effectDistance = new Vector2(2f, -2f);

        Button b = rt.gameObject.AddComponent<Button>();
        ColorBlock cb = b.colors;
        // The ColorBlock multiplies the box's colour, so 1.35 brightens it when highlighted or
        // selected and 0.8 darkens it when pressed.
        cb.highlightedColor = new Color(1.35f, 1.35f, 1.35f);
        cb.selectedColor = new Color(1.35f, 1.35f, 1.35f);
        cb.pressedColor = new Color(0.8f, 0.8f, 0.8f);
        b.colors = cb;
        b.onClick.AddListener(onClick);

        if (icon != null)
        {
            // The icon sits 26 units from the left edge, sized to the height minus 12 (48 gives
            // 36). The caption's left offset of 40 keeps it clear of the icon.
            Icon(rt, icon, new Vector2(26f, 0), size.y - 12f);
            // Font size is half the button height: 48 gives 24.
            TextMeshProUGUI caption = Text(rt, label, size.y * 0.5f, Cream);
            caption.rectTransform.offsetMin = new Vector2(40f, 0);
        }
        else
        {
            Text(rt, label, size.y * 0.5f, Cream);
        }
        return b;
    }

    /// <summary>
    /// Deslizador horizontal.
    /// </summary>
    public static Slider Slider(
        Transform parent, Vector2 pos, Vector2 size,
        float min, float max, float value, UnityEngine.Events.UnityAction<float> onChange)
    {
        RectTransform root = Place(new GameObject("Slider", typeof(RectTransform)).GetComponent<RectTransform>(),
                                   new Vector2(0.5f, 0.5f), pos, size);
        root.SetParent(parent, false);

        RectTransform track = Stretch(Box(root, "Fondo", new Color32(59, 42, 58, 255)));
        // Track inset by 30% of the height top and bottom: a height of 30 leaves a 12-unit track.
        track.offsetMin = new Vector2(0, size.y * 0.3f);
        track.offsetMax = new Vector2(0, -size.y * 0.3f);

        RectTransform fillArea = Stretch(new GameObject("Relleno Area", typeof(RectTransform)).GetComponent<RectTransform>());
        fillArea.SetParent(root, false);
        Stretch(fillArea);
        // The fill area uses the same inset as the track, so the orange fill lines up over it.
        fillArea.offsetMin = new Vector2(0, size.y * 0.3f);
        fillArea.offsetMax = new Vector2(0, -size.y * 0.3f);
        RectTransform fill = Stretch(Box(fillArea, "Relleno", Orange));

        RectTransform handleArea = new GameObject("Manija Area", typeof(RectTransform)).GetComponent<RectTransform>();
        handleArea.SetParent(root, false);
        Stretch(handleArea);
        RectTransform handle = Box(handleArea, "Manija", Cream);
        // Only the width is set. The Slider resizes the handle's anchors to the full height of the
        // handle area.
        handle.sizeDelta = new Vector2(size.y * 0.7f, 0);

        // Added after the children exist, because fillRect and handleRect must refer to them.
        Slider s = root.gameObject.AddComponent<Slider>();
        s.fillRect = fill;
        s.handleRect = handle;
        s.targetGraphic = handle.GetComponent<Image>();
        s.direction = UnityEngine.UI.Slider.Direction.LeftToRight;
        s.minValue = min;
        s.maxValue = max;
        // The initial value is set before the listener is attached, so building the slider does
        // not call onChange.
        s.value = value;
        s.onValueChanged.AddListener(onChange);
        return s;
    }

    /// <summary>Botón de encendido y apagado para activar o desactivar una opción.</summary>
    public static Toggle Toggle(
        Transform parent, Vector2 pos, float size, bool value,
        UnityEngine.Events.UnityAction<bool> onChange)
    {
        RectTransform box = Place(Box(parent, "Casilla", new Color32(59, 42, 58, 255)),
                                  new Vector2(0.5f, 0.5f), pos, new Vector2(size, size));
        Outline o = box.gameObject.AddComponent<Outline>();
        o.effectColor = Teal;
        o.effectDistance = new Vector2(2f, -2f);

        RectTransform check = Stretch(Box(box, "Palomita", Orange));
        check.offsetMin = new Vector2(5f, 5f);
        // The check mark is inset 5 units on each side inside the box.
        check.offsetMax = new Vector2(-5f, -5f);

        Toggle t = box.gameObject.AddComponent<Toggle>();
        t.targetGraphic = box.GetComponent<Image>();
        // The Toggle shows this graphic only while isOn is true.
        t.graphic = check.GetComponent<Image>();
        t.isOn = value;
        // As with Slider, the listener comes after the initial value, so onChange does not fire at
        // creation.
        t.onValueChanged.AddListener(onChange);
        return t;
    }

    public static Sprite LoadIcon(string name)
    {
        // Loads from a Resources/Iconos folder. It returns null when the sprite is missing, which
        // Icon and Button handle by hiding the icon or using a text-only layout.
        return Resources.Load<Sprite>("Iconos/" + name);
    }
}
