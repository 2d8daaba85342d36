/*
 * Fades a full-screen CanvasGroup. It starts opaque and fades out on Start. FadeToScene cancels
 * any running fade, fades from the current alpha up to opaque, then loads the scene. Fades run on
 * unscaled time, so they still advance when Time.timeScale is zero. Raycast blocking is off, so
 * clicks pass through during a fade.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Transición breve entre escenas. El componente CanvasGroup se configura
/// automáticamente cuando se añade el script.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class ScreenFader : MonoBehaviour
{
    public float fadeTime = 0.8f;

    private CanvasGroup group;

    private void Awake()
    {
        group = GetComponent<CanvasGroup>();
        group.alpha = 1f;
        group.blocksRaycasts = false;
    }

    private void Start()
    {
        StartCoroutine(Fade(1f, 0f));
    }

    public void FadeToScene(string sceneName)
    {
        // Stops the fade-out from Start so two coroutines never fight over alpha.
        StopAllCoroutines();
        StartCoroutine(FadeAndLoad(sceneName));
    }

    private IEnumerator FadeAndLoad(string sceneName)
    {
        yield return Fade(group.alpha, 1f);
        SceneManager.LoadScene(sceneName);
    }

    private IEnumerator Fade(float from, float to)
    {
        // Steps by unscaled frame time. After the loop, alpha is set exactly to the target.
        for (float t = 0f; t < fadeTime; t += Time.unscaledDeltaTime)
        {
            group.alpha = Mathf.Lerp(from, to, t / fadeTime);
            yield return null;
        }
        group.alpha = to;
    }
}
