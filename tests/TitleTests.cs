/*
 * Checks the title scene: a key or a click starts a fade that changes to Intro between 0.5 and 1
 * after the input, and Escape quits without loading. Also checks that the ScreenFader's
 * CanvasGroup alpha only rises from where the fade-in stopped, reaching exactly 1 before the scene
 * loads.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityStandIn;
using Xunit;

public class TitleTests : Play
{
    [Theory, InlineData(false), InlineData(true)]
    public void AKeyOrAClickFadesIntoTheGame(bool click)
    {
        Load(Scenes.Title);
        if (click) Host.Click(); else Host.Press(Key.Space);
        Host.Run(0.5f);
        Assert.Equal(Scenes.Title, Scene);
        Host.Run(0.5f);
        Assert.Equal(Scenes.Intro, Scene);
    }

    [Fact]
    public void EscQuitsAndLoadsNothing()
    {
        Load(Scenes.Title);
        Tap(Key.Escape, 2f);
        Assert.True(Quit);
        Assert.Equal(Scenes.Title, Scene);
    }

    [Fact]
    public void TheFaderFadesInAndLoadsOnlyOnceBlackEvenWhenCutShort()
    {
        // The 0.4 passed to Load leaves the fade-in partway, so its alpha must fall between 0.2
        // and 0.8.
        Load(Scenes.Title, 0.4f);
        var fader = Object.FindFirstObjectByType<ScreenFader>();
        var group = fader.GetComponent<CanvasGroup>();
        float half = group.alpha;
        Assert.InRange(half, 0.2f, 0.8f);

        fader.FadeToScene(Scenes.Level1);
        var alphas = new List<float>();
        // The 120-frame cap keeps the loop finite if the fader never loads a scene.
        for (int i = 0; i < 120 && Scene == Scenes.Title; i++)
        {
            Host.Frame();
            alphas.Add(group.alpha);
        }
        Assert.Equal(Scenes.Level1, Scene);
        Assert.True(alphas[0] >= half, "the fade out starts where the fade in was");
        // Equality with a sorted copy shows alpha never dropped.
        Assert.Equal(alphas.OrderBy(a => a), alphas);
        Assert.Equal(1f, alphas[^1]);
        // Only the last sample is 1, so the load came on the first black frame.
        Assert.True(alphas[^2] < 1f, "it loads as soon as it is black");
    }
}
