/*
 * Runs the intro scene, checks that its four slides and then the animatic appear in order and lead
 * to the first level, and checks that Enter and Escape step through them or skip them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityStandIn;
using Xunit;

public class CinematicTests : Play
{
    static readonly string[] Slides = { "ranked 103rd", "below the world average", "writing and speaking", "her own stories" };

    [Fact]
    public void FourSlidesThenTheAnimaticThenTheFirstLevel()
    {
        Load(Scenes.Intro, 0f);
        var seen = new List<string>();
        // The loop runs at most 2400 frames and ends early once the intro scene has been left.
        for (int i = 0; i < 40 * 60 && Scene == Scenes.Intro; i++)
        {
            Host.Frame();
            string now = Log.ToString().Contains("[video] animatic") ? "video" : Slides.FirstOrDefault(Screen.Contains);
            // An entry is added only when it differs from the last one, so a slide that stays up
            // for many frames counts once.
            if (now != null && (seen.Count == 0 || seen[^1] != now)) seen.Add(now);
        }
        Assert.Equal(Slides.Append("video"), seen);
        // 28 s of slides plus the 3 s animatic come to about 31 s, the middle of the range checked
        // below.
        Assert.Equal(Scenes.Level1, Scene);
        // Four slides of 0.6 s in, 6 s shown and 0.4 s out, then the 3 s animatic.
        Assert.InRange(Time.time, 30.5f, 31.5f);
    }

    [Fact]
    public void EnterGoesToTheNextSlideAndEscSkipsTheRestAndTheVideo()
    {
        Load(Scenes.Intro);
        Tap(Key.Enter, 1.2f);
        Assert.Contains(Slides[1], Screen);
        // Escape skips the animatic as well, so its start line never reaches the log.
        Tap(Key.Escape, 1f);
        Assert.Equal(Scenes.Level1, Scene);
        Assert.DoesNotContain("[video]", Log.ToString());
    }
}
