/*
 * Checks the ad object's life cycle: the splash creating it and handing over to the menu, rewarded
 * videos paying money, fuel or a cheaper refuel that is written to the config file at once, and
 * the reload and banner-retry timers when nothing loads. Each test builds its own Game in a using
 * block, steps time with Wait and Frame, and reads scene objects and the saved XML. MobileAds.Fill
 * is static and shared by every test, so the test that clears it sets it back in a finally block.
 */
using System.Xml.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class AdsTests
{
    /// <summary>
    /// The object is looked up as Ad(Clone), the name an instantiated copy gets.
    /// </summary>
    static AdScript Ad => Game.Get<AdScript>("Ad(Clone)");
    static SystemScript Sys => Game.Get<SystemScript>("System");

    [Fact]
    public void TheSplashCreatesTheAdObjectThenLoadsTheMenu()
    {
        using var game = new Game(toGameScene: false);
        // At 1.5 seconds the ad object and the splash exist but System is not yet in the scene;
        // 0.6 seconds more, 2.1 in all, removes the splash.
        game.Wait(1.5f);
        Assert.Equal("Ad", Game.Obj("Ad(Clone)").tag);
        Assert.NotNull(Game.Get<ScriptSt>("Splash"));
        Assert.DoesNotContain(EngineHost.SceneObjects, g => g.name == "System");

        game.Wait(0.6f);
        Assert.DoesNotContain(EngineHost.SceneObjects, g => g.name == "Splash");
        Assert.NotNull(Sys);
        Assert.NotNull(Ad);
    }

    [Fact]
    public void AWatchedVideoGivesMoneyOrFuelOrADiscountedRefuelAndSaves()
    {
        using var game = new Game();
        Assert.True(Ad.InterIsLoaded && Ad.VideoIsLoaded && Ad.BannerIsLoaded);
        Assert.True(Game.Obj("VideoButton").activeSelf);

        game.Run("call Canvas CanvasScript VideoPlay");
        // The last test shows money staying at 100 after VideoPlay with nothing loaded, so a
        // watched video here adds 200.
        Assert.Equal(300, Sys.Money);
        Assert.Equal("300", XDocument.Load(game.Config).Root.Attribute("Money").Value);

        game.Run("call FuelStation FuelScript VideoFuel");
        Assert.Equal(30f, Sys.CarFuel);
        Assert.Equal(30f, Game.Get<СarEngineScript>("Car").car_Fuel);
        Assert.Equal(300, Sys.Money);
        Assert.False(Ad.CarFuel);
        Assert.Equal("30", XDocument.Load(game.Config).Root.Attribute("Fuel").Value);

        // The discounted refuel adds 30 fuel (30 to 60) for 15 money (300 to 285) and clears the
        // pending discount flag.
        game.Run("call FuelStation FuelScript VideoDiscont");
        Assert.Equal(60f, Game.Get<СarEngineScript>("Car").car_Fuel);
        Assert.Equal(60f, Sys.CarFuel);
        Assert.Equal(285, Sys.Money);
        Assert.False(Ad.CarDiscont);
        Assert.Equal("285", XDocument.Load(game.Config).Root.Attribute("Money").Value);

        // Until the system object is found again, the discount waits with nothing applied.
        game.Run("set Ad AdScript SystemObject null");
        game.Run("call FuelStation FuelScript VideoDiscont");
        Assert.Equal(60f, Game.Get<СarEngineScript>("Car").car_Fuel);
        Assert.True(Ad.CarDiscont);

        // A shown interstitial is used up: the reload 20 seconds later goes to a new one.
        game.Run("call Ad AdScript ShowAd");
        game.Wait(20.5f);
        Assert.True(Ad.InterIsLoaded);
    }

    [Fact]
    public void WithNothingLoadedShowsQueueAReloadAfter20SecondsAndAFailedBannerRetriesEvery60()
    {
        MobileAds.Fill = false;
        try
        {
            using var game = new Game();
            Assert.False(Ad.VideoIsLoaded || Ad.InterIsLoaded || Ad.BannerIsLoaded);
            Assert.False(Game.Obj("VideoButton").activeSelf);
            Assert.True(Ad.LoadingBanner);

            // A failure while the banner waits does not restart its wait; the retry's does.
            game.Wait(1);
            float waited = Ad.TimerBanner;
            game.Run("call Ad AdScript LoadBanner");
            game.Frame();
            Assert.True(Ad.TimerBanner > waited);
            // Waits until half a second past the 60-second mark, so the retry has fired, failed
            // and restarted the timer, which then reads about 0.5.
            game.Wait(60 - Ad.TimerBanner + 0.5f);
            Assert.True(Ad.LoadingBanner);
            Assert.InRange(Ad.TimerBanner, 0.3f, 0.6f);

            game.Run("call Canvas CanvasScript VideoPlay");
            game.Run("call Ad AdScript ShowAd");
            Assert.Equal(100, Sys.Money);
            Assert.True(Ad.LoadingVideo && Ad.LoadingInter);

            MobileAds.Fill = true;
            // 19.5 seconds after the shows is short of the 20-second reload; one more second
            // passes it.
            game.Wait(19.5f);
            Assert.False(Ad.VideoIsLoaded || Ad.InterIsLoaded);
            game.Wait(1);
            Assert.True(Ad.VideoIsLoaded && Ad.InterIsLoaded);
            Assert.True(Game.Obj("VideoButton").activeSelf);
            // The banner follows its own 60-second retry, not the reload that brought back the
            // video and interstitial.
            Assert.False(Ad.BannerIsLoaded);

            game.Wait(60 - Ad.TimerBanner + 0.1f);
            Assert.True(Ad.BannerIsLoaded);
            Assert.False(Ad.LoadingBanner);
        }
        finally
        {
            MobileAds.Fill = true;
        }
    }
}
