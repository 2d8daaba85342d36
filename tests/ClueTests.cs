/*
 * Plays clue objects in the levels and checks the question loop: wrong answers cost points and
 * bar, a ruled-out option stays off, and the right answer scores and files the clue, with every
 * attempt logged. It also covers a clue with no question, a script page that vanishes once
 * collected, and hand-written clue texts that must survive the library.
 */
using UnityEngine.InputSystem;
using Xunit;

public class ClueTests : Play
{
    [Fact]
    public void AClueAsksUntilRightThenGoesInTheJournal()
    {
        Enter(Scenes.Level1, 2);
        WalkTo(4f); // the poster, past the card (+10)
        Assert.Contains("Interact", Screen);
        Tap(Key.E, 0.6f);
        Lines(1);

        // The wrong answer takes 5 of the card's 10 points, drops the bar to 40% and marks the
        // option off.
        Answer(Key.Digit1); // "write"
        Assert.Contains("Try again! Enedina = she.", Screen);
        Assert.Contains("[1)  write (off)]", Screen);
        Assert.Contains("POINTS 5", Screen);
        Assert.Contains("bar 40%", Screen);
        // Pressing the marked-off option again changes nothing, and the earlier retry line is
        // still shown.
        Tap(Key.Digit1); // ruled out
        Assert.Contains("Try again!", Screen);

        Answer(Key.Digit2); // "writes"
        Assert.Contains("Correct! Enedina writes stories.", Screen);
        // The right answer adds 20 to the 5 left, giving 25, and the bar climbs back to 60%.
        Assert.Contains("POINTS 25", Screen);
        Assert.Contains("bar 60%", Screen);
        Lines(3);

        Assert.Equal(new[] { "My Own Story" }, GameSession.I.ClueNames);
        Assert.Contains("+10  My Own Story", Screen);
        // Filing the clue adds 10 more: 25 + 10 = 35.
        Assert.Contains("POINTS 35", Screen);
        Assert.Contains("MISSION  Find your camera.", Screen);
        Assert.Contains("Clues: 1/3", Screen);
        string log = Log.ToString();
        // Each attempt logs its answer and result, and then one summary line counts the attempts.
        Assert.Contains("[METRIC LOG] N1_Poster attempt=1 answer=\"write\" correct=False", log);
        Assert.Contains("[METRIC LOG] N1_Poster attempt=2 answer=\"writes\" correct=True", log);
        Assert.Contains("[METRIC LOG] N1_Poster attempts=2 success=True seconds=", log);
    }

    [Fact]
    public void AWrongAnswerAtOneEnergyGivesThreeBack()
    {
        Enter(Scenes.Level1, 2);
        GameSession.I.AddEnergy(-1);
        Examine(4f);
        Lines(1);
        Answer(Key.Digit1);
        // One energy taken beforehand plus one wrong answer leave the bar at 20%, which is not yet
        // tired.
        Assert.Contains("bar 20%", Screen);
        Assert.DoesNotContain("tired", Screen);
        Answer(Key.Digit3);
        // The next wrong answer brings the tired line and sets Energy back to 3.
        Assert.Contains("Enedina is tired... Let's try again!", Screen);
        Assert.Equal(3, GameSession.I.Energy);
    }

    /// <summary>
    /// The desk plays its three lines and moves the mission on, but it adds no clue, no points and
    /// no journal entry.
    /// </summary>
    [Fact]
    public void TheDeskTalksButCountsNothing()
    {
        Enter(Scenes.Level1, 2);
        Examine(2f);
        Lines(3);
        Assert.Contains("MISSION  Look at your movie project.", Screen);
        Assert.Contains("Clues: 0/3", Screen);
        Assert.Contains("POINTS 0", Screen);
        Assert.DoesNotContain("My Desk", Screen);
        Assert.Empty(GameSession.I.ClueNames);
    }

    [Fact]
    public void AScriptPageDisappearsOnceCollected()
    {
        Enter(Scenes.Level3, 3);
        Assert.Contains("Hoja 1 (2.0)", Screen);
        Examine(2f);
        Lines(2);
        Answer(Key.Digit2);
        RunUntil(() => Screen.Contains("Script Pages: 1/5"));
        // Once the page is counted, its label leaves the screen.
        Assert.DoesNotContain("Hoja 1", Screen);
        Assert.Contains("+10  Script Page 1", Screen);
    }

    [Fact]
    public void ACustomClueKeepsItsHandWrittenTexts()
    {
        var door = new UnityEngine.GameObject("Door").AddComponent<Clue>();
        door.hasQuestion = false;
        door.before = new[] { "Locked?" };
        door.nextObjective = "Open it.";
        // Apply must leave the fields that were already set by hand as they are.
        ClueLibrary.Apply(door);
        Assert.False(door.hasQuestion);
        Assert.Equal(new[] { "Locked?" }, door.before);
        Assert.Equal("Open it.", door.nextObjective);
    }
}
