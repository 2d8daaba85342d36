using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using TMPro;

/// <summary>
/// The Missing Day - cinematic introduction. Four slides with key info about
/// English in Mexico in 2025: rank 103rd, score 440 vs 488 world average, the
/// gaps in writing and speaking, and the story teaser, followed by an optional
/// animatic video. ENTER/SPACE skips to the next slide, ESC skips everything.
///
/// The slides are drawn in code, so the cinematic carries the real numbers
/// without depending on an image pipeline.
/// </summary>
public class CinematicIntro : MonoBehaviour
{
    /// <summary>
    /// Builds one slide's content inside the slide's stretched root.
    /// </summary>
    delegate void Fill(RectTransform slide);

    public string nextScene = "N1_MiCuarto";
    public float secondsPerSlide = 6f;
    public VideoClip animatic; // null = no animatic; the game still starts.

    RectTransform canvas;
    CanvasGroup slideGroup;          // fades instead of scene-cutting
    RectTransform slideRoot;
    bool skipAll;

    /// <summary>
    /// Slides run strictly in order. Once ESC sets skipAll, every later Slide returns at once and
    /// the animatic is skipped, so the scene change comes next.
    /// </summary>
    IEnumerator Start()
    {
        canvas = UIKit.Canvas(transform, "Cinematica", 10);
        UIKit.Stretch(UIKit.Box(canvas, "Negro", Color.black));

        // Always-visible skip hints.
        var hint = UIKit.Place(new GameObject("Ayuda", typeof(RectTransform)).GetComponent<RectTransform>(),
            new Vector2(1f, 0f), new Vector2(-150f, 24f), new Vector2(280f, 24f));
        hint.SetParent(canvas, false);
        UIKit.Text(hint, "ENTER  next     ESC  skip", 13, UIKit.Teal, TextAlignmentOptions.Right);

        // ---- Slide 1: the 103rd rank ----
        yield return Slide(s =>
        {
            Title(s, "In 2025, Mexico ranked <color=#EE8A3A>103rd</color> in English proficiency.", 30f, 60f);
            Note(s, "En 2025, México quedó en el lugar 103 del índice de dominio del inglés EF EPI.", -20f);
        });

        // ---- Slide 2: 440 vs 488 ----
        yield return Slide(s =>
        {
            Title(s, "Mexico is <color=#EE8A3A>below</color> the world average", 28f, 150f);
            Bar(s, "Mexico", 440, 600f, 40f, UIKit.Orange);
            Bar(s, "World average", 488, 600f, -20f, UIKit.Teal);
            Note(s, "Puntaje EF EPI 2025: México 440, promedio mundial 488 (19 puntos menos que el año anterior).", -110f);
        });

        // ---- Slide 3: where the gap is ----
        yield return Slide(s =>
        {
            Title(s, "The hardest skills: <color=#EE8A3A>writing</color> and <color=#EE8A3A>speaking</color>", 28f, 170f);
            Bar(s, "Reading", 455, 600f, 90f, UIKit.Teal);
            Bar(s, "Listening", 422, 600f, 40f, UIKit.Teal);
            Bar(s, "Speaking", 413, 600f, -10f, UIKit.Orange);
            Bar(s, "Writing", 399, 600f, -60f, UIKit.Orange);
            Note(s, "Fuente: EF English Proficiency Index 2025, ficha de México.", -140f);
        });

        // ---- Slide 4: the story teaser ----
        yield return Slide(s =>
        {
            Title(s, "Enedina wants to tell her own stories...\n<size=75%>in English.</size>", 32f, 40f);
            Note(s, "The Missing Day: aprender inglés (Present Simple) explorando, jugando y descubriendo.", -60f);
        });

        // ---- Animatic video (optional; game starts if missing) ----
        if (animatic != null && !skipAll)
        {
            yield return PlayVideo();
        }

        // Runs whether the slides timed out, were skipped or had no animatic, so the game always
        // reaches nextScene.
        SceneManager.LoadScene(nextScene);
    }

    // Each slide fades in/out instead of cutting the scene.
    IEnumerator Slide(Fill fill)
    {
        // Nothing is built for a slide once ESC has been pressed.
        if (skipAll) yield break;
        var go = new GameObject("Lamina", typeof(RectTransform));
        go.transform.SetParent(canvas, false);
        slideRoot = UIKit.Stretch((RectTransform)go.transform);
        slideGroup = go.AddComponent<CanvasGroup>();
        slideGroup.alpha = 0f;
        fill(slideRoot);
        yield return FadeGroup(slideGroup, 0f, 1f, 0.6f);
        yield return null; // let input/layout settle before listening
        // Measured with scaled Time.time, while the fades use unscaled time. ENTER/SPACE ends the
        // slide early, and ESC also ends every later slide.
        float until = Time.time + secondsPerSlide;
        while (Time.time < until)
        {
            if (EscPressed()) { skipAll = true; break; }
            if (NextPressed()) break;
            yield return null;
        }
        // The fade-out still plays after a skip. Destroying the slide afterwards leaves the canvas
        // empty for the next one.
        yield return FadeGroup(slideGroup, 1f, 0f, 0.4f);
        Destroy(go);
    }

    IEnumerator PlayVideo()
    {
        // Stretch to the canvas (aspect kept by the AspectRatioFitter)
        // so the video fills the 16:9 screen instead of a corner.
        var vGo = new GameObject("Video", typeof(RectTransform));
        var vRoot = UIKit.Stretch(vGo.GetComponent<RectTransform>());
        vRoot.SetParent(canvas, false);
        UIKit.Stretch(vRoot);
        var raw = vRoot.gameObject.AddComponent<RawImage>();
        var fit = vRoot.gameObject.AddComponent<AspectRatioFitter>();
        fit.aspectMode = AspectRatioFitter.AspectMode.FitInParent;
        fit.aspectRatio = 16f / 9f;
        vRoot.SetAsFirstSibling(); // above the black background, behind the hint text
        // Index 1 puts the video right after the black box, which is child 0.
        vRoot.SetSiblingIndex(1);
        var vp = gameObject.AddComponent<VideoPlayer>();
        vp.playOnAwake = false;
        vp.clip = animatic;
        vp.renderMode = VideoRenderMode.APIOnly; // the texture is read below and shown on the RawImage
        vp.audioOutputMode = VideoAudioOutputMode.None; // the background music keeps playing
        bool finished = false;
        // Raised when the clip reaches its end. Until then the loop below keeps showing frames.
        vp.loopPointReached += _ => finished = true;
        vp.Prepare();
        while (!vp.isPrepared) yield return null;
        raw.texture = vp.texture;
        vp.Play();
        yield return null; // let VideoPlayer allocate/attach the real render texture
        while (!finished)
        {
            if (EscPressed() || NextPressed()) break; // skip the video
            raw.texture = vp.texture; // refresh in case the VideoPlayer rebuilds its texture mid-playback
            yield return null;
        }
        // Reached both at the natural end and on a skip, just before the scene load in Start.
        vp.Stop();
    }

    // ---------------------------------------------------------------------
    // Slide building helpers
    // ---------------------------------------------------------------------

    // pivot (0.5,0.5) so anchored y is measured from the center; each slide
    // has its own layout, so these small helpers place things by hand.
    static void Title(RectTransform s, string text, float size, float y)
    {
        // The title is 820x120, centred horizontally, with y measured from the slide centre.
        var t = UIKit.Place(new GameObject("Titulo", typeof(RectTransform)).GetComponent<RectTransform>(),
            new Vector2(0.5f, 0.5f), new Vector2(0f, y), new Vector2(820f, 120f));
        t.SetParent(s, false);
        var tmp = UIKit.Text(t, text, size, UIKit.Cream, TextAlignmentOptions.Center);
        tmp.fontStyle = FontStyles.Bold;
    }

    static void Note(RectTransform s, string text, float y)
    {
        var t = UIKit.Place(new GameObject("Nota", typeof(RectTransform)).GetComponent<RectTransform>(),
            new Vector2(0.5f, 0.5f), new Vector2(0f, y), new Vector2(820f, 60f));
        t.SetParent(s, false);
        UIKit.Text(t, text, 17f, UIKit.Teal, TextAlignmentOptions.Center);
    }

    // Labeled bar whose fill is proportional to value/max (reads like the charts).
    static void Bar(RectTransform s, string label, int value, float max, float y, Color color)
    {
        var row = UIKit.Place(new GameObject(label, typeof(RectTransform)).GetComponent<RectTransform>(),
            new Vector2(0.5f, 0.5f), new Vector2(0f, y), new Vector2(760f, 36f));
        row.SetParent(s, false);
        var name = UIKit.Text(row, label, 18f, UIKit.Cream, TextAlignmentOptions.MidlineRight);
        // The label keeps only the left 200 of the 760 px row, right-aligned against the bar.
        name.rectTransform.offsetMax = new Vector2(-560f, 0f);

        var bar = UIKit.Box(row, "Barra", color);
        bar.anchorMin = new Vector2(0f, 0.15f);
        bar.anchorMax = new Vector2(0f, 0.85f);
        bar.pivot = new Vector2(0f, 0.5f);
        bar.anchoredPosition = new Vector2(215f, 0f);
        // The bar is 460 px at value == max. For example, 440/600 gives about 337 px and 488/600
        // about 374 px, starting at x = 215.
        bar.sizeDelta = new Vector2(460f * value / max, 0f);

        var num = UIKit.Text(row, value.ToString(), 18f, UIKit.Gold, TextAlignmentOptions.MidlineLeft);
        // The number starts 10 px past the bar's end. For example, 440 sits at 225 + 337 = about
        // 562 px.
        num.rectTransform.offsetMin = new Vector2(225f + 460f * value / max, 0f);
        num.fontStyle = FontStyles.Bold;
    }

    // Animates a canvas group's alpha using unscaled time.
    static IEnumerator FadeGroup(CanvasGroup g, float from, float to, float seconds)
    {
        // Unscaled time keeps fades running even when timeScale is 0.
        for (float t = 0f; t < seconds; t += Time.unscaledDeltaTime)
        {
            g.alpha = Mathf.Lerp(from, to, t / seconds);
            yield return null;
        }
        // The last loop step can stop short of the target, so alpha is set exactly here.
        g.alpha = to;
    }

    static bool NextPressed()
    {
        var k = Keyboard.current;
        // With no keyboard connected this returns false, and the slide waits out its timer.
        return k != null && (k.enterKey.wasPressedThisFrame || k.numpadEnterKey.wasPressedThisFrame || k.spaceKey.wasPressedThisFrame);
    }

    static bool EscPressed() =>
        Keyboard.current != null && Keyboard.current.escapeKey.wasPressedThisFrame;
}
