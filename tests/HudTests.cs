/*
 * Checks the heads-up display: the prompt text, timed toasts and the frozen wait before a scene
 * change.
 */
using UnityStandIn;
using Xunit;

public class HudTests : Play
{
    [Fact]
    public void PromptToastAndSceneLoad()
    {
        Enter(Scenes.Level1, 2);
        var ui = GameUI.I;
        ui.ShowPrompt("Press E to open the door");
        // The shown prompt drops its "Press E to" lead and capitalizes the rest.
        Assert.Contains("  Open the door", Screen);
        Assert.DoesNotContain("Press E", Screen);

        ui.Toast("+10  THE MOON");
        Host.Run(1.5f);
        Assert.Contains("+10  THE MOON", Screen);
        ui.Toast("+10  THE STAR");
        Host.Run(2.1f); // past the first toast's 2.2 s
        Assert.Contains("+10  THE STAR", Screen);
        Host.Run(0.2f);
        // The second toast keeps its own 2.2 s from when it was posted, so it is still shown at
        // 2.1 s and gone by 2.3 s.
        Assert.DoesNotContain("THE STAR", Screen);

        ui.LoadScene(Scenes.Level2);
        Host.Run(0.5f);
        // After 0.5 s the old scene is still up and frozen; by 0.7 s the new one has loaded.
        Assert.Equal(Scenes.Level1, Scene);
        Assert.Contains("(frozen)", Screen);
        Host.Run(0.2f);
        Assert.Equal(Scenes.Level2, Scene);
    }
}
