// Host example: builds the objects of each scene that the game loads, wired as the scene would
// wire them, and stores a blank placeholder asset for every path that the scripts load.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Each scene method creates its objects in code and fills in the public fields that the scene's
/// managers read. Child order and tags matter, because the Program commands and the level code find
/// objects by index and by tag.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Program loads this scene first, and Build switches on this same constant.
    /// </summary>
    public const string Loading = "LoadingScene";

    /// <summary>26 of the bodies that the wheel layouts list; 23 is the default one, always unlocked.</summary>
    public static readonly string[] PoolNames =
    {
        "QbusNowBodySelect1a", "QbusNowBodySelect6d", "QbusNowBodySelect15", "QbusNowBodySelect70",
        "QbusVictoryTwoBodySelect36", "QbusVictoryTwoBodySelect7", "QbusVictoryTwoBodySelect68",
        "QbusVictoryTwoBodySelect93", "QbusJumboDaimlerSelect5", "QbusJumboDaimlerSelect2",
        "QbusJumboDaimlerSelect2e", "QbusDaimlerASelectTopLess", "QbusDaimlerASelect9", "QbusRoutemasterAEC",
        "QtruckVolk", "QbusDaimlerASelect3c", "QbusJapanLong", "QbusJapanShort", "QbusJapanShortPurple",
        "QbusTaiwan", "QbusAlbion56", "QbusGuyArabFiveBlue", "QbusGuyArabFiveRed",
        "QbusVictoryTwoBodySelect5c", "QbusTripGreen", "QbusDaimlerLeyland"
    };

    /// <summary>
    /// This value is handed to LoadingPageManager.numOfLevel.
    /// </summary>
    public const int NumOfLevel = 16;
    /// <summary>
    /// This is the coin amount bound into the get-coin buttons of both selection scenes.
    /// </summary>
    public const int RewardCoins = 100;

    /// <summary>Starts the game: stores the assets and has the engine build each scene it loads.</summary>
    public static void Start()
    {
        // The reset comes before the builder is set, and both come before Program loads its first
        // scene. Only then does that first load go through Build.
        StandIn.Reset();
        StandIn.sceneBuilder = Build;
        // StoreAssets is handed to StandIn.Build as a callback instead of being called directly.
        StandIn.Build(StoreAssets);
    }

    static void StoreAssets()
    {
        foreach (string busName in PoolNames)
        {
            // Every pool body is stored under "Prefabs/" plus its name, with its collider tagged
            // "mainCar". Whichever bus is chosen therefore loads with the same four-child layout.
            Resources.Store("Prefabs/" + busName, Body(busName, "mainCar"));
        }
        foreach (string icon in new[] { "dotImage", "busStopImage", "keyImage", "flagImage" })
        {
            // Each icon is a single UI object carrying only an Image.
            Resources.Store("Prefabs/" + icon, Ui(icon, null, typeof(Image)));
        }
        // The level button asset has a Number text, a Lock holding LockIcon and Cost, and an empty
        // Icons container.
        GameObject levelButton = Ui("levelButton", null, typeof(Image), typeof(Button), typeof(LevelButtonScript));
        Ui("Number", levelButton.transform, typeof(Text));
        GameObject levelLock = Ui("Lock", levelButton.transform, typeof(Image));
        Ui("LockIcon", levelLock.transform, typeof(Image));
        Ui("Cost", levelLock.transform, typeof(Text));
        Ui("Icons", levelButton.transform);
        Resources.Store("Prefabs/levelButton", levelButton);
        foreach (string particles in new[] { "coinParticleSystem", "spark_particle", "explosionParticle" })
        {
            // Particle assets are empty objects carrying only their names.
            Resources.Store("Prefabs/" + particles, new GameObject(particles));
        }
        Resources.Store("Prefabs/AiCarWhole", AiCarWhole());
        for (int i = 1; i <= 3; i++)
        {
            // This stores AiCarBody1 to AiCarBody3, built like the bus bodies and also tagged
            // "mainCar".
            Resources.Store("Prefabs/AiCarBody" + i, Body("AiCarBody" + i, "mainCar"));
        }
        // Bus reads this through Resources.Load, so the assets must be stored before any level
        // scene is built.
        Resources.Store("Prefabs/skidTrail", new GameObject("skidTrail"));
    }

    /// <summary>A vehicle body: 0 the animated body, 1 the collider, 2 the headlight, 3 the brake lights.</summary>
    static GameObject Body(string name, string colliderTag)
    {
        GameObject body = new GameObject(name);
        // The creation order below fixes the child indices that the summary lists and that
        // Program.Meet relies on.
        Make("Body", body.transform, typeof(Animator));
        // The tag goes on the Collider child, not on the body's root.
        Make("Collider", body.transform, typeof(BoxCollider)).tag = colliderTag;
        Make("HeadLight", body.transform);
        GameObject brakeLights = Make("BrakeLights", body.transform, typeof(MeshRenderer), typeof(BrakeLights));
        // BrakeLights is built disabled.
        brakeLights.GetComponent<BrakeLights>().enabled = false;
        return body;
    }

    /// <summary>The AI car's root: its driver, wheels and collider trigger; AiCarManager adds the body.</summary>
    static GameObject AiCarWhole()
    {
        // The driver, the wheel bookkeeping and the trigger script all live on one root with the
        // Rigidbody.
        GameObject car = new GameObject("AiCarWhole", typeof(Rigidbody), typeof(CarControllerAi), typeof(AiCarWhole), typeof(AiCarColliderTrigger));
        CarControllerAi driver = car.GetComponent<CarControllerAi>();
        driver.maxMotorTorque = 400;
        driver.maxSteeringAngle = 30;
        driver.brakeForce = 3000;
        driver.axleInfos = new List<AxleInfoX>();
        AiCarWhole whole = car.GetComponent<AiCarWhole>();
        // No effects are requested, so the AI wheels carry only WheelColliders.
        GameObject[] wheels = Wheels(car.transform, false);
        whole.frontLeft = wheels[0];
        whole.frontRight = wheels[1];
        whole.rearLeft = wheels[2];
        whole.rearRight = wheels[3];
        whole.rearLeftLast = wheels[4];
        whole.rearRightLast = wheels[5];
        // The middle pair (RearLeft, RearRight) starts inactive. Its colliders are still placed in
        // the second axle below.
        wheels[2].SetActive(false);
        wheels[3].SetActive(false);
        for (int i = 0; i < 3; i++)
        {
            // Axle i takes wheels 2i and 2i+1. Axle 0 is the front pair, which steers only. Axle 1
            // holds wheels 2 and 3, and axle 2 holds wheels 4 and 5; both are motor and brake
            // axles.
            driver.axleInfos.Add(new AxleInfoX { leftWheel = wheels[2 * i].GetComponent<WheelCollider>(), rightWheel = wheels[2 * i + 1].GetComponent<WheelCollider>(), steering = i == 0, motor = i > 0, brake = i > 0 });
        }
        return car;
    }

    /// <summary>Six wheel colliders under a "Wheels" child, front pair first, each with a visual wheel.</summary>
    static GameObject[] Wheels(Transform car, bool effects)
    {
        // On the bus, the holder is the first child created, which leaves CameraRig at index 1.
        GameObject holder = Make("Wheels", car);
        string[] names = { "FrontLeft", "FrontRight", "RearLeft", "RearRight", "RearLeftLast", "RearRightLast" };
        GameObject[] wheels = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // With effects on, each wheel also gets an AudioSource and a WheelEffectsModified. Bus
            // collects those components, so its array would hold nulls if effects were off.
            wheels[i] = effects ? Make(names[i], holder.transform, typeof(WheelCollider), typeof(AudioSource), typeof(WheelEffectsModified)) : Make(names[i], holder.transform, typeof(WheelCollider));
            Make("WheelModel", wheels[i].transform);
        }
        return wheels;
    }

    public static void Build(string scene)
    {
        // Any name other than the three fixed scenes is treated as a level. That name becomes both
        // the target text and the key for the bus stop count.
        switch (scene)
        {
            case Loading:
                LoadingScene();
                break;
            case "SelectCarScene":
                SelectCarScene();
                break;
            case "SelectLevelScene":
                SelectLevelScene();
                break;
            default:
                LevelScene(scene);
                break;
        }
    }

    static void LoadingScene()
    {
        LoadingPageManager manager = Make("LoadingPageManager", null, typeof(LoadingPageManager)).GetComponent<LoadingPageManager>();
        // The camera starts at (0,8,-10) and moves at the speed set on the next line.
        manager.mainCamera = MainCamera(new Vector3(0, 8, -10));
        manager.cameraMovingSpeed = 2f;
        // Clone gives the manager its own array, so changes to it leave PoolNames untouched.
        manager.busSelectionPoolNames = (string[])PoolNames.Clone();
        manager.numOfLevel = NumOfLevel;
        Transform canvas = Ui("Canvas", null).transform;
        manager.circularRotatingIcon = Ui("CircularRotatingIcon", canvas, typeof(Image));
        manager.gameBrandCentreImage = Ui("GameBrandCentreImage", canvas, typeof(Image));
        manager.gameBrandGoImage = Ui("GameBrandGoImage", canvas, typeof(Image));
        manager.gameBrandCornerContainer = Ui("GameBrandCorner", canvas, typeof(Image));
        // The English corner sprite is shown at first. The Chinese and Japanese sprites are only
        // stored on the manager.
        manager.gameBrandCornerContainer.GetComponent<Image>().sprite = Asset<Sprite>("brandCornerEnglish");
        manager.gameBrandCornerChi = Asset<Sprite>("brandCornerChinese");
        manager.gameBrandCornerJap = Asset<Sprite>("brandCornerJapanese");
    }

    static void SelectCarScene()
    {
        GameObject managerObject = Make("SelectCarManager", null, typeof(AudioSource), typeof(SelectCarManager));
        SelectCarManager manager = managerObject.GetComponent<SelectCarManager>();
        // The out parameters write the car and its wheel holder straight into the manager's
        // fields.
        GameObject[] wheels = TurntableCar(out manager.QCarForSelect, out manager.Wheel);
        manager.frontLeft = wheels[0];
        manager.frontRight = wheels[1];
        manager.rearLeft = wheels[2];
        manager.rearRight = wheels[3];
        manager.rearLeftLast = wheels[4];
        manager.rearRightLast = wheels[5];
        manager.directionalLight = Make("DirectionalLight", null);
        manager.spotLight = Make("SpotLight", null);
        manager.mainCamera = MainCamera(new Vector3(-2.2f, 6.1f, 4.3f));
        // The fixed main camera starts inactive. The free-look rig below is separate from it.
        manager.mainCamera.SetActive(false);
        manager.freeLookCamera = Make("FreeLookCameraRig", null);
        // The rig's Camera sits under a Pivot child, two levels down.
        Make("Camera", Make("Pivot", manager.freeLookCamera.transform).transform, typeof(Camera));
        manager.freeCameraControl = Make("FreeCameraControl", null);

        Transform canvas = Ui("Canvas", null).transform;
        manager.topBar = Ui("TopBar", canvas);
        manager.coinImage = Ui("CoinImage", manager.topBar.transform, typeof(Image), typeof(Animator)).GetComponent<Image>();
        manager.coinNumText = Ui("CoinNumText", manager.topBar.transform, typeof(Text)).GetComponent<Text>();
        manager.buttonChangeSelectionLeft = Click("LeftButton", canvas, manager.SwitchOptionLeft);
        manager.buttonChangeSelectionRight = Click("RightButton", canvas, manager.SwitchOptionRight);
        manager.selectionButton = Click("SelectionButton", canvas, manager.PressSelectionButton);
        // Passing a null action leaves this button without a listener. It serves only as the
        // parent of the dot image group.
        manager.dotBottonUnder = Click("DotButtonUnder", canvas, null);
        manager.dotImageGroup = Ui("DotImageGroup", manager.dotBottonUnder.transform);
        manager.lockButton = Click("LockButton", canvas, manager.BuyCarButton);
        manager.priceText = Ui("PriceText", manager.lockButton.transform, typeof(Text)).GetComponent<Text>();
        manager.priceTextShadow = Ui("PriceTextShadow", manager.lockButton.transform, typeof(Text)).GetComponent<Text>();
        manager.lockImage = Ui("LockImage", canvas, typeof(Image)).GetComponent<Image>();
        manager.coinFlyingImage = Ui("CoinFlyingImage", canvas, typeof(Image), typeof(Animator)).GetComponent<Image>();
        manager.circularRotatingImagePanel = Ui("CircularRotatingImagePanel", canvas);
        manager.circularRotatingIconWhole = Ui("CircularRotatingIconWhole", manager.circularRotatingImagePanel.transform);
        manager.circularRotatingIcon = Ui("CircularRotatingIcon", manager.circularRotatingIconWhole.transform, typeof(Image));
        manager.noMoneyPanel = Ui("NoMoneyPanel", canvas);
        manager.noMoneySound = Asset<AudioClip>("noMoney");
        manager.buyCarSuccessSound = Asset<AudioClip>("buyCarSuccess");
        manager.seenFilmPanel = Ui("SeenFilmPanel", canvas);
        // The lambda fixes the reward at RewardCoins.
        Click("GetCoinButton", manager.seenFilmPanel.transform, () => manager.PressGetCoinButton(RewardCoins));
        manager.oneOffPresentButton = Click("OneOffPresentButton", canvas, manager.PressOneOffPresentButton).gameObject;
        Click("ExitButton", canvas, manager.PressExitButton);
        manager.exitPanel = Ui("ExitPanel", canvas);
        Click("ExitYesButton", manager.exitPanel.transform, manager.PressExitPanelYes);
        Click("ExitNoButton", manager.exitPanel.transform, manager.PressExitPanelNo);
        // The share canvas is built at the root, outside the main canvas, and starts inactive.
        ShareRateButtonScript share = Make("ShareRateButtons", null, typeof(ShareRateButtonScript)).GetComponent<ShareRateButtonScript>();
        share.CanvasShareObj = Ui("CanvasShare", null);
        share.CanvasShareObj.SetActive(false);
        Click("ShareButton", canvas, share.ShareBtnPress);
        Click("RateButton", canvas, share.RateUs);
        Click("MoreGamesButton", canvas, share.PressMoreGame);
        Click("PrivacyPolicyButton", canvas, share.PressPrivacyPolicy);
        Click("FacebookButton", canvas, share.PressFacebook);
        manager.soundImageButton = Click("SoundButton", canvas, manager.PressSoundButton).gameObject;
        manager.soundOnImage = Asset<Sprite>("soundOn");
        manager.soundOffImage = Asset<Sprite>("soundOff");
        manager.backgroundMusic = Make("BackgroundMusic", null, typeof(AudioSource));
        Click("ChoosenOneButton", canvas, manager.PressChoosenOneButton);
        // The ad manager is given the selection manager's object as its gameManager.
        RewardAd(canvas, managerObject);
    }

    static void SelectLevelScene()
    {
        GameObject managerObject = Make("SelectLevelManager", null, typeof(AudioSource), typeof(SelectLevelManager));
        SelectLevelManager manager = managerObject.GetComponent<SelectLevelManager>();
        // This uses the same turntable as the car scene, but fills QCarChosen instead of
        // QCarForSelect.
        GameObject[] wheels = TurntableCar(out manager.QCarChosen, out manager.Wheel);
        manager.frontLeft = wheels[0];
        manager.frontRight = wheels[1];
        manager.rearLeft = wheels[2];
        manager.rearRight = wheels[3];
        manager.rearLeftLast = wheels[4];
        manager.rearRightLast = wheels[5];
        manager.reappear = Asset<AudioClip>("reappear");
        manager.mainCamera = MainCamera(new Vector3(-2.2f, 6.1f, 4.3f));

        Transform canvas = Ui("Canvas", null).transform;
        manager.topBar = Ui("TopBar", canvas);
        manager.coinImage = Ui("CoinImage", manager.topBar.transform, typeof(Image), typeof(Animator)).GetComponent<Image>();
        manager.coinNumText = Ui("CoinNumText", manager.topBar.transform, typeof(Text)).GetComponent<Text>();
        manager.circularLoadingImagePanel = Ui("CircularLoadingImagePanel", canvas);
        manager.circularRotatingIconWhole = Ui("CircularRotatingIconWhole", manager.circularLoadingImagePanel.transform);
        manager.circularRotatingIcon = Ui("CircularRotatingIcon", manager.circularRotatingIconWhole.transform, typeof(Image));
        manager.noMoneyPanel = Ui("NoMoneyPanel", canvas);
        manager.noMoneySound = Asset<AudioClip>("noMoney");
        manager.buyCarSuccessSound = Asset<AudioClip>("buyCarSuccess");
        manager.seenFilmPanel = Ui("SeenFilmPanel", canvas);
        Click("GetCoinButton", manager.seenFilmPanel.transform, () => manager.PressGetCoinButton(RewardCoins));
        manager.oneOffPresentButton = Click("OneOffPresentButton", canvas, manager.PressOneOffPresentButton).gameObject;
        manager.levelPanel = Ui("LevelPanel", canvas);
        manager.buttonUnlock = Click("UnlockButton", canvas, manager.PressUnlockButton);
        manager.levelUnlockPanel = Ui("LevelUnlockPanel", canvas);
        // The unlock dialog starts hidden. Its texts and its yes/no buttons are children of it.
        manager.levelUnlockPanel.SetActive(false);
        manager.levelToUnlockText = Ui("LevelToUnlockText", manager.levelUnlockPanel.transform, typeof(Text)).GetComponent<Text>();
        manager.coinToUnlockText = Ui("CoinToUnlockText", manager.levelUnlockPanel.transform, typeof(Text)).GetComponent<Text>();
        Click("UnlockYesButton", manager.levelUnlockPanel.transform, manager.PressYesUnlockButton);
        Click("UnlockNoButton", manager.levelUnlockPanel.transform, manager.PressNoUnlockButton);
        Click("BackButton", canvas, manager.PressBackButton);
        RewardAd(canvas, managerObject);
    }

    /// <summary>The selection scenes' turntable car: three axles of the six wheels, the rear two driven.</summary>
    static GameObject[] TurntableCar(out GameObject car, out GameObject wheelHolder)
    {
        car = Make("QCarForSelect", null, typeof(CarControllerSelect));
        GameObject[] wheels = Wheels(car.transform, false);
        // The wheel holder is found as the parent of wheel 0, which is the "Wheels" object, and it
        // starts inactive.
        wheelHolder = wheels[0].transform.parent.gameObject;
        wheelHolder.SetActive(false);
        CarControllerSelect controller = car.GetComponent<CarControllerSelect>();
        controller.axleInfos = new List<AxleInfo1>();
        for (int i = 0; i < 3; i++)
        {
            // This uses the same three-axle layout as the AI car: the front pair steers, and the
            // rear two pairs drive and brake.
            controller.axleInfos.Add(new AxleInfo1 { leftWheel = wheels[2 * i].GetComponent<WheelCollider>(), rightWheel = wheels[2 * i + 1].GetComponent<WheelCollider>(), steering = i == 0, motor = i > 0, brake = i > 0 });
        }
        return wheels;
    }

    static void RewardAd(Transform canvas, GameObject gameManager)
    {
        RewardAdManager ads = Make("RewardAdManager", null, typeof(RewardAdManager)).GetComponent<RewardAdManager>();
        ads.gameManager = gameManager;
        // The reward button and its forbidden image are built under whatever parent the caller
        // passes. In levels, that parent is the heart attack panel.
        ads.rewardVideoButton = Click("RewardVideoButton", canvas, ads.PressFreeCoinButton);
        ads.forbiddenVideoImage = Ui("ForbiddenVideoImage", ads.rewardVideoButton.transform, typeof(Image)).GetComponent<Image>();
    }

    static void LevelScene(string level)
    {
        GameObject gmObject = Make("GameManagerLevel", null, typeof(AudioSource), typeof(GameManagerLevel));
        GameManagerLevel gm = gmObject.GetComponent<GameManagerLevel>();
        // The bus is built first so that gm.mainCarPlayer is set before BusStops reads it.
        SimpleCarController bus = Bus(gmObject);
        gm.mainCarPlayer = bus.gameObject;
        // Child 1 of the bus is CameraRig, so the camera follows the bus.
        MainCamera(new Vector3(0, 5, -12)).transform.parent = bus.transform.GetChild(1);

        Transform canvas = Ui("Canvas", null).transform;
        gm.LeftCornerPanel = Ui("LeftCornerPanel", canvas);
        gm.RightCornerPanel = Ui("RightCornerPanel", canvas);
        Transform left = gm.LeftCornerPanel.transform;
        gm.LifeValueSlider = Ui("LifeValueSlider", left, typeof(Slider)).GetComponent<Slider>();
        // The slider's maximum and starting value both come from gm.maxLifeValue as it stands at
        // build time.
        gm.LifeValueSlider.maxValue = gm.maxLifeValue;
        gm.LifeValueSlider.value = gm.maxLifeValue;
        gm.lifeValueFillImage = Ui("LifeValueFill", gm.LifeValueSlider.transform, typeof(Image)).GetComponent<Image>();
        gm.lifeHeartImageContainer = Ui("LifeHeartImage", left, typeof(Image), typeof(Animator)).GetComponent<Image>();
        gm.lifeHeartImageRed = Asset<Sprite>("heartRed");
        gm.lifeHeartImageOrange = Asset<Sprite>("heartOrange");
        gm.lifeHeartImageGreen = Asset<Sprite>("heartGreen");
        gm.lifeHeartImageBroken = Asset<Sprite>("heartBroken");
        gm.coinNumText = Ui("CoinNumText", left, typeof(Text)).GetComponent<Text>();
        gm.coinImage = Ui("CoinImage", left, typeof(Image), typeof(Animator)).GetComponent<Image>();
        gm.BusStopGoneText = Ui("BusStopGoneText", left, typeof(Text)).GetComponent<Text>();
        gm.targetText = Ui("TargetText", left, typeof(Text)).GetComponent<Text>();
        // The level name serves as the target text and as its Chinese variant alike.
        gm.targetText.text = level;
        gm.levelTargetTextChinese = level;
        Transform right = gm.RightCornerPanel.transform;
        Click("SettingButton", right, gm.PressSettingButton);
        gm.settingsPanel = Ui("SettingsPanel", canvas);
        Transform settings = gm.settingsPanel.transform;
        // Resume is wired to the same handler as the corner setting button.
        Click("ResumeButton", settings, gm.PressSettingButton);
        Click("HomeButton", settings, gm.PressHomeButton);
        Click("SelectLevelButton", settings, gm.PressSelectLevelButton);
        Click("RetryButton", settings, gm.ReloadActiveScene);
        Click("OrientationButton", settings, gm.ChangeScreenOrientation);
        gm.soundImageButton = Click("SoundButton", settings, gm.PressSoundButton).gameObject;
        gm.soundOnImage = Asset<Sprite>("soundOn");
        gm.soundOffImage = Asset<Sprite>("soundOff");
        gm.heartAttackPanel = Ui("HeartAttackPanel", canvas);
        gm.indicatorDeadTypeImage = Ui("IndicatorDeadTypeImage", gm.heartAttackPanel.transform, typeof(Image)).GetComponent<Image>();
        gm.fallingDeadImage = Asset<Sprite>("fallingDead");
        Click("HeartAttackRetryButton", gm.heartAttackPanel.transform, gm.ReloadActiveScene);
        gm.missionAccomplishedPanel = Ui("MissionAccomplishedPanel", canvas);
        Click("NextButton", gm.missionAccomplishedPanel.transform, gm.PressSelectLevelButton);
        gm.levelIndicatorPanel = Ui("LevelIndicatorPanel", canvas);
        Ui("LevelIndicatorText", gm.levelIndicatorPanel.transform, typeof(Text)).GetComponent<Text>().text = level;
        gm.redLightPanel = Ui("RedLightPanel", canvas);
        gm.explosionPanel = Ui("ExplosionPanel", canvas);
        gm.carFallingPanel = Ui("CarFallingPanel", canvas);
        gm.prizeCoinPanel = Ui("PrizeCoinPanel", canvas);
        gm.prizeCoinNum = Ui("PrizeCoinNum", gm.prizeCoinPanel.transform, typeof(Text)).GetComponent<Text>();
        gm.resurrectGotPanel = Ui("ResurrectGotPanel", canvas);
        gm.resurrectGotPanel.SetActive(false);
        Click("ResurrectButton", gm.resurrectGotPanel.transform, gm.Resurrect);
        gm.zeroLifeValueDeadSound = Asset<AudioClip>("zeroLifeDead");
        gm.fallingDeadSound = Asset<AudioClip>("fallingDead");
        gm.reviveSound = Asset<AudioClip>("revive");
        gm.victorySound = Asset<AudioClip>("victory");
        RewardAd(gm.heartAttackPanel.transform, gmObject);

        // A positive count builds that many bus stops, a negative count builds the key mission,
        // and zero builds race laps. For example, a count of 3 places stops at z 60, 120 and 180.
        int stops = PlayerPrefManager.GetBusStopNum(level);
        if (stops > 0)
        {
            BusStops(gm, stops);
        }
        else if (stops < 0)
        {
            Keys(gm, canvas);
        }
        else
        {
            RaceLaps(gm, bus, canvas);
        }
        // timeUpPanel is set only by Keys and RaceLaps, so in bus stop levels that entry is null
        // and skipped.
        foreach (GameObject panel in new[] { gm.timeUpPanel, gm.explosionPanel, gm.carFallingPanel })
        {
            if (panel == null) continue;
            // Removing "Panel" gives button prefixes such as "Explosion", "TimeUp" and
            // "CarFalling", for example "ExplosionRetryButton".
            string end = panel.name.Replace("Panel", "");
            Click(end + "RetryButton", panel.transform, gm.ReloadActiveScene);
            Click(end + "HomeButton", panel.transform, gm.PressHomeButton);
            Click(end + "SelectLevelButton", panel.transform, gm.PressSelectLevelButton);
        }
        Roadside(gm);
    }

    /// <summary>One of each thing that the bus's scripts react to, behind the bus's start.</summary>
    static void Roadside(GameManagerLevel gm)
    {
        // The roadside items run along x from -20 to 30 in steps of 10, so each can be met
        // separately.
        Place("Wall", "ObstacleDeduct", -20, typeof(AudioSource));
        GameObject lights = Make("TrafficLights", null, typeof(AudioSource));
        // SetParent without a second argument keeps the world position, so the light stays at
        // (-10,0,-40) under TrafficLights.
        Place("RedLight", "redLightDeduct", -10).transform.SetParent(lights.transform);
        RotatingSelf heart = Place("Heart", "heart", 0, typeof(AudioSource), typeof(RotatingSelf)).GetComponent<RotatingSelf>();
        // The same RotatingSelf type serves both the heart and the coin; the flag set on each
        // picks its role.
        heart.isHeartRotator = true;
        heart.gameManangerLevel = gm;
        RotatingSelf coin = Place("Coin", "coin", 10, typeof(AudioSource), typeof(RotatingSelf)).GetComponent<RotatingSelf>();
        coin.isCoinRotator = true;
        // Each coin pickup is worth 5.
        coin.coinNumAdd = 5;
        coin.gameManangerLevel = gm;
        DeadzoneResurrectPosStorer zone = Place("DeadZone", "deadZone", 20, typeof(DeadzoneResurrectPosStorer)).GetComponent<DeadzoneResurrectPosStorer>();
        // A bus that enters the dead zone has (5,1,5) and the +x direction stored as its
        // resurrection place.
        zone.resurrectPos = new Vector3(5, 1, 5);
        zone.resurrectDir = new Vector3(1, 0, 0);
        Place("Train", "train", 30, typeof(AudioSource));
    }

    /// <summary>A tagged object with a box collider, in a row 40 units behind the bus's start.</summary>
    static GameObject Place(string name, string tag, float x, params Type[] components)
    {
        GameObject placed = Make(name, null, components);
        // The BoxCollider is added after creation, so a Place call needs no collider in its
        // component list. For example, Place("Coin", "coin", 10) ends at (10,0,-40).
        placed.AddComponent<BoxCollider>();
        placed.tag = tag;
        placed.transform.position = new Vector3(x, 0, -40);
        return placed;
    }

    /// <summary>The bus: wheels, camera rig, driver seat, interior light and shell, with its UI.</summary>
    static SimpleCarController Bus(GameObject gmObject)
    {
        // The children below come in a fixed order: Wheels 0, CameraRig 1, DriverSeat 2,
        // BusInternalLighting 3 and BusShell 4.
        GameObject busObject = Make("Bus", null, typeof(Rigidbody), typeof(AudioSource));
        GameObject[] wheels = Wheels(busObject.transform, true);
        Make("CameraRig", busObject.transform);
        Make("DriverSeat", busObject.transform);
        GameObject internalLight = Make("BusInternalLighting", busObject.transform);
        Make("BusShell", busObject.transform);
        // The controller and the collision script are added after the children exist. Both point
        // back to the level manager object.
        SimpleCarController bus = busObject.AddComponent<SimpleCarController>();
        CollisionDetectTrigger collisions = busObject.AddComponent<CollisionDetectTrigger>();
        collisions.gameManagerLevel = gmObject;
        bus.gameManagerLevel = gmObject;
        bus.busInternalLighting = internalLight;
        bus.axleInfos = new List<AxleInfo1>();
        for (int i = 0; i < 3; i++)
        {
            bus.axleInfos.Add(new AxleInfo1 { leftWheel = wheels[2 * i].GetComponent<WheelCollider>(), rightWheel = wheels[2 * i + 1].GetComponent<WheelCollider>(), steering = i == 0, motor = i > 0, brake = i > 0 });
        }
        // Both arrays hold six entries in wheel order, front pair first.
        bus.m_WheelColliders = Array.ConvertAll(wheels, w => w.GetComponent<WheelCollider>());
        bus.m_WheelEffectsModified = Array.ConvertAll(wheels, w => w.GetComponent<WheelEffectsModified>());
        foreach (WheelEffectsModified effects in bus.m_WheelEffectsModified)
        {
            // Every wheel's skid trail comes from the asset that StoreAssets stored.
            effects.skidTrailPrefab = (GameObject)Resources.Load("Prefabs/skidTrail");
        }
        bus.m_SlipLimit = 0.4f;
        bus.maxMotorTorque = 1000;
        bus.maxSteeringAngle = 30;
        bus.minSteeringAngleatHighSpeed = 10;
        bus.brakeForce = 5000;
        bus.turboLowSpeed = 20;
        bus.turboLowTorque = 1000;
        // The three turbo steps rise together: speeds 20, 40 and 60 pair with torques 1000, 1500
        // and 2000.
        bus.turboMidSpeed = 40;
        bus.turboMidTorque = 1500;
        bus.turboHighSpeed = 60;
        bus.turboHighTorque = 2000;
        bus.steeringControlType = 1;
        bus.resurrectionSound = Asset<AudioClip>("resurrection");
        // The finger plate is a flat 400 by 400 box at the root. Its child carries the
        // "fingerTouchPlane" tag.
        bus.fingerControlPlate = Make("FingerControlPlate", null, typeof(BoxCollider));
        bus.fingerControlPlate.GetComponent<BoxCollider>().size = new Vector3(400, 0.1f, 400);
        Make("FingerTouchPlane", bus.fingerControlPlate.transform).tag = "fingerTouchPlane";

        Transform canvas = Ui("DrivingCanvas", null).transform;
        bus.speedSlider = Ui("SpeedSlider", canvas, typeof(Slider)).GetComponent<Slider>();
        bus.speedSliderFill = Ui("SpeedSliderFill", bus.speedSlider.transform, typeof(Image)).GetComponent<Image>();
        bus.SteelWheelObject = Ui("SteeringWheel", canvas, typeof(Image), typeof(Animator));
        // The two halves of the steering wheel differ only in turnDirection: -1 for left and +1
        // for right.
        SteeringWheelSide("SteeringWheelLeft", bus, -1);
        SteeringWheelSide("SteeringWheelRight", bus, 1);
        // The pedal gets no click listener; its AxisTouchButton is on the same object.
        bus.accelerateButton = Ui("Pedal", canvas, typeof(Image), typeof(Button), typeof(AxisTouchButton)).GetComponent<Button>();
        bus.gearButton = Click("GearButton", canvas, bus.PressGearButton);
        bus.gearForwardImage = Asset<Sprite>("gearForward");
        bus.gearReverseImage = Asset<Sprite>("gearReverse");
        bus.headLightButton = Click("HeadLightButton", canvas, bus.PressHeadLightButton);
        bus.headLightOnImage = Asset<Sprite>("headLightOn");
        bus.headLightOffImage = Asset<Sprite>("headLightOff");
        bus.mobileTiltTyreImage = Ui("TiltTyreImage", canvas, typeof(Image)).GetComponent<Image>();
        bus.fingerTyreImage = Ui("FingerTyreImage", canvas, typeof(Image)).GetComponent<Image>();
        bus.lockAccelerateButton = Click("LockAccelerateButton", canvas, bus.PressLockAccelerateButton);
        bus.lockSpeedImage = Asset<Sprite>("lockSpeed");
        bus.unlockSpeedImage = Asset<Sprite>("unlockSpeed");
        bus.lockSpeedButtonText = Ui("LockSpeedButtonText", bus.lockAccelerateButton.transform, typeof(Text)).GetComponent<Text>();
        bus.turboButton = Click("TurboButton", canvas, bus.PressTurboButton);
        bus.turboHighImage = Asset<Sprite>("turboHigh");
        bus.turboMidImage = Asset<Sprite>("turboMid");
        bus.turboSmallImage = Asset<Sprite>("turboSmall");
        bus.turboButtonText = Ui("TurboButtonText", bus.turboButton.transform, typeof(Text)).GetComponent<Text>();
        bus.doorOpenButton = Click("DoorOpenButton", canvas, bus.PressDoorOpenButton);
        bus.doorOpenButton.gameObject.AddComponent<AudioSource>();
        bus.doorOpenImage = Asset<Sprite>("doorOpen");
        bus.doorCloseImage = Asset<Sprite>("doorClose");
        // The brake reacts to pointer down and up through PointerRelay instead of a click, so the
        // press and release commands reach it.
        GameObject brake = Ui("BrakeButton", canvas, typeof(Image), typeof(Button), typeof(PointerRelay));
        brake.GetComponent<PointerRelay>().down = bus.PressBrakeButton;
        brake.GetComponent<PointerRelay>().up = bus.ReleaseBrakeButton;
        return bus;
    }

    static void SteeringWheelSide(string name, SimpleCarController bus, float turnDirection)
    {
        // Each half is built as a child of the steering wheel image and points back to the bus
        // controller.
        SteeringWheelButtonScript side = Ui(name, bus.SteelWheelObject.transform, typeof(Image), typeof(SteeringWheelButtonScript)).GetComponent<SteeringWheelButtonScript>();
        side.carController = bus;
        side.turnDirection = turnDirection;
    }

    static void BusStops(GameManagerLevel gm, int stops)
    {
        // The array has exactly as many entries as there are stops, indexed from 0, while the
        // names start at BusStop1.
        gm.busStopWholes = new GameObject[stops];
        for (int i = 0; i < stops; i++)
        {
            string name = "BusStop" + (i + 1);
            GameObject stop = Make(name, null, typeof(BoxCollider), typeof(AudioSource), typeof(BusStopDetectorWhole));
            // Stops are 60 apart along z: BusStop1 at 60 and BusStop3 at 180.
            stop.transform.position = new Vector3(0, 0, 60 * (i + 1));
            BusStopDetectorWhole detector = stop.GetComponent<BusStopDetectorWhole>();
            detector.gameManagerLevel = gm.gameObject;
            // The main car is read from gm, which LevelScene has already set to the bus.
            detector.mainCar = gm.mainCarPlayer;
            detector.busStopTriggerHead = Make(name + "Head", stop.transform, typeof(BoxCollider), typeof(BusStopTriggerEnds));
            detector.busStopTriggerTail = Make(name + "Tail", stop.transform, typeof(BoxCollider), typeof(BusStopTriggerEnds));
            detector.greenBlanketLineFlash = Make(name + "GreenFlash", stop.transform);
            detector.redBlanketLineFlash = Make(name + "RedFlash", stop.transform);
            detector.busStopDestinationLogo = Make(name + "Logo", stop.transform);
            gm.busStopWholes[i] = stop;
        }
    }

    static void Keys(GameManagerLevel gm, Transform canvas)
    {
        GameObject keys = Make("KeyMissionWhole", null, typeof(AudioSource), typeof(KeyMissionScript));
        KeyMissionScript mission = keys.GetComponent<KeyMissionScript>();
        mission.gameManagerLevel = gm;
        mission.targetKeyNum = 3;
        mission.redundantKey = 2;
        for (int i = 1; i <= 8; i++)
        {
            // Eight keys are placed at x 10 to 80 and z 30, each tagged "key" and tied to the
            // level manager.
            GameObject key = Make("Key" + i, keys.transform, typeof(BoxCollider), typeof(AudioSource), typeof(RotatingSelf));
            key.tag = "key";
            key.transform.position = new Vector3(10 * i, 0, 30);
            key.GetComponent<RotatingSelf>().gameManangerLevel = gm;
        }
        mission.timerPanel = Ui("TimerPanel", canvas, typeof(Animator));
        Ui("TimerPanelImage", mission.timerPanel.transform, typeof(Image));
        mission.UIClock = Ui("ClockText", mission.timerPanel.transform, typeof(Text)).GetComponent<Text>();
        gm.keyMissionWhole = keys;
        gm.currentKeyImage = Ui("CurrentKeyImage", canvas, typeof(Image));
        gm.currentKeyText = Ui("CurrentKeyText", canvas, typeof(Text), typeof(Animator)).GetComponent<Text>();
        // Assigning timeUpPanel here is what gives it retry, home and select-level buttons in
        // LevelScene.
        gm.timeUpPanel = Ui("TimeUpPanel", canvas);
    }

    static void RaceLaps(GameManagerLevel gm, SimpleCarController bus, Transform canvas)
    {
        GameObject laps = Make("RaceLapsCounter", null, typeof(AudioSource), typeof(RaceLapsCounter));
        RaceLapsCounter counter = laps.GetComponent<RaceLapsCounter>();
        // The four checkpoints below are tagged "checkPoint" and assigned to the counter in
        // creation order.
        counter.requiredLap = 2;
        counter.lapCounterText = Ui("LapCounterText", canvas, typeof(Text)).GetComponent<Text>();
        counter.lapCounterTextShadow = Ui("LapCounterTextShadow", canvas, typeof(Text)).GetComponent<Text>();
        GameObject[] checkPoints = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            checkPoints[i] = Make("CheckPoint" + (i + 1), null, typeof(BoxCollider), typeof(CheckPointTrigger));
            checkPoints[i].tag = "checkPoint";
        }
        counter.checkPt1Trigger = checkPoints[0];
        counter.checkPt2Trigger = checkPoints[1];
        counter.checkPt3Trigger = checkPoints[2];
        counter.checkPt4Trigger = checkPoints[3];
        // The finish line is identified only by its "lapDestination" tag.
        Make("LapLine", null, typeof(BoxCollider)).tag = "lapDestination";
        // The counter object is given to the CollisionDetectTrigger that Bus added.
        bus.GetComponent<CollisionDetectTrigger>().raceLapsCounter = laps;

        GameObject timer = Make("TimerWhole", null, typeof(AudioSource), typeof(TimerScript));
        TimerScript clock = timer.GetComponent<TimerScript>();
        clock.gameManagerLevel = gm;
        // The race has a target time of 180. The clock's text sits on the level canvas.
        clock.targetTime = 180;
        clock.UIClock = Ui("TimerText", canvas, typeof(Text)).GetComponent<Text>();
        gm.timerWhole = timer;
        gm.timeUpPanel = Ui("TimeUpPanel", canvas);
    }

    static GameObject MainCamera(Vector3 position)
    {
        GameObject camera = Make("MainCamera", null, typeof(Camera));
        // The "MainCamera" tag is what Camera.main looks for.
        camera.tag = "MainCamera";
        camera.transform.position = position;
        return camera;
    }

    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        if (parent != null)
        {
            // Passing false keeps the local values, so the new child sits at its parent's origin.
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    static GameObject Ui(string name, Transform parent, params Type[] components)
    {
        List<Type> types = new List<Type>(components);
        // RectTransform is placed first in the list, so every UI object is built with one.
        types.Insert(0, typeof(RectTransform));
        return Make(name, parent, types.ToArray());
    }

    static Button Click(string name, Transform parent, UnityAction onClick)
    {
        // Each clickable gets an Image alongside the Button.
        Button button = Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        // A null action leaves the button with no listener.
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    static T Asset<T>(string name) where T : UnityEngine.Object, new()
    {
        // This is a blank object that carries only the requested name.
        return new T { name = name };
    }
}

/// <summary>
/// Host side: the pointer down and up of a button that the scene wires to methods, as an event
/// trigger does in the editor.
/// </summary>
public class PointerRelay : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Scenes.Bus sets both actions. Each pointer event calls its action directly.
    /// </summary>
    public UnityAction down;
    public UnityAction up;

    public void OnPointerDown(PointerEventData eventData) { down(); }

    public void OnPointerUp(PointerEventData eventData) { up(); }
}
