/*
 * Checks the save file in the test's own folder: it is written on first start, read back on the
 * next, kept under another locale, dropped by Backspace, and upgraded from older formats. Each
 * test builds a Game, and Game.Start builds a fresh host on the same folder, so a second Start
 * reads whatever the first run left on disk. Round trips press P and run one frame before
 * restarting, and the values come back after that.
 */
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Xunit;

public class SaveFileTests
{
    /// <summary>
    /// Looked up on every access, so after a restart it names the System object of the scene that
    /// is running now.
    /// </summary>
    static SystemScript Sys => Game.Get<SystemScript>("System");
    /// <summary>
    /// Loads the file from disk on each call, so it shows the last write rather than a cached copy.
    /// </summary>
    static XElement Saved(Game game) => XDocument.Load(game.Config).Root;

    [Fact]
    public void FirstStartWritesTheSaveAndTheNextStartReadsItBack()
    {
        using var game = new Game();
        // With no file present, the first start writes Money as 100, and the money text shows it
        // with a leading dollar sign.
        Assert.Equal("100", Saved(game).Attribute("Money").Value);
        Assert.Equal("$100", Game.Get<UnityEngine.UI.Text>("MoneyText").text);

        game.Run("set System SystemScript Money 250");
        game.Run("key P");
        game.Frame();
        game.Start();
        Assert.Equal(250, Sys.Money);
        Assert.Equal("$250", Game.Get<UnityEngine.UI.Text>("MoneyText").text);

        // Fractions read back the same under a locale with a decimal comma.
        game.Run("set System SystemScript CarFuel 12.5");
        game.Run("key P");
        game.Frame();
        CultureInfo culture = CultureInfo.CurrentCulture;
        // German formatting writes 12.5 as 12,5, so this restart proves the stored fraction is
        // parsed independently of the current culture; the finally restores the culture even if
        // Start throws.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            game.Start();
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        Assert.Equal(12.5f, Sys.CarFuel);
    }

    [Fact]
    public void BackspaceDiscardsWhatWasNotSaved()
    {
        using var game = new Game();
        game.Run("set System SystemScript Money 999");
        game.Run("set System SystemScript ControlSet 3");
        // Backspace and one frame bring back the values read at start, Money 100 and ControlSet 0,
        // without a restart.
        game.Run("key Backspace");
        game.Frame();
        Assert.Equal(100, Sys.Money);
        Assert.Equal(0, Sys.ControlSet);
    }

    [Fact]
    public void TheOldestFileGains500MoneyOnceAndIsRewritten()
    {
        using var game = new Game(toGameScene: false);
        // The oldest layout uses a root element with child elements and a Language name instead of
        // attributes.
        File.WriteAllText(game.Config, "<root><Money>1200</Money><Language>1</Language><Fuel>15</Fuel></root>");
        game.Start();
        // 1200 from the file plus the 500 bonus gives 1700; the file is then rewritten as a main
        // element with GameVersion 2.
        Assert.Equal(1700, Sys.Money);
        Assert.Equal(1, Sys.Language);
        Assert.Equal(15f, Sys.CarFuel);
        Assert.Equal("main", Saved(game).Name.LocalName);
        Assert.Equal("2", Saved(game).Attribute("GameVersion").Value);

        game.Start();
        // The rewritten file no longer counts as old, so a second start keeps 1700 instead of
        // adding 500 again.
        Assert.Equal(1700, Sys.Money);
    }

    [Fact]
    public void AVersion1FileIsRewrittenInTheFullFormat()
    {
        using var game = new Game(toGameScene: false);
        // A version 1 file holds flat attributes only, with no Engine_1 or Chest_1 elements and no
        // R_4 attribute.
        File.WriteAllText(game.Config, "<main Sound=\"0\" Angle=\"1\" WheelBack=\"0\" ControlSet=\"2\" Lang=\"1\" Log=\"2\" Money=\"640\" GameVersion=\"1\""
            + " W_1=\"1\" W_2=\"1\" W_3=\"1\" W_4=\"1\" Steering=\"3\" Fuel=\"7\" JFuel=\"2\" R=\"0\" G=\"0\" B=\"1\" Pricep=\"1\" YT_1=\"0\" YT_2=\"1\" YT_3=\"0\" />");
        game.Start();
        XElement saved = Saved(game);
        Assert.Equal("2", saved.Attribute("GameVersion").Value);
        Assert.Equal("640", saved.Attribute("Money").Value);
        Assert.Equal("2", saved.Attribute("ControlSet").Value);
        Assert.NotNull(saved.Element("Engine_1"));
        Assert.NotNull(saved.Element("Chest_1"));
        Assert.NotNull(saved.Attribute("R_4"));

        game.Start();
        // The restart reads the upgraded file, where Steering 3 becomes SteeringSelected.
        Assert.Equal(640, Sys.Money);
        Assert.Equal(3, Sys.SteeringSelected);
        Assert.Equal(2, Sys.GameVersion);
    }
}
