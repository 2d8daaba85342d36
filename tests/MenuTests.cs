/*
 * Checks the journal and the pause menu. Tab opens the journal and freezes play, and Escape closes
 * it without pausing. The journal waits for any dialogue to finish. Escape pauses time and
 * dialogue until Escape or Resume, and a pause ends when its scene is replaced.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityStandIn;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void TabOpensTheJournalAndLocksTheGameEscClosesItWithoutPausing()
    {
        Enter(Scenes.Level1, 2);
        // A clue and an achievement are added directly so the journal has entries to list.
        GameSession.I.AddClue("My Camera", "Enedina's camera.");
        GameSession.I.AddAchievement("Dreamer");
        Tap(Key.Tab);
        Assert.Contains("CLUE JOURNAL", Screen);
        Assert.Contains("1. My Camera / Enedina's camera.", Screen);
        Assert.Contains("ACHIEVEMENTS / Dreamer", Screen);
        Assert.Contains("(frozen)", Screen);

        Tap(Key.Escape);
        Assert.DoesNotContain("CLUE JOURNAL", Screen);
        Assert.False(PauseMenu.Paused);
        Assert.DoesNotContain("PAUSED", Screen);
        Assert.DoesNotContain("(frozen)", Screen);
    }

    [Fact]
    public void TheJournalWaitsForTheDialogueAndTabClosesIt()
    {
        Load(Scenes.Level1);
        RunUntil(() => Screen.Contains("Good morning!"));
        Tap(Key.Tab);
        // Tab is ignored while a dialogue line is up.
        Assert.DoesNotContain("CLUE JOURNAL", Screen);
        Lines(2);
        Tap(Key.Tab);
        Assert.Contains("No clues yet", Screen);
        Tap(Key.Tab);
        Assert.DoesNotContain("CLUE JOURNAL", Screen);
        Assert.DoesNotContain("(frozen)", Screen);
    }

    [Fact]
    public void EscPausesDialogueAndTimeUntilEscOrResume()
    {
        Load(Scenes.Level1);
        RunUntil(() => Screen.Contains("Good morning!") && Screen.Contains("SPACE  >"));
        Tap(Key.Escape);
        Assert.Contains("PAUSED", Screen);
        // Pausing stops time, and Space does not move the dialogue on while paused.
        Assert.Equal(0f, Time.timeScale);
        Tap(Key.Space);
        Assert.Contains("Good morning!", Screen);

        Tap(Key.Escape);
        Assert.DoesNotContain("PAUSED", Screen);
        Assert.Equal(1f, Time.timeScale);
        // Escape opens the menu again, and this time the Resume button closes it.
        Tap(Key.Escape);
        Host.Click(ScreenText.ButtonLabelled("Resume"));
        Host.Run(0.5f);
        Assert.DoesNotContain("PAUSED", Screen);
        Assert.Equal(1f, Time.timeScale);
        Tap(Key.Space);
        // Once unpaused, Space moves past the line.
        Assert.DoesNotContain("Good morning!", Screen);

        // Paused while the next scene loads: the menu goes with its scene, and so does the pause.
        GameUI.I.LoadScene(Scenes.Level2);
        // Escape is pressed during the load, so the menu opens over the scene being left.
        Tap(Key.Escape, 1f);
        Assert.Equal(Scenes.Level2, Scene);
        Assert.False(PauseMenu.Paused);
        Assert.Equal(1f, Time.timeScale);
    }
}
