// A stand-in for Unity's Video module: a player that plays a clip for its length, then raises
// loopPointReached. Nothing is shown; the start is printed.
using System;

namespace UnityEngine.Video
{
    public enum VideoRenderMode { CameraFarPlane, CameraNearPlane, RenderTexture, MaterialOverride, APIOnly }
    public enum VideoAudioOutputMode { None, AudioSource, Direct, APIOnly }

    public class VideoClip : Object
    {
        public double length { get; }

        /// <summary>Stand-in only: in Unity a clip is an imported asset.</summary>
        public VideoClip(string name, double length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class VideoPlayer : MonoBehaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;

        public bool playOnAwake { get; set; } = true;
        public VideoClip clip { get; set; }
        public VideoRenderMode renderMode { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; }
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public double time { get; private set; }
        public Texture texture { get; private set; }

        public void Prepare()
        {
            isPrepared = clip != null;
            if (isPrepared && texture == null) texture = new Texture2D(16, 9);
        }

        public void Play()
        {
            // Preparation happens at once here and playback starts in the same call, whereas in
            // Unity preparing is asynchronous and Play starts once the clip is ready.
            Prepare();
            if (!isPrepared) return;
            isPlaying = true;
            time = 0;
            Console.WriteLine($"[video] {clip.name} ({clip.length:0.#} s)");
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        void Update()
        {
            if (!isPlaying) return;
            time += Time.unscaledDeltaTime;
            if (time < clip.length) return;
            isPlaying = false;
            loopPointReached?.Invoke(this);
        }
    }
}
