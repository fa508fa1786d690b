using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LoadingScreenSeedsSaveDataAndOpensVehicleScreen()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
        try
        {
            Play.Scene(Scenes.Loading);
            StandIn.Run(9.9f);
            Assert.Equal("brandCornerChinese", Play.Get<Image>("GameBrandCorner").sprite.name);
            Assert.False(Play.Active("GameBrandCentreImage"));
            StandIn.Run(0.2f);
            Assert.True(Play.Active("GameBrandCentreImage"));
            Assert.Equal(Scenes.Loading, SceneManager.GetActiveScene().name);
            StandIn.Run(4.9f);
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
        Assert.Equal(Scenes.PoolNames, PlayerPrefManager.GetBusSelectionPool());
        Assert.Equal(1, PlayerPrefManager.GetBusLockStatus(23));
        Assert.Equal(0, PlayerPrefManager.GetBusLockStatus(0));
        Assert.Equal(1000, PlayerPrefManager.GetBusPrice(6));
        Assert.Equal(100, PlayerPrefManager.GetBusPrice(23));
        Assert.False(PlayerPrefManager.isOneOffPresentGot());
        Assert.True(PlayerPrefManager.LevelIsUnlocked("LEVEL 1"));
        Assert.False(PlayerPrefManager.LevelIsUnlocked("LEVEL 2"));
        Assert.Equal(150, PlayerPrefManager.GetCoinRequired("LEVEL 4"));
        Assert.Equal(-1, PlayerPrefManager.GetBusStopNum("LEVEL 4"));
        Assert.Equal(0, PlayerPrefManager.GetBusStopReach("LEVEL 5"));
        Assert.Equal("ChineseSimplified", PlayerPrefManager.GetLanguage());
        Assert.Equal("SelectCarScene", SceneManager.GetActiveScene().name);
    }
}
