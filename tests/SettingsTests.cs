/*
 * Checks the settings room, the menu overlay, the tutorial pages, the log switch, the minimap icon
 * and the language texts. Bars and dropdowns in room 1 are only read into SystemScript while that
 * room is selected, and moving from room 1 straight to room 0 writes the file. Each test restarts
 * the game on its own save folder to see what a later start shows.
 */
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
    static SystemScript Sys => Game.Get<SystemScript>("System");
    /// <summary>
    /// Reads one attribute from the file on disk, so each call sees the latest write.
    /// </summary>
    static string Saved(Game game, string name) => XDocument.Load(game.Config).Root.Attribute(name).Value;

    [Fact]
    public void Room1CopiesTheControlsIntoTheSettingsAndLeavingItForRoom0Saves()
    {
        using var game = new Game();
        // In the game scene the defaults are full sound and steering force back, angle 0, language
        // 0 and sensitivity 0.5, with music playing.
        Assert.Equal((1f, 1f, 0, 0f, 0.5f), (Game.Get<Scrollbar>("SoundBar").value, Game.Get<Scrollbar>("SteeringForceBackBar").value,
            Game.Get<Dropdown>("WheelAngleDrop").value, Game.Get<Scrollbar>("LanguageBar").value, Game.Get<Scrollbar>("SensivityBar").value));
        Assert.True(Game.Get<AudioSource>("Music").isPlaying);

        // Outside room 1 the bars are not read.
        game.Run("set SoundBar Scrollbar value 0");
        game.Frame();
        Assert.Equal(1, Sys.Sound);

        game.Run("call Canvas CanvasScript SelectRoom 1");
        game.Run("set WheelAngleDrop Dropdown value 2");
        game.Run("set RightLeftBar Scrollbar value 0");
        game.Run("set SteeringOrButtonsBar Scrollbar value 1");
        // The SoundBar value of 0 set earlier is read now too, so Sound becomes 0 and the music
        // stops; SteeringOrButtonsBar 1 with RightLeftBar 0 gives ControlSet 3.
        game.Wait(0.05f);
        Assert.Equal((0, 2, 3), (Sys.Sound, Sys.SteeringAngle, Sys.ControlSet));
        Assert.False(Game.Get<AudioSource>("Music").isPlaying);

        // Leaving room 1 for another room, and that room for room 0, saves nothing.
        game.Run("call Canvas CanvasScript SelectRoom 2");
        game.Run("call Canvas CanvasScript SelectRoom 0");
        // Going from room 1 to room 2 and then to 0 leaves the file as it was, and the controls
        // still show set 0.
        Assert.Equal("1", Saved(game, "Sound"));
        Assert.True(Game.Obj("Controls0").activeSelf);

        game.Run("call Canvas CanvasScript SelectRoom 1");
        game.Frame();
        game.Run("call Canvas CanvasScript SelectRoom 0");
        // Room 1 straight to room 0 saves all three values and shows only Controls3.
        Assert.Equal(("0", "2", "3"), (Saved(game, "Sound"), Saved(game, "Angle"), Saved(game, "ControlSet")));
        Assert.Equal(new[] { false, false, false, true }, new[] { 0, 1, 2, 3 }.Select(i => Game.Obj("Controls" + i).activeSelf));
        Assert.False(Game.Obj("Room1").activeSelf);
        Assert.True(Game.Obj("Room0").activeSelf);

        // A second start shows the saved set's controls.
        game.Start();
        Assert.Equal(new[] { false, false, false, true }, new[] { 0, 1, 2, 3 }.Select(i => Game.Obj("Controls" + i).activeSelf));
    }

    [Fact]
    public void TheFourControlSetsMapToAndFromTheTwoBars()
    {
        using var game = new Game();
        // (ControlSet, SteeringOrButtonsBar, RightLeftBar)
        var sets = new[] { (0, 0f, 1f), (1, 0f, 0f), (2, 1f, 1f), (3, 1f, 0f) };
        foreach (var (set, wheel, side) in sets)
        {
            game.Run("set System SystemScript ControlSet " + set);
            game.Run("key P");
            game.Frame();
            // After saving and restarting, the bars show the saved set.
            game.Start();
            Assert.Equal((wheel, side), (Game.Get<Scrollbar>("SteeringOrButtonsBar").value, Game.Get<Scrollbar>("RightLeftBar").value));
        }
        game.Run("call Canvas CanvasScript SelectRoom 1");
        // In room 1 the same bar pairs map back to each set.
        foreach (var (set, wheel, side) in sets)
        {
            game.Run("set SteeringOrButtonsBar Scrollbar value " + wheel);
            game.Run("set RightLeftBar Scrollbar value " + side);
            game.Frame();
            Assert.Equal(set, Sys.ControlSet);
        }
    }

    [Fact]
    public void TheMenuOverlayTutorialPagesLogAndMinimap()
    {
        using var game = new Game();
        Assert.True(Game.Obj("LogButton").activeSelf);
        Assert.True(Game.Obj("LogPanel").activeSelf);

        game.Run("call Canvas CanvasScript MenuOpen");
        Assert.True(Game.Obj("Room3").activeSelf);
        game.Run("call Canvas CanvasScript SelectRoom 3");
        // Selecting room 3 only closes the overlay and keeps room 0 as the selected room.
        Assert.False(Game.Obj("Room3").activeSelf);
        Assert.Equal(0, Game.Get<CanvasScript>("Canvas").selectedRoom);

        game.Run("call Canvas CanvasScript SelectRoom 2");
        game.Run("call Canvas CanvasScript Tutorial -1");
        // Page −1 from page 0 wraps to page 2, and two steps forward go 2, 0, 1, so the three
        // pages wrap both ways.
        Assert.True(Game.Obj("TutorialPage2").activeSelf);
        Assert.False(Game.Obj("TutorialPage0").activeSelf);
        game.Run("call Canvas CanvasScript Tutorial 1");
        game.Run("call Canvas CanvasScript Tutorial 1");
        Assert.True(Game.Obj("TutorialPage1").activeSelf);
        // Leaving the tutorial turns back to its first page.
        game.Run("call Canvas CanvasScript SelectRoom 0");
        Assert.True(Game.Obj("TutorialPage0").activeSelf);
        Assert.False(Game.Obj("TutorialPage1").activeSelf);

        Game.Obj("Player").transform.position = new Vector3(100, 1, 50);
        game.Frame();
        // After one frame the icon follows the Player moved to (100, 1, 50).
        Assert.Equal(-112.2f, Game.Obj("PlayerIcon").transform.localPosition.x, 3);
        Assert.Equal(-187.2f, Game.Obj("PlayerIcon").transform.localPosition.y, 3);

        game.Run("call Canvas CanvasScript SetLog");
        // SetLog writes Log 2 to the file at once, and after a restart and one frame the log
        // button and panel are hidden.
        Assert.Equal("2", Saved(game, "Log"));
        game.Start();
        game.Frame();
        Assert.False(Game.Obj("LogButton").activeSelf);
        Assert.False(Game.Obj("LogPanel").activeSelf);

        game.Run("call Canvas CanvasScript MainMenu");
        Assert.True(Game.Obj("Loading").activeSelf);
        SystemScript before = Game.Get<SystemScript>("System");
        game.Frame();
        // A new SystemScript instance after one frame shows that MainMenu loads the scenes again.
        Assert.NotSame(before, Game.Get<SystemScript>("System"));
    }

    [Fact]
    public void TheLanguageSwitchesTheTextsAndIsSavedAtOnce()
    {
        using var game = new Game();
        // Language 0 shows the Ru labels.
        Assert.True(Game.Obj("MoneyLabelRu").activeSelf);
        Assert.False(Game.Obj("MoneyLabelEn").activeSelf);

        game.Run("set LanguageBar Scrollbar value 1");
        game.Frame();
        game.Frame();
        // Two frames pass before the file holds Lang 1, while the settings labels switch to En.
        Assert.Equal("1", Saved(game, "Lang"));
        Assert.True(Game.Obj("SettingsLabelEn").activeSelf);
        Assert.False(Game.Obj("SettingsLabelRu").activeSelf);

        game.Start();
        Assert.True(Game.Obj("MoneyLabelEn").activeSelf);
        Assert.False(Game.Obj("MoneyLabelRu").activeSelf);
    }
}
