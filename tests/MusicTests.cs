/*
 * Checks that boot starts one looping AudioSource at volume 0.35 that keeps playing across a scene
 * load, and that booting without a music clip only logs a BackgroundMusic warning.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class MusicTests : Play
{
    [Fact]
    public void MusicStartsAtBootLoopsAndSurvivesASceneLoad()
    {
        var music = Object.FindFirstObjectByType<AudioSource>();
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal(0.35f, music.volume);
        Load(Scenes.Results);
        Assert.True(music != null && music.isPlaying);
    }

    [Fact]
    public void WithNoClipItWarnsAndCreatesNothing()
    {
        string folder = Host.ResourcesFolder;
        // A fresh empty temp folder leaves no clip to find, and the finally block restores the
        // real folder for later tests.
        Host.ResourcesFolder = Directory.CreateTempSubdirectory().FullName;
        try
        {
            Host.Boot(typeof(GameUI).Assembly);
            Assert.Contains("Warning: BackgroundMusic", Log.ToString());
            Assert.Empty(Object.FindObjectsByType<AudioSource>(FindObjectsSortMode.None));
        }
        finally { Host.ResourcesFolder = folder; }
    }
}
