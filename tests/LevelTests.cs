/*
 * Plays level 1 from its banner to its completion and checks the pickups in it, plus a pickup with
 * no game manager present.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityStandIn;
using Xunit;

public class LevelTests : Play
{
    [Fact]
    public void ALevelOpensWithItsBannerAndTheLastClueCompletesIt()
    {
        Load(Scenes.Level1);
        Assert.Contains("LEVEL 1", Screen);
        Assert.Contains("MY DREAM", Screen);
        RunUntil(() => Screen.Contains("Good morning!"));
        // The mission stays hidden until the opening dialogue is done.
        Assert.DoesNotContain("MISSION", Screen);
        Lines(2);
        Assert.Contains("MISSION  Explore your room.", Screen);

        Solve(4f, 1, Key.Digit2, 3); // poster
        Solve(6f, 1, Key.Digit2, 2); // camera
        // Two of the three clues do not yet give the achievement.
        Assert.Empty(GameSession.I.Achievements);
        Solve(8f, 2, Key.Digit2, 3); // necklace
        Assert.Contains("Clues: 3/3", Screen);
        RunUntil(() => Screen.Contains("I want to make my own movies."));
        Lines(3);

        Assert.Equal(new[] { "Dreamer" }, GameSession.I.Achievements);
        Assert.Contains("ACHIEVEMENT  Dreamer: You found your three movie treasures!", Screen);
        Assert.Contains("MISSION  Go to the door. Visit Grandma's house.", Screen);
    }

    [Fact]
    public void CardsGiveTheirPointsAndWordAndEnergyFillsTheBar()
    {
        Enter(Scenes.Level1, 2);
        WalkTo(3f);
        Assert.Contains("+10  THE SUN", Screen);
        // Walking over the card gives its 10 points and its word toast, and the object's own name
        // never shows.
        Assert.Contains("POINTS 10", Screen);
        Assert.DoesNotContain("Carta El Sol", Screen);
        WalkTo(5f);
        // The energy pickup raises the bar to 80%.
        Assert.Contains("bar 80%", Screen);
        Assert.DoesNotContain("Energia", Screen);
    }

    [Fact]
    public void WithNoGameManagerAPickupJustVanishes()
    {
        var player = new GameObject("Enedina") { tag = "Player" };
        player.AddComponent<BoxCollider2D>();
        var card = new GameObject("Carta");
        card.AddComponent<BoxCollider2D>().isTrigger = true;
        card.AddComponent<Collectible>();
        Host.Run(0.1f);
        // The destroyed card compares equal to null through Object's == overload.
        Assert.True(card == null);
        Assert.Equal(0, GameSession.I.Score);
        Assert.DoesNotContain("THE SUN", Screen);
    }
}
