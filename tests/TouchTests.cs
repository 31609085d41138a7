/*
 * Tests touch control of the cannons. Finger sends one touch to EngineHost and steps two frames by
 * default so the handles react. Touches at x = -9.5 and 9.5 fall on the left and right handles. A
 * finger must begin on a handle to take it, and while at least one cannon is held the game keeps
 * running.
 */
using UnityEngine;
using Xunit;

public class TouchTests
{
    static HandleScript LeftHandle => Play.Find("EdgeLeft/Handle").GetComponent<HandleScript>();
    static Transform LeftCannon => Play.Find("Player/CannonLeft").transform;

    static void Finger(int id, float x, float y, TouchPhase phase, int frames = 2)
    {
        EngineHost.Touch(id, new Vector2(x, y), phase);
        Play.Frames(frames);
    }

    [Fact]
    public void AFingerThatBeginsOnAHandleDragsItWithinItsRangeAndTheCannonFollows()
    {
        Start.Game();
        Play.Frames(1);
        // Two fingers, one on each handle, hold both cannons, so the game stays unpaused.
        Finger(0, -9.5f, 3.5f, TouchPhase.Began);
        Finger(1, 9.5f, 3.5f, TouchPhase.Began);
        Assert.True(LeftHandle.touchActive);
        Finger(0, -9.5f, -1, TouchPhase.Moved);
        Finger(1, 9.5f, -1, TouchPhase.Moved);
        Assert.Equal(-1, LeftHandle.transform.position.y, 3);
        Assert.Equal(-1, LeftCannon.position.y, 3);
        Assert.Equal(1, Time.timeScale);
        Finger(0, -9.5f, -9, TouchPhase.Moved);
        // Dragging to -9 stops the handle at its -4 limit, where its distance reads 0.
        Assert.Equal(-4, LeftHandle.transform.position.y, 3);
        Assert.Equal(0, LeftHandle.distance, 3);
        Finger(0, -9.5f, -9, TouchPhase.Ended);
        Assert.False(LeftHandle.touchActive);
        Assert.False(LeftCannon.GetComponent<Cannon>().active);
    }

    [Fact]
    public void InvertedTheCannonSitsTheHandlesDistanceBelowTheEdge()
    {
        Start.Game(saved: ("inverted", 1));
        Play.Frames(1);
        Finger(0, -9.5f, 4, TouchPhase.Began);
        Finger(0, -9.5f, 1, TouchPhase.Moved);
        // The handle is moved to 1, which is 5 above the lower edge at -4, so the inverted cannon
        // sits 5 below the top edge: 4 - 5 = -1.
        Assert.Equal(4 - (1 - -4), LeftCannon.position.y, 3);
    }

    [Fact]
    public void ACancelledTouchGoesToTheFirstFingerOverTheHandleElseTheHandleIsReleased()
    {
        Start.Game();
        Play.Frames(1);
        // Finger 1 starts at -3, away from the handle at 4, so finger 0 takes the handle and drags
        // it down to finger 1.
        Finger(1, -9.5f, -3, TouchPhase.Began);
        Finger(0, -9.5f, 4, TouchPhase.Began);
        Finger(0, -9.5f, -3, TouchPhase.Moved);
        // When finger 0 is cancelled, the handle passes to finger 1, which is now over it.
        Finger(0, -9.5f, -3, TouchPhase.Canceled);
        Assert.True(LeftHandle.touchActive);
        Finger(1, -9.5f, 1, TouchPhase.Moved);
        Assert.Equal(1, LeftHandle.transform.position.y, 3);

        // Finger 2 holds the right handle and keeps the game running. After finger 1 ends, finger
        // 3 takes the left handle afresh, and cancelling it with no other finger over the handle
        // releases it.
        Finger(2, 9.5f, 4, TouchPhase.Began);
        Finger(1, -9.5f, 1, TouchPhase.Ended);
        Finger(3, -9.5f, 1, TouchPhase.Began);
        Assert.True(LeftHandle.touchActive);
        Finger(3, -9.5f, 1, TouchPhase.Canceled);
        Assert.False(LeftHandle.touchActive);
    }
}
