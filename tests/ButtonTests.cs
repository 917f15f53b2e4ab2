/*
 * Checks that each ButtonColliderScript turns the state it is given (active, possible, and the
 * player's InHand flag) into its text, its active and inactive visuals, its collider and the
 * door's animator flag. State is set through commands, and a Frame follows each batch before
 * anything is checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ButtonTests
{
    static ButtonColliderScript Button(string name) => Game.Get<ButtonColliderScript>(name);

    [Fact]
    public void ButtonsShowTheirTextAndVisualsForTheirState()
    {
        using var game = new Game();
        Assert.Equal("Sit down", Button("SeatButton").ButtonText);
        Assert.Equal((false, true), (Game.Obj("SeatButtonActive").activeSelf, Game.Obj("SeatButtonInactive").activeSelf));
        game.Run("set SeatButton ButtonColliderScript active true");
        game.Run("set DoorButton ButtonColliderScript active true");
        game.Run("set ItemBoxButton ButtonColliderScript active true");
        game.Run("set SteeringWheelButton ButtonColliderScript active true");
        game.Run("set Player PlayerScript InHand true");
        game.Frame();
        Assert.Equal((true, false), (Game.Obj("SeatButtonActive").activeSelf, Game.Obj("SeatButtonInactive").activeSelf));
        // CarBagButton is not set active here; its Put in the bed text follows the item in hand.
        Assert.Equal(new[] { "Get out", "Close", "Close the box", "Let go", "Put in the bed" },
            new[] { "SeatButton", "DoorButton", "ItemBoxButton", "SteeringWheelButton", "CarBagButton" }.Select(n => Button(n).ButtonText));
        Assert.True(Game.Get<Animator>("DoorButton").GetBool("Active"));

        // With possible false the seat shows neither visual yet keeps its Get out text, and the
        // steering wheel's collider is disabled.
        game.Run("set SeatButton ButtonColliderScript possible false");
        game.Run("set SteeringWheelButton ButtonColliderScript possible false");
        game.Run("set DoorButton ButtonColliderScript active false");
        game.Run("set CarBagButton ButtonColliderScript active true");
        game.Run("set Player PlayerScript InHand false");
        game.Frame();
        Assert.Equal((false, false), (Game.Obj("SeatButtonActive").activeSelf, Game.Obj("SeatButtonInactive").activeSelf));
        Assert.Equal("Get out", Button("SeatButton").ButtonText);
        Assert.False(Game.Get<BoxCollider>("SteeringWheelButton").enabled);
        Assert.False(Game.Get<Animator>("DoorButton").GetBool("Active"));
        Assert.Equal(("Open", "Nothing to put"), (Button("DoorButton").ButtonText, Button("CarBagButton").ButtonText));
        // With an empty hand, CarBagButton's active goes back to false even though it was just set
        // true.
        Assert.False(Button("CarBagButton").active);
    }
}
