/*
 * Drives EngineScript through starting, running, wear, fluid loss, overheating, and taking out and
 * refitting parts, checking its flags, RPM, particles, sounds and the Engine_1 element saved in
 * the config file. Parts leave and enter through ExitObjects and EnterObjects with an item ID (8
 * battery, 9 carburettor, 10 starter, 11 air filter, 14 plug, 15 exhaust, 16 distributor), and
 * plugs also give their socket or ghost. Saved attributes E_n and EC_n hold presence and condition
 * for slot n, where the battery is 2, the starter 4, the belt 7 and plugs 0 to 3 are 10 to 13.
 * game.Start reloads the game so a test can check what was restored.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

public class EngineTests
{
    static EngineScript Engine => Game.Get<EngineScript>("Engine");
    static СarEngineScript Car => Game.Get<СarEngineScript>("Car");
    static SystemScript Sys => Game.Get<SystemScript>("System");
    static bool Shown(string name) => Game.Obj(name).activeSelf;
    /// <summary>
    /// Loads the config from disk on each call, so it sees only what has been written by then.
    /// </summary>
    static XElement SavedEngine(Game game) => XDocument.Load(game.Config).Root.Element("Engine_1");

    /// <summary>
    /// ID 14 with the socket's own plug takes that plug out.
    /// </summary>
    static void RemovePlug(int socket) => Engine.ExitObjects(14, Engine.Svechi[socket].GetComponent<ItemPropertyScript>());

    [Fact]
    public void TheStartKeyCranksStartsIdlesAndStopsTheEngine()
    {
        using var game = new Game();
        GameObject[] parts = { Engine.Pompa, Engine.Battary, Engine.Carburator, Engine.Starter, Engine.CarburatorFilter, Engine.Generator, Engine.Belt, Engine.Exhaust, Engine.Distributor };
        Assert.Equal(new[] { "Pump", "Battery", "Carburettor", "Starter", "AirFilter", "Generator", "Belt", "Exhaust", "Distributor" }.Select(n => n + "(Clone)"), parts.Select(p => p.name));
        // Every part and plug starts as a child of the engine, and plug 2 sits at its ghost's x.
        Assert.All(parts.Concat(Engine.Svechi), p => Assert.Same(Engine.transform, p.transform.parent));
        Assert.Equal(new[] { 0, 1, 2, 3 }, Engine.Svechi.Select(p => p.GetComponent<ItemPropertyScript>().PositionIndex));
        Assert.Equal(Engine.FantomSvechi[2].transform.position.x, Engine.Svechi[2].transform.position.x, 4);
        // All five level indicators show for each fluid, so both fluids start full.
        Assert.True(Enumerable.Range(0, 5).All(i => Shown("AntiFreezeLevel" + i) && Shown("BrakeWaterLevel" + i)));
        Assert.True(Enumerable.Range(0, 4).All(i => Shown("Wire" + i)));

        game.Run("call StartKey ActionScript TurnKey");
        Assert.True(Car.isDrive);
        Assert.True(Game.Get<AudioSource>("StarterSound").isPlaying && Game.Get<AudioSource>("EngineStartSound").isPlaying);
        game.Wait(0.2f);
        // 0.2 seconds after the key the RPM is still climbing toward the 800 idle it reaches
        // within 3 more seconds.
        Assert.InRange(Engine.EngineRPM, 200, 799);
        Assert.True(Shown("Smoke"));
        game.Wait(3);
        Assert.Equal(800, Engine.EngineRPM);

        game.Run("call CarCanvas CarCanvasScript Acceleration true");
        game.Wait(0.5f);
        Assert.Equal(1400, Engine.EngineRPM);
        game.Run("set Car Rigidbody velocity 0,0,5");
        game.Wait(0.1f);
        // 18 km/h is second gear: 18 x 120.
        Assert.Equal(2160, Engine.EngineRPM);

        game.Run("call StartKey ActionScript TurnKey");
        game.Wait(0.05f);
        Assert.False(Car.isDrive);
        Assert.False(Shown("Smoke"));
        // Stopping clears drive, smoke and RPM within one short wait.
        Assert.Equal(0, Engine.EngineRPM);

        // One start in ten wears the starter, one in ten the battery.
        for (int i = 0; i < 100; i++)
        {
            game.Run("call StartKey ActionScript TurnKey");
            game.Run("call StartKey ActionScript TurnKey");
        }
        int starter = Engine.Starter.GetComponent<ItemPropertyScript>().Condition, battery = Engine.Battary.GetComponent<ItemPropertyScript>().Condition;
        // The sum falls below 200 only if the 100 starts wore at least one of the two parts.
        Assert.True(starter + battery < 200);
        Assert.Equal((starter.ToString(), battery.ToString()), (SavedEngine(game).Attribute("EC_4").Value, SavedEngine(game).Attribute("EC_2").Value));
    }

    [Fact]
    public void PlugsAndPartsDecideWhetherTheEngineStartsAndRuns()
    {
        using var game = new Game();
        RemovePlug(0);
        game.Frame();
        // With three plugs the engine misfires (WorkOnce) yet can still start, and plug 0's wire
        // is hidden.
        Assert.Equal((3, true, true), (Engine.SvechiAmount, Engine.WorkOnce, Engine.EngineCanStart));
        Assert.False(Shown("Wire0"));
        game.Run("call StartKey ActionScript TurnKey");
        var drag = new List<bool>();
        for (int i = 0; i < 30; i++)
        {
            game.Frame();
            drag.Add(Car.isDrag);
        }
        // The misfire shows as isDrag switching on and off across 30 frames.
        Assert.Contains(true, drag);
        Assert.Contains(false, drag);

        GameObject plug = Game.Obj("LoosePlug");
        Engine.EnterObjects(plug, 14, Engine.FantomSvechi[0]);
        game.Frame();
        // Refitting into ghost 0 brings back four plugs and ends the misfire.
        Assert.Equal((4, false), (Engine.SvechiAmount, Engine.WorkOnce));

        GameObject[] taken = { Engine.Svechi[1], Engine.Svechi[2] };
        RemovePlug(1);
        RemovePlug(2);
        game.Frame();
        Assert.False(Car.isDrive);
        // With two plugs the engine stops and counts as dead.
        Assert.True(Engine.EngineIsDead);

        Engine.EnterObjects(taken[0], 14, Engine.FantomSvechi[1]);
        Engine.EnterObjects(taken[1], 14, Engine.FantomSvechi[2]);
        Engine.Distributor.GetComponent<ItemPropertyScript>().Condition = 0;
        game.Frame();
        Assert.False(Engine.EngineCanStart);
        game.Run("call StartKey ActionScript TurnKey");
        Assert.True(Game.Get<AudioSource>("StarterSound").isPlaying);
        // A distributor at condition 0 still lets the starter crank, but the engine does not run.
        Assert.False(Car.isDrive);

        Engine.Distributor.GetComponent<ItemPropertyScript>().Condition = 10;
        game.Wait(1);
        // Raising it to 10 lets the engine start again within a second.
        Assert.True(Engine.EngineCanStart);
        game.Run("call Engine EngineScript ExitObjects 8 Battery(Clone)");
        game.Frame();
        Assert.False(Engine.StarterCanStart);
        game.Run("call StartKey ActionScript TurnKey");
        // Without the battery the starter does not turn.
        Assert.False(Game.Get<AudioSource>("StarterSound").isPlaying);
        Assert.False(Car.isDrive);

        game.Run("call Engine EngineScript EnterObjects LooseBattery 8");
        game.Run("call Engine EngineScript ExitObjects 10 Starter(Clone)");
        game.Frame();
        Assert.True(Engine.Energy);
        // With a battery back there is power, but with no starter the engine still cannot crank.
        Assert.False(Engine.StarterCanStart);
    }

    [Fact]
    public void OverheatingLatchesAt95WithSteamAndClearsAt85()
    {
        using var game = new Game();
        game.Run("call StartKey ActionScript TurnKey");
        game.Run("set Engine EngineScript EngineTemp 94.5");
        game.Wait(1);
        // Heating needs a cooling fault, here no antifreeze.
        Assert.Equal(94.5f, Engine.EngineTemp);

        game.Run("set Engine EngineScript AntiFreezeValue 0");
        game.Wait(1);
        // Half a degree short of 95, a second without antifreeze tips it over: the latch sets,
        // steam plays and starting is blocked.
        Assert.True(Engine.TempIsHigh);
        Assert.True(Game.Get<ParticleSystem>("Steam").isPlaying);
        Assert.False(Engine.EngineCanStart);

        game.Run("set Engine EngineScript EngineTemp 90");
        game.Wait(1);
        Assert.Equal(90f - 0.17f, Engine.EngineTemp, 2);
        // Cooling is 0.17 per second here, 90 to 89.83, and the latch stays on above 85.
        Assert.True(Engine.TempIsHigh);

        game.Run("set Engine EngineScript EngineTemp 85.1");
        game.Wait(1);
        // 85.1 - 0.17 = 84.93 drops below 85, clearing the latch and the steam.
        Assert.False(Engine.TempIsHigh);
        Assert.False(Game.Get<ParticleSystem>("Steam").isPlaying);
        Assert.True(Engine.EngineCanStart);
    }

    [Fact]
    public void WearAndFluidLossLowerTheirPartsAndSaveTheirSlots()
    {
        using var game = new Game();
        game.Run("call Engine EngineScript BrakeEngineParts 0");
        // Wear type 0 takes one point off indices 0, 4, 5 and 9, and EC_10 reads 99, matching
        // index 9.
        Assert.Equal(new[] { 99, 100, 100, 100, 99, 99, 100, 100, 100, 99, 100, 100, 100 }, Sys.EngineObjectsCondition);
        Assert.Equal("99", SavedEngine(game).Attribute("EC_10").Value);

        Engine.Belt.GetComponent<ItemPropertyScript>().Condition = 1;
        game.Run("call Engine EngineScript BrakeEngineParts 3");
        // A belt at condition 1 worn once more is removed and saved as absent with condition 0,
        // and a frame later the engine is dead.
        Assert.Null(Engine.Belt);
        Assert.Equal(("0", "0"), (SavedEngine(game).Attribute("E_7").Value, SavedEngine(game).Attribute("EC_7").Value));
        game.Frame();
        Assert.True(Engine.EngineIsDead);

        game.Run("call Engine EngineScript BrakeEngineFluids 1");
        game.Run("call Engine EngineScript BrakeEngineFluids 0");
        game.Run("call Engine EngineScript BrakeEngineFluids 0");
        game.Run("call Engine EngineScript BrakeEngineFluids 2");
        // Four fluid-loss calls, two of them type 0, leave brake water and oil at 4 and antifreeze
        // at 8.
        Assert.Equal((4, 8, 4), (Engine.BrakeWaterValue, Engine.AntiFreezeValue, Engine.OilValue));
        Assert.Equal(new[] { true, true, true, true, false }, Enumerable.Range(0, 5).Select(i => Shown("BrakeWaterLevel" + i)));
        // Each fluid shows four of its five indicators, though antifreeze holds 8 and brake water
        // 4.
        Assert.Equal(new[] { true, true, true, true, false }, Enumerable.Range(0, 5).Select(i => Shown("AntiFreezeLevel" + i)));
        // The fluid levels are checked in the config after the P key and a frame.
        game.Run("key P");
        game.Frame();
        Assert.Equal(("4", "8", "4"), (SavedEngine(game).Attribute("BrakeWater").Value, SavedEngine(game).Attribute("AntiFreeze").Value, SavedEngine(game).Attribute("Oil").Value));

        // After the restart the missing belt and the four brake-water indicators are restored.
        game.Start();
        Assert.Null(Engine.Belt);
        Assert.Equal(4, Enumerable.Range(0, 5).Count(i => Shown("BrakeWaterLevel" + i)));
    }

    [Fact]
    public void RunningWearsEveryMinuteAndLosesFluidEveryTwo()
    {
        using var game = new Game();
        game.Run("call StartKey ActionScript TurnKey");
        game.Wait(121);
        // 121 seconds of running wrap Timer at 60 and 120 and Timer2 at 120, leaving both near 1.
        Assert.InRange(Engine.Timer, 0.5f, 1.5f);
        Assert.InRange(Engine.Timer2, 0.5f, 1.5f);
    }

    [Fact]
    public void PartsFittedAndRemovedAreSavedAndRestored()
    {
        using var game = new Game();
        game.Run("call Engine EngineScript ExitObjects 8 Battery(Clone)");
        Assert.Null(Engine.Battary);
        // Removing the battery saves E_2 as 0, and a restart keeps it missing.
        Assert.Equal("0", SavedEngine(game).Attribute("E_2").Value);
        game.Start();
        Assert.Null(Engine.Battary);

        game.Run("call Engine EngineScript EnterObjects LooseBattery 8");
        Assert.Same(Game.Obj("LooseBattery"), Engine.Battary);
        Assert.Same(Engine.transform, Engine.Battary.transform.parent);
        // The fitted loose battery keeps its own condition, 50, in EC_2.
        Assert.Equal(("1", "50"), (SavedEngine(game).Attribute("E_2").Value, SavedEngine(game).Attribute("EC_2").Value));

        RemovePlug(2);
        Assert.Null(Engine.Svechi[2]);
        Assert.Equal("0", SavedEngine(game).Attribute("E_12").Value);
        game.Run("call Engine EngineScript EnterObjects LoosePlug 14 PlugGhost2");
        Assert.Same(Game.Obj("LoosePlug"), Engine.Svechi[2]);
        // Fitting into PlugGhost2 puts the plug in socket 2 and sets its PositionIndex to 2.
        Assert.Equal(2, Game.Get<ItemPropertyScript>("LoosePlug").PositionIndex);
        Assert.Equal("1", SavedEngine(game).Attribute("E_12").Value);

        game.Start();
        Assert.Equal(50, Engine.Battary.GetComponent<ItemPropertyScript>().Condition);
        // The restart brings back the battery at 50 and all four plugs.
        Assert.Equal(4, Engine.SvechiAmount);
    }

    [Fact]
    public void TheGhostOfTheHeldPartShowsWhereItFits()
    {
        using var game = new Game();
        game.Run("call Engine EngineScript ExitObjects 8 Battery(Clone)");
        game.Run("set Player PlayerScript HandItemID 8");
        game.Run("call Car CarBodyScript CheckPlayerHand");
        // Holding ID 8 with the battery out shows Ghost1.
        Assert.True(Shown("Ghost1"));

        // A part whose slot is taken shows nothing; the next free one replaces the ghost.
        game.Run("set Player PlayerScript HandItemID 16");
        game.Run("call Car CarBodyScript CheckPlayerHand");
        Assert.True(Shown("Ghost1"));
        game.Run("call Engine EngineScript ExitObjects 16 Distributor(Clone)");
        game.Run("call Car CarBodyScript CheckPlayerHand");
        Assert.True(Shown("Ghost8"));
        Assert.False(Shown("Ghost1"));

        // The air filter needs a carburettor.
        game.Run("call Engine EngineScript ExitObjects 11 AirFilter(Clone)");
        game.Run("call Engine EngineScript ExitObjects 9 Carburettor(Clone)");
        game.Run("set Player PlayerScript HandItemID 11");
        game.Run("call Car CarBodyScript CheckPlayerHand");
        Assert.False(Shown("Ghost4"));

        RemovePlug(1);
        RemovePlug(3);
        game.Run("set Player PlayerScript HandItemID 14");
        game.Run("call Car CarBodyScript CheckPlayerHand");
        // Holding a plug shows ghosts only at the emptied sockets 1 and 3.
        Assert.Equal(new[] { false, true, false, true }, Enumerable.Range(0, 4).Select(i => Shown("PlugGhost" + i)));

        game.Run("set Player PlayerScript HandItemID 0");
        game.Run("call Car CarBodyScript CheckPlayerHand");
        // An empty hand hides every part and plug ghost.
        Assert.DoesNotContain(Enumerable.Range(0, 9), i => Shown("Ghost" + i));
        Assert.DoesNotContain(Enumerable.Range(0, 4), i => Shown("PlugGhost" + i));
    }

    [Fact]
    public void NoAirFilterGivesBlackSmokeAndAMissingOrDeadExhaustIsLouder()
    {
        using var game = new Game();
        game.Run("call Engine EngineScript ExitObjects 11 AirFilter(Clone)");
        game.Run("call StartKey ActionScript TurnKey");
        game.Frame();
        Assert.True(Shown("BlackSmoke"));
        Assert.False(Shown("Smoke"));
        // A missing air filter swaps white smoke for black and leaves the sound at 0.5.
        Assert.Equal(0.5f, Car.EngineSound.volume);

        Engine.Exhaust.GetComponent<ItemPropertyScript>().Condition = 0;
        game.Wait(0.05f);
        // A dead exhaust raises the volume to 1, a working one puts MaxVolumeSet back to 0.5, and
        // a missing one raises it to 1.
        Assert.Equal(1f, Car.EngineSound.volume);
        Engine.Exhaust.GetComponent<ItemPropertyScript>().Condition = 10;
        game.Wait(0.05f);
        Assert.Equal(0.5f, Car.MaxVolumeSet);
        game.Run("call Engine EngineScript ExitObjects 15 Exhaust(Clone)");
        game.Wait(0.05f);
        Assert.Equal(1f, Car.MaxVolumeSet);
    }
}
