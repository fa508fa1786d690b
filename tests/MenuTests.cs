/*
 * Drives the menu scenes through the Play helpers and StandIn, then checks the save data read back
 * through PlayerPrefManager, the active scene and the state of UI objects and vehicles. Each test
 * begins with Play.Scene or Play.After, and both call Scenes.Start before loading a scene.
 * Play.After also runs the loading screen for one step, so the seeded defaults exist before coins
 * are added and the target scene loads. Most timed checks bracket a moment with two Run calls, one
 * just before it and one just after.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>
/// Play.cs turns off xUnit parallel runs for the assembly, so these tests run one at a time over
/// the shared scene manager and save data.
/// </summary>
public class MenuTests
{
    [Fact]
    public void LoadingScreenSeedsSaveDataAndOpensVehicleScreen()
    {
        // The UI culture is switched to Simplified Chinese. The loading screen then picks the
        // Chinese brand sprite and stores ChineseSimplified as the language, which is asserted
        // after the finally block.
        CultureInfo culture = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
        try
        {
            Play.Scene(Scenes.Loading);
            // Run(9.9f) followed by Run(0.2f) brackets the moment the centre brand image appears:
            // it is hidden at 9.9 s and shown by 10.1 s, while the Loading scene is still active.
            StandIn.Run(9.9f);
            Assert.Equal("brandCornerChinese", Play.Get<Image>("GameBrandCorner").sprite.name);
            Assert.False(Play.Active("GameBrandCentreImage"));
            StandIn.Run(0.2f);
            Assert.True(Play.Active("GameBrandCentreImage"));
            Assert.Equal(Scenes.Loading, SceneManager.GetActiveScene().name);
            // A further 4.9 s brings the total to 15.0 s, which is expected to be past the switch
            // to SelectCarScene checked at the end.
            StandIn.Run(4.9f);
        }
        finally
        {
            // The culture is restored in finally, so a failed assertion above cannot leave zh-CN
            // in place for the rest of this test or later ones.
            CultureInfo.CurrentUICulture = culture;
        }
        // These are the seeded defaults. Vehicle 23 starts unlocked (status 1) and vehicle 0
        // locked (0). Vehicles 6 and 23 cost 1000 and 100. Only LEVEL 1 is open, LEVEL 4 needs 150
        // coins, and the stop counters start at -1 and 0.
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

    [Fact]
    public void LoadingScreenKeepsSavedStateAndGlidesCamera()
    {
        Play.Scene(Scenes.Loading);
        // 0.1 s lets the loading screen seed the save data first, so the writes below change
        // seeded values rather than being overwritten by the seeding.
        StandIn.Run(0.1f);
        PlayerPrefManager.UnlockBus(3);
        PlayerPrefManager.LockBus(23);
        PlayerPrefManager.UnlockedLevel("LEVEL 2");
        PlayerPrefManager.SetBusStopReach("LEVEL 6", 2);
        // The reload runs the seeding again. Vehicle 3, LEVEL 2 and LEVEL 6's two stops keep their
        // written values, and vehicle 23 reads 1 again even though LockBus was called on it.
        SceneManager.LoadScene(Scenes.Loading);
        StandIn.Run(14.5f);
        Assert.Equal(1, PlayerPrefManager.GetBusLockStatus(3));
        Assert.Equal(1, PlayerPrefManager.GetBusLockStatus(23));
        Assert.True(PlayerPrefManager.LevelIsUnlocked("LEVEL 2"));
        Assert.Equal(2, PlayerPrefManager.GetBusStopReach("LEVEL 6"));

        Play.Scene(Scenes.Loading);
        // The camera is expected to have left (0, 8, -10) after 1 s and to rest at (-2.2, 6.1,
        // 4.3) after 9 s. Vector3 == compares with a small tolerance, so the end point needs no
        // exact float.
        Transform camera = StandIn.Find("MainCamera").transform;
        StandIn.Run(1f);
        Assert.True(camera.position != new Vector3(0, 8, -10));
        StandIn.Run(8f);
        Assert.True(camera.position == new Vector3(-2.2f, 6.1f, 4.3f));
    }

    [Fact]
    public void BrowsingShowsSavedVehicleWrapsAndLaysWheels()
    {
        // Play.Shown reports the newest clone under QCarForSelect, so the saved default body is
        // the one expected on display.
        Play.After("SelectCarScene");
        Assert.Equal("QbusVictoryTwoBodySelect5c", Play.Shown("QCarForSelect"));
        Transform dots = StandIn.Find("DotImageGroup").transform;
        // The 26 dots are read by index. Green marks the shown unlocked vehicle (23), red the
        // shown locked one, and white the others.
        Assert.Equal(26, dots.childCount);
        Assert.False(Play.Active("LeftButton"));
        // The arrow buttons only appear after 1.8 s, so each later arrow click is preceded by
        // another 1.8 s wait.
        StandIn.Run(1.8f);
        Assert.True(Play.Active("LeftButton"));
        Assert.Equal(Color.green, dots.GetChild(23).GetComponent<Image>().color);
        Assert.Equal(Color.white, dots.GetChild(0).GetComponent<Image>().color);
        Assert.True(Play.Active("SelectionButton"));
        Assert.False(Play.Active("LockButton"));

        // Right moves from index 23 to 24. That vehicle is locked at a price of 100, so the lock
        // button with its price replaces the selection button.
        Play.Click("RightButton");
        StandIn.Step();
        Assert.Equal("QbusTripGreen", Play.Shown("QCarForSelect"));
        Assert.Equal(Color.red, dots.GetChild(24).GetComponent<Image>().color);
        Assert.True(Play.Active("LockButton"));
        Assert.Equal("100", Play.Text("PriceText"));
        Assert.False(Play.Active("SelectionButton"));

        StandIn.Run(1.8f);
        // Two more clicks go from 24 to 25 and then wrap to index 0 (QbusNowBodySelect1a). One
        // left click from 0 wraps back to 25 (QbusDaimlerLeyland).
        Play.Click("RightButton");
        StandIn.Run(1.8f);
        Play.Click("RightButton");
        StandIn.Step();
        Assert.Equal("QbusNowBodySelect1a", Play.Shown("QCarForSelect"));
        // Wheel layout follows the body: index 0 shows RearLeft at z -1.78, while index 25 hides
        // it and places RearLeftLast at z -2.29.
        Assert.True(Play.Active("RearLeft"));
        Assert.Equal(-1.78f, StandIn.Find("RearLeft").transform.position.z, 3);
        StandIn.Run(1.8f);
        Play.Click("LeftButton");
        StandIn.Step();
        Assert.Equal("QbusDaimlerLeyland", Play.Shown("QCarForSelect"));
        Assert.False(StandIn.Find("RearLeft").activeSelf);
        Assert.Equal(-2.29f, StandIn.Find("RearLeftLast").transform.position.z, 3);
    }

    [Fact]
    public void BuyingChargesThePriceOrShowsNoMoney()
    {
        // Starting with exactly 100 coins, the price of vehicle 24, the purchase leaves 0 coins
        // and sets vehicle 24 to unlocked straight away.
        Play.After("SelectCarScene", 100);
        StandIn.Run(1.8f);
        Play.Click("RightButton");
        Play.Click("LockButton");
        Assert.Equal(0, PlayerPrefManager.GetCoinNum());
        Assert.Equal(1, PlayerPrefManager.GetBusLockStatus(24));
        // The buttons and the dot colour only change after the purchase settles, which has
        // happened by 2.1 s.
        StandIn.Run(2.1f);
        Assert.True(Play.Active("SelectionButton"));
        Assert.False(Play.Active("LockButton"));
        Assert.Equal(Color.green, StandIn.Find("DotImageGroup").transform.GetChild(24).GetComponent<Image>().color);

        // One coin short at 99, the purchase refuses. The no-money panel shows, the lock button is
        // disabled and no coins are taken; by 1.6 s both are undone.
        Play.After("SelectCarScene", 99);
        StandIn.Run(1.8f);
        Play.Click("RightButton");
        Play.Click("LockButton");
        Assert.True(Play.Active("NoMoneyPanel"));
        Assert.False(Play.Get<Button>("LockButton").interactable);
        Assert.Equal(99, PlayerPrefManager.GetCoinNum());
        StandIn.Run(1.6f);
        Assert.False(Play.Active("NoMoneyPanel"));
        Assert.True(Play.Get<Button>("LockButton").interactable);
    }

    [Fact]
    public void ChoosingSavesVehicleDrivesOffAndLoadsLevelsAfterFourSeconds()
    {
        Play.After("SelectCarScene");
        StandIn.Run(1.8f);
        // A virtual Mouse X axis is registered so that its removal can be checked once a vehicle
        // is chosen.
        CrossPlatformInputManager.RegisterVirtualAxis("Mouse X");
        Play.Click("RightButton");
        StandIn.Run(1.8f);
        // ChoosenOneButton jumps back from index 24 to the saved vehicle at 23.
        Play.Click("ChoosenOneButton");
        StandIn.Step();
        Assert.Equal("QbusVictoryTwoBodySelect5c", Play.Shown("QCarForSelect"));
        StandIn.Run(1.8f);
        Play.Click("SelectionButton");
        // Selection saves the shown body's name and unregisters Mouse X at once. The drive-off
        // torque of 5000 appears one step later.
        Assert.Equal("QbusVictoryTwoBodySelect5c", PlayerPrefManager.GetBusUsedName());
        Assert.False(CrossPlatformInputManager.AxisExists("Mouse X"));
        StandIn.Step();
        Assert.Equal(5000, StandIn.Find("RearLeftLast").GetComponent<WheelCollider>().motorTorque);
        // The change to SelectLevelScene falls between 3.8 s and 4.0 s after that step.
        StandIn.Run(3.8f);
        Assert.Equal("SelectCarScene", SceneManager.GetActiveScene().name);
        StandIn.Run(0.2f);
        Assert.Equal("SelectLevelScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PresentPaysOnceAndRewardVideoOpensSeenFilmPanel()
    {
        Play.After("SelectCarScene");
        // The present pays 300 coins and hides its button. The hidden state survives a reload of
        // the scene because it is kept in the save data.
        Play.Click("OneOffPresentButton");
        Assert.Equal(300, PlayerPrefManager.GetCoinNum());
        Assert.False(Play.Active("OneOffPresentButton"));
        SceneManager.LoadScene("SelectCarScene");
        StandIn.Step();
        Assert.False(Play.Active("OneOffPresentButton"));

        Play.Click("RewardVideoButton");
        Assert.True(Play.Active("SeenFilmPanel"));
        // The coins are credited at once, while the text still reads 300. After 2.1 s it shows
        // 400, the same value as 300 + Scenes.RewardCoins when that constant is 100.
        Play.Click("GetCoinButton");
        Assert.Equal(300 + Scenes.RewardCoins, PlayerPrefManager.GetCoinNum());
        Assert.Equal("300", Play.Text("CoinNumText"));
        StandIn.Run(2.1f);
        Assert.Equal("400", Play.Text("CoinNumText"));

        // A fresh start pays the present again here. The reward video only opens its panel;
        // without GetCoinButton the count stays at 300.
        Play.After("SelectLevelScene");
        Play.Click("OneOffPresentButton");
        Play.Click("RewardVideoButton");
        Assert.True(Play.Active("SeenFilmPanel"));
        Assert.Equal(300, PlayerPrefManager.GetCoinNum());
    }

    [Fact]
    public void SoundButtonFlipsSettingAndEscapeAsksBeforeQuitting()
    {
        Play.After("SelectCarScene");
        // Turning sound off also swaps the button sprite and deactivates BackgroundMusic. A second
        // click restores the setting and the sprite.
        Play.Click("SoundButton");
        Assert.False(PlayerPrefManager.CheckSound());
        Assert.Equal("soundOff", Play.Get<Image>("SoundButton").overrideSprite.name);
        Assert.False(Play.Active("BackgroundMusic"));
        Play.Click("SoundButton");
        Assert.True(PlayerPrefManager.CheckSound());
        Assert.Equal("soundOn", Play.Get<Image>("SoundButton").overrideSprite.name);

        // Escape takes effect on the next step. ExitButton opens the same confirmation that Escape
        // opens, so Yes is needed before the quit.
        Input.PressKey(KeyCode.Escape);
        StandIn.Step();
        Assert.True(Play.Active("ExitPanel"));
        Play.Click("ExitNoButton");
        Assert.False(Play.Active("ExitPanel"));
        Play.Click("ExitButton");
        Play.Click("ExitYesButton");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void LevelListShowsLocksCostsAndProgressIcons()
    {
        Play.Scene(Scenes.Loading);
        StandIn.Step();
        // The stop progress is written after one step of seeding and before the level list builds,
        // so the list reflects it.
        PlayerPrefManager.SetBusStopReach("LEVEL 6", 2);
        PlayerPrefManager.SetBusStopReach("LEVEL 4", 10);
        SceneManager.LoadScene("SelectLevelScene");
        StandIn.Step();
        Transform level1 = Program.Target("LEVEL 1").transform;
        Transform level3 = Program.Target("LEVEL 3").transform;
        // Each level entry is read by child index: child 0 is its number text, child 1 the lock
        // overlay whose child 1 holds the cost, and child 2 the progress icons.
        Assert.Equal(16, StandIn.Find("LevelPanel").transform.childCount);
        Assert.Equal("1", level1.GetChild(0).GetComponent<Text>().text);
        Assert.False(level1.GetChild(1).gameObject.activeSelf);
        Assert.True(level3.GetChild(1).gameObject.activeSelf);
        Assert.Equal("100", level3.GetChild(1).GetChild(1).GetComponent<Text>().text);
        Assert.False(level3.GetComponent<Button>().interactable);
        Transform stops = Program.Target("LEVEL 6").transform.GetChild(2);
        // LEVEL 6 shows three stop icons. With 2 reached, icon 1 is cyan and icon 2 is still
        // white.
        Assert.Equal(3, stops.childCount);
        Assert.Equal(Color.cyan, stops.GetChild(1).GetComponent<Image>().color);
        Assert.Equal(Color.white, stops.GetChild(2).GetComponent<Image>().color);
        // LEVEL 4, with 10 written as reached, shows a yellow key clone instead of stop icons, and
        // LEVEL 8 a flag clone.
        Transform key = Program.Target("LEVEL 4").transform.GetChild(2);
        Assert.Equal("keyImage(Clone)", key.GetChild(0).name);
        Assert.Equal(Color.yellow, key.GetChild(0).GetComponent<Image>().color);
        Assert.Equal("flagImage(Clone)", Program.Target("LEVEL 8").transform.GetChild(2).GetChild(0).name);
    }

    [Fact]
    public void UnlockingChargesNextLevelOrRefuses()
    {
        // With 60 coins the next level, LEVEL 2, costs 50 (shown as -50), which leaves 10. Its
        // lock overlay is gone after one step.
        Play.After("SelectLevelScene", 60);
        Play.Click("UnlockButton");
        Assert.True(Play.Active("LevelUnlockPanel"));
        Assert.Equal("LEVEL 2", Play.Text("LevelToUnlockText"));
        Assert.Equal("-50", Play.Text("CoinToUnlockText"));
        Play.Click("UnlockYesButton");
        Assert.Equal(10, PlayerPrefManager.GetCoinNum());
        Assert.True(PlayerPrefManager.LevelIsUnlocked("LEVEL 2"));
        Assert.False(Play.Active("LevelUnlockPanel"));
        StandIn.Step();
        Assert.False(Program.Target("LEVEL 2").transform.GetChild(1).gameObject.activeSelf);

        // The next level is LEVEL 3 at 100, more than the 10 coins left, so the no-money panel
        // opens instead of the unlock panel.
        Play.Click("UnlockButton");
        Assert.True(Play.Active("NoMoneyPanel"));
        Assert.False(Play.Active("LevelUnlockPanel"));
        Assert.False(PlayerPrefManager.LevelIsUnlocked("LEVEL 3"));

        Play.After("SelectLevelScene", 1000);
        // With LEVEL 1's unlock record deleted, and again with every level unlocked, the button
        // disables itself and none of the 1000 coins are spent.
        PlayerPrefManager.DeleteLockedLevelVariablel("LEVEL 1");
        Play.Click("UnlockButton");
        Assert.False(Play.Get<Button>("UnlockButton").interactable);
        Play.Get<Button>("UnlockButton").interactable = true;
        for (int i = 1; i <= Scenes.NumOfLevel; i++) PlayerPrefManager.UnlockedLevel("LEVEL " + i);
        Play.Click("UnlockButton");
        Assert.False(Play.Get<Button>("UnlockButton").interactable);
        Assert.Equal(1000, PlayerPrefManager.GetCoinNum());
    }

    [Fact]
    public void LevelButtonStartsUnlockedLevelAfterFourSeconds()
    {
        Play.After("SelectLevelScene");
        // LEVEL 2 is still locked after this fresh start, so pressing it changes nothing in 4.5 s.
        Program.Command("press", "LEVEL 2");
        StandIn.Run(4.5f);
        Assert.Equal("SelectLevelScene", SceneManager.GetActiveScene().name);
        // LEVEL 1 shows the loading panel, drives the bus at 5000, and changes scene between 3.9 s
        // and 4.1 s.
        Program.Command("press", "LEVEL 1");
        Assert.True(Play.Active("CircularLoadingImagePanel"));
        Assert.Equal(5000, StandIn.Find("QCarForSelect").GetComponent<CarControllerSelect>().motor);
        StandIn.Run(3.9f);
        Assert.Equal("SelectLevelScene", SceneManager.GetActiveScene().name);
        StandIn.Run(0.2f);
        Assert.Equal("LEVEL 1", SceneManager.GetActiveScene().name);

        Play.After("SelectLevelScene");
        // Escape, like BackButton, returns to the vehicle menu.
        Input.PressKey(KeyCode.Escape);
        StandIn.Step();
        Assert.Equal("SelectCarScene", SceneManager.GetActiveScene().name);
        Play.After("SelectLevelScene");
        Play.Click("BackButton");
        Assert.Equal("SelectCarScene", SceneManager.GetActiveScene().name);
    }
}
