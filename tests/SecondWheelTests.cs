/*
 * Steers the second wheel first by touch, then by mouse once Version is set, and checks the angle
 * in RWC, the wheel's z rotation and the upper limit on RWC.
 */
using UnityEngine;
using Xunit;

public class SecondWheelTests
{
    [Fact]
    public void DraggingByTouchOrMouseTurnsTheWheelWithinItsLimit()
    {
        using var game = new Game();
        WheelSteering wheel = Game.Get<WheelSteering>("SecondWheel");
        game.Run("call SecondWheel WheelSteering MouseDown");
        game.Run("touch SecondWheel down 1000 300");
        game.Frame();
        game.Run("touch SecondWheel drag 1050 300");
        game.Frame();
        // 50 px to the right, 100 px above the centre: about 19.2 degrees clockwise.
        Assert.InRange(wheel.RWC, 19.1f, 19.3f);
        // The z rotation is 360 minus RWC, so 19.2 degrees clockwise shows as about 340.8.
        Assert.InRange(wheel.Wheel.rotation.eulerAngles.z, 340.7f, 340.9f);

        game.Run("call SecondWheel WheelSteering MouseUp");
        game.Run("touch SecondWheel up 1050 300");
        // From here the wheel is driven through the mouse command instead of touch.
        game.Run("set SecondWheel WheelSteering Version true");
        game.Run("call SecondWheel WheelSteering MouseDown");
        game.Run("mouse 1050 300");
        game.Frame();
        game.Run("mouse 1000 300");
        game.Frame();
        // Back 50 px at 100 px from the centre: about 21.5 degrees anticlockwise.
        Assert.InRange(wheel.RWC, -2.4f, -2.1f);

        // Past the limit, one frame clamps RWC to 900.
        game.Run("set SecondWheel WheelSteering RWC 2000");
        game.Frame();
        Assert.Equal(900, wheel.RWC);
    }
}
