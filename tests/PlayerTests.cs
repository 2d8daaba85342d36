/*
 * Holds D in Level1 and uses a local Moved helper to check that walking stops under UI locks,
 * during an interact and while a pose is held, then resumes after each.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityStandIn;
using Xunit;

public class PlayerTests : Play
{
    [Fact]
    public void EnedinaWalksWithDButNotWhileLockedInteractingOrPosing()
    {
        Enter(Scenes.Level1, 2);
        var animator = Player.GetComponent<Animator>();
        float x = 0f;
        // Moved runs the host for the given time and counts only a rightward gain above 0.1. It
        // saves the new x so each call measures from the last.
        bool Moved(float seconds)
        {
            Host.Run(seconds);
            bool moved = Player.transform.position.x > x + 0.1f;
            x = Player.transform.position.x;
            return moved;
        }

        Host.Hold(Key.D);
        Assert.True(Moved(0.5f));
        Assert.Equal(1.5f, x, 0.01f);
        Assert.Equal("Walk", animator.state);

        var ui = GameUI.I;
        ui.Lock();
        // Two locks and one unlock leave one lock held.
        ui.Lock();
        ui.Unlock();
        Assert.False(Moved(0.3f)); // locks nest
        ui.Unlock();
        // If this extra unlock pushed the count below zero, the single lock that follows would not
        // stop movement.
        ui.Unlock(); // one too many: ignored
        ui.Lock();
        Assert.False(Moved(0.3f));
        ui.Unlock();
        Assert.True(Moved(0.3f));

        Player.PlayInteract(0.75f);
        // The 0.75 interact outlasts this 0.6 run, so the next 0.3 run moves again.
        Assert.False(Moved(0.6f));
        Assert.Equal("Interact", animator.state);
        Assert.True(Moved(0.3f));

        Player.HoldPose("Back");
        Assert.False(Moved(1f));
        Assert.Equal("Back", animator.state);
        Player.ReleasePose();
        Assert.True(Moved(0.3f));

        Host.Release(Key.D);
        Host.Frame();
        Assert.Equal("Idle", animator.state);
    }
}
