using System.IO;
using System.Xml.Linq;
using Xunit;

public class SaveFileTests
{
    [Fact]
    public void FirstStartWritesTheSaveAndTheNextStartReadsItBack()
    {
        using var game = new Game();
        Assert.Equal("100", XDocument.Load(game.Config).Root.Attribute("Money").Value);
        Assert.Equal("$100", Game.Get<UnityEngine.UI.Text>("MoneyText").text);

        game.Run("set System SystemScript Money 250");
        game.Run("key P");
        game.Wait(0.1f);
        game.Start();
        Assert.Equal(250, Game.Get<SystemScript>("System").Money);
        Assert.Equal("$250", Game.Get<UnityEngine.UI.Text>("MoneyText").text);
    }
}
