/*
 * Exercises the cargo bed's loading rules: items entering its trigger go into one of four slots,
 * each tracked in ItemsInOne as a sum of quarter codes that reaches 16 when full, with Weight,
 * ItemValue and the 16-entry ItemObjects kept beside it. Taking an item resets its indices to -1
 * and frees its codes for later items. When no slot fits, the item returns to the hand or falls,
 * and at ItemMaxValue the bed leaves it alone.
 */
using UnityEngine;
using Xunit;

public class CargoBedTests
{
    static ItemLoadScript Bed => Game.Get<ItemLoadScript>("CargoBed");
    static ItemPropertyScript Item(string name) => Game.Get<ItemPropertyScript>(name);

    /// <summary>
    /// TakeItem acts on ExitObject, so ExitObject has to be set first.
    /// </summary>
    static void Take(Game game, string item)
    {
        game.Run("set CargoBed ItemLoadScript ExitObject " + item);
        game.Run("call CargoBed ItemLoadScript TakeItem");
    }

    [Fact]
    public void ItemsGoByWeightIntoTheFirstSlotThatFitsAndFreeTheHand()
    {
        using var game = new Game();
        game.Run("set Player PlayerScript InHand true");
        game.Run("set Player PlayerScript HandItemID 1");
        game.Run("trigger CargoBed enter Box0");
        // A box fills a whole slot, code 16 in slot 0, and loading it from the hand clears InHand
        // and HandItemID.
        Assert.Equal((0, 16), (Item("Box0").PositionIndex, Item("Box0").SubPositionIndex));
        Assert.Same(Bed.transform, Game.Obj("Box0").transform.parent);
        Assert.False(Game.Get<PlayerScript>("Player").InHand);
        Assert.Equal(0, Game.Get<PlayerScript>("Player").HandItemID);

        game.Run("trigger CargoBed enter Canister");
        game.Run("trigger CargoBed enter Bottle0");
        // Canister and bottle share slot 1 with codes 3 and 4, so ItemsInOne[1] is 3 + 4 = 7.
        Assert.Equal((1, 3), (Item("Canister").PositionIndex, Item("Canister").SubPositionIndex));
        Assert.Equal((1, 4), (Item("Bottle0").PositionIndex, Item("Bottle0").SubPositionIndex));
        Assert.Equal(new[] { 4, 3, 0, 0 }, Bed.Weight);
        Assert.Equal(new[] { 16, 7, 0, 0 }, Bed.ItemsInOne);

        Take(game, "Box0");
        Assert.Equal((-1, -1), (Item("Box0").PositionIndex, Item("Box0").SubPositionIndex));
        game.Run("trigger CargoBed enter Toolbox");
        // Taking Box0 freed slot 0, so the toolbox goes there as the first slot that fits.
        Assert.Equal((0, 3), (Item("Toolbox").PositionIndex, Item("Toolbox").SubPositionIndex));

        // Engine parts are never loaded.
        game.Run("trigger CargoBed enter LooseBattery");
        Assert.Equal(-1, Item("LooseBattery").PositionIndex);
        Assert.Null(Game.Obj("LooseBattery").transform.parent);

        // After the M key and a short wait the bed holds nothing: count, weights and object
        // entries are all cleared.
        game.Run("key M");
        game.Wait(0.05f);
        Assert.Equal(0, Bed.ItemValue);
        Assert.Equal(new[] { 0, 0, 0, 0 }, Bed.Weight);
        Assert.All(Bed.ItemObjects, o => Assert.Null(o));
    }

    [Fact]
    public void AFullBedSendsTheItemBackToTheHandOrDropsIt()
    {
        using var game = new Game();
        for (int i = 0; i < 4; i++)
        {
            game.Run("trigger CargoBed enter Box" + i);
        }
        Assert.Equal(new[] { 16, 16, 16, 16 }, Bed.ItemsInOne);

        game.Run("set Player PlayerScript InHand true");
        game.Run("trigger CargoBed enter Bottle0");
        // All four slots read 16, so the bottle finds no room and, with InHand set, goes back
        // under Hand.
        Assert.Equal(-1, Item("Bottle0").PositionIndex);
        Assert.Same(Game.Obj("Hand").transform, Game.Obj("Bottle0").transform.parent);
        Assert.True(Game.Get<PlayerScript>("Player").InHand);

        game.Run("set Player PlayerScript InHand false");
        game.Run("trigger CargoBed enter Bottle1");
        Assert.Null(Game.Obj("Bottle1").transform.parent);
        // With an empty hand the bottle is unparented with gravity on, and ItemValue stays at the
        // four boxes.
        Assert.True(Game.Get<Rigidbody>("Bottle1").useGravity);
        Assert.Equal(4, Bed.ItemValue);

        // At the item cap the bed leaves an item alone, so it falls as before.
        game.Run("set CargoBed ItemLoadScript ItemMaxValue 4");
        game.Run("trigger CargoBed enter Bottle2");
        // Rigidbody.useGravity starts true, so this shows the bed did not switch it off.
        Assert.True(Game.Get<Rigidbody>("Bottle2").useGravity);
    }

    [Fact]
    public void QuarterCodesSumTo16WhateverOrderTheyAreTakenAndPutBack()
    {
        using var game = new Game();
        for (int i = 0; i < 4; i++)
        {
            game.Run("trigger CargoBed enter Bottle" + i);
        }
        // Four bottles take codes 1, 2, 4 and 9, which sum to 16.
        Assert.Equal(new[] { 1, 2, 4, 9 }, new[] { Item("Bottle0").SubPositionIndex, Item("Bottle1").SubPositionIndex, Item("Bottle2").SubPositionIndex, Item("Bottle3").SubPositionIndex });
        Assert.Equal(16, Bed.ItemsInOne[0]);

        Take(game, "Bottle0");
        Take(game, "Bottle1");
        Take(game, "Bottle2");
        Assert.Equal(9, Bed.ItemsInOne[0]);

        // Only code 9 is left: the quarters go back into slot 0 as 1, 2 and 4.
        game.Run("trigger CargoBed enter Bottle2");
        // Bottle2 came out as code 4 but goes back as 1: 9 + 1 = 10, then + 2 = 12 and + 4 = 16.
        Assert.Equal((0, 1), (Item("Bottle2").PositionIndex, Item("Bottle2").SubPositionIndex));
        Assert.Equal(10, Bed.ItemsInOne[0]);
        game.Run("trigger CargoBed enter Bottle0");
        Assert.Equal((0, 2), (Item("Bottle0").PositionIndex, Item("Bottle0").SubPositionIndex));
        Assert.Equal(12, Bed.ItemsInOne[0]);
        game.Run("trigger CargoBed enter Bottle1");
        Assert.Equal((0, 4), (Item("Bottle1").PositionIndex, Item("Bottle1").SubPositionIndex));
        Assert.Equal(new[] { 16, 0, 0, 0 }, Bed.ItemsInOne);
        Assert.Equal(new[] { 4, 0, 0, 0 }, Bed.Weight);
    }

    [Fact]
    public void AnItemInALaterSlotIsFoundAgainWhenTakenOrTouchingTheBedAgain()
    {
        using var game = new Game();
        // The field's own cap of 4 items, fewer than ItemObjects' 16 entries.
        game.Run("set CargoBed ItemLoadScript ItemMaxValue 4");
        game.Run("trigger CargoBed enter Box0");
        game.Run("trigger CargoBed enter Canister");
        // Box0 takes slot 0, so the canister in slot 1 lands at ItemObjects index 4, four entries
        // past slot 0's start.
        Assert.Same(Game.Obj("Canister"), Bed.ItemObjects[4]);

        // An item already in the bed entering again is not added twice: ItemValue stays 2 and slot
        // 1 keeps code 3.
        game.Run("trigger CargoBed enter Canister");
        Assert.Equal(2, Bed.ItemValue);
        Assert.Equal(3, Bed.ItemsInOne[1]);

        Take(game, "Canister");
        // Taking it clears that entry and drops the count to 1.
        Assert.Null(Bed.ItemObjects[4]);
        Assert.Equal(1, Bed.ItemValue);
    }
}
