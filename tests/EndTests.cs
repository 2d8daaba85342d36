/*
 * Checks the results screen and the demo's ending: the accuracy, badge, time and metric line built
 * from the session's counts, the Play Again and Main Menu buttons, and the end card's R and Escape
 * keys.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityStandIn;
using Xunit;

public class EndTests : Play
{
    [Fact]
    public void SevenOfNineIsSilverAndPlayAgainStartsANewRun()
    {
        // 65 s of play shows up as 1:05 on screen and as seconds=65 in the log.
        Host.Run(65f);
        GameSession.I.CorrectAnswers = 7;
        GameSession.I.WrongAnswers = 2;
        GameSession.I.AddScore(120);
        Load(Scenes.Results, 0.1f);
        // 7 right out of 9 answered is 77.8%, shown rounded as 78%, which earns the silver badge.
        Assert.Contains("78%  (2/3) SILVER BADGE", Screen);
        Assert.Contains("7 / 9", Screen);
        Assert.Contains("1:05", Screen);
        Assert.Contains("[METRIC LOG] DEMO_COMPLETA attempts=9 success=True seconds=65", Log.ToString());

        Host.Click(ScreenText.ButtonLabelled("Play Again"));
        Host.Run(0.1f);
        Assert.Equal(Scenes.Intro, Scene);
        // Play Again clears the score and the answer counts as it returns to the intro.
        Assert.Equal((0, 0, 0), (GameSession.I.Score, GameSession.I.CorrectAnswers, GameSession.I.WrongAnswers));
    }

    [Theory]
    [InlineData(9, 0, "100%  (3/3) GOLD BADGE", "Excellent, Detective!")]
    [InlineData(0, 0, "0%  (1/3) BRONZE BADGE", "Good try!")]
    public void TheBadgeFollowsTheAccuracy(int right, int wrong, string accuracy, string words)
    {
        // 9 of 9 gives 100% and gold, while 0 of 0 is shown as 0% and bronze.
        GameSession.I.CorrectAnswers = right;
        GameSession.I.WrongAnswers = wrong;
        Load(Scenes.Results, 0.1f);
        Assert.Contains(accuracy, Screen);
        Assert.Contains(words, Screen);
    }

    [Fact]
    public void MainMenuDoesNothingWhenItsSceneIsNotInTheBuild()
    {
        Load(Scenes.Results, 0.1f);
        var results = Object.FindFirstObjectByType<ResultsScreen>();
        // With a scene name that is not in the build, the click must leave the scene unchanged and
        // log no error.
        results.menuScene = "Menu";
        Host.Click(ScreenText.ButtonLabelled("Main Menu"));
        Host.Run(0.5f);
        Assert.Equal(Scenes.Results, Scene);
        Assert.DoesNotContain("Error", Log.ToString());

        results.menuScene = Scenes.Title;
        Host.Click(ScreenText.ButtonLabelled("Main Menu"));
        Host.Run(0.1f);
        Assert.Equal(Scenes.Title, Scene);
    }

    [Fact]
    public void TheExitShowsTheEndCardAndThenRGoesToTheTitle()
    {
        Enter(Scenes.Level3, 3);
        // R does nothing before the end card: the level and its objective stay.
        Tap(Key.R);
        Assert.Equal(Scenes.Level3, Scene);
        Assert.DoesNotContain("END OF THE DEMO", Screen);
        Assert.Contains("Find the five pages", Screen);

        Examine(12f); // the exit: no lines, no question
        Assert.Contains("END OF THE DEMO", Screen);
        Assert.DoesNotContain("Find the five pages", Screen);
        // Reaching the exit logs the demo's completion time in whole seconds.
        Assert.Matches(new Regex(@"\[METRIC LOG\] Demo completada en \d+s"), Log.ToString());

        Tap(Key.R);
        Assert.Equal(Scenes.Title, Scene);
    }

    [Fact]
    public void EscOnTheEndCardQuits()
    {
        Load(Scenes.Level3);
        // Show is called directly, so the end card is up without playing the level.
        Object.FindFirstObjectByType<DemoEnd>().Show();
        Tap(Key.Escape);
        Assert.True(Quit);
    }
}
