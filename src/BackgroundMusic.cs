using UnityEngine;

/// <summary>
/// Background music that does not depend on any scene: before the first scene
/// loads, a persistent object is created that loops Resources/Audio/music.
/// </summary>
public static class BackgroundMusic
{
    /// <summary>
    /// Without this object the first scene load would destroy it and the music would stop.
    /// </summary>
    const float MusicVolume = 0.35f; // 35% to leave room for sound effects.
    static AudioSource source;

    // BeforeSceneLoad runs before any scene loads, so the music starts on entry
    // and keeps playing across scene changes.
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void Init()
    {
        // Guards against a second looping source if Init runs again while the first one still
        // exists.
        if (source != null) return;

        var clip = Resources.Load<AudioClip>("Audio/music");
        if (clip == null)
        {
            Debug.LogWarning("BackgroundMusic: no encontré Assets/Resources/Audio/music. La música no sonará.");
            return;
        }

        var go = new GameObject("BackgroundMusic");
        // Created before any scene loads, so without DontDestroyOnLoad the first scene load would
        // destroy it and the music would stop.
        Object.DontDestroyOnLoad(go);
        source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = true;
        source.playOnAwake = false;
        source.volume = MusicVolume;
        source.Play();
    }
}
