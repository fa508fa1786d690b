/*
 * Tests a bus game's levels end to end through the host. Each test reaches a level scene, uses its
 * controls with Program.Command and Play.Click, and fires collision and trigger callbacks with
 * Program.Meet. It moves simulated time forward with StandIn.Step and StandIn.Run, then checks
 * wheel torques and angles, panels, texts, sliders and saved prefs. Many checks depend on timing,
 * so waits are chosen to land just before or just after a threshold, such as 2.9 and 3.1 seconds
 * around a three-second delay. Level(n) is called again mid-test to begin a further case in a
 * named level.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// These helpers fetch by object name on every use, so after a scene is loaded again they give
    /// that scene's objects rather than earlier ones.
    /// </summary>
    static SimpleCarController Bus { get { return Play.Get<SimpleCarController>("Bus"); } }
    static GameManagerLevel Gm { get { return Play.Get<GameManagerLevel>("GameManagerLevel"); } }
    static WheelCollider Wheel(string name) { return Play.Get<WheelCollider>(name); }

    /// <summary>
    /// Runs 3.1 seconds, just past the three-second delay that the timer and menu tests show, so
    /// counters and the Escape key are live before a test acts.
    /// </summary>
    static void Level(int level)
    {
        Play.After("LEVEL " + level);
        StandIn.Run(3.1f);
    }

    [Fact]
    public void PedalDrivesTheChosenTwoAxleBusWithItsTorqueFactor()
    {
        Level(1);
        // With this bus shown, the RearLeft axle is inactive and RearLeftLast is the driven wheel.
        Assert.Equal("QbusVictoryTwoBodySelect5c", Play.Shown("Bus"));
        Assert.False(StandIn.Find("RearLeft").activeSelf);
        Program.Command("press", "Pedal");
        StandIn.Step();
        Assert.Equal(1700, Wheel("RearLeftLast").motorTorque, 1);
        Assert.Equal(0, Wheel("FrontLeft").motorTorque);
        Program.Command("release", "Pedal");
        StandIn.Step();
        Assert.Equal(0, Wheel("RearLeftLast").motorTorque);

        // The pedal is turned off first, so the Vertical axis value set next is what the bus
        // reads; half throttle gives 0.5 × 1700 = 850, which shows torque scales linearly with the
        // axis.
        Play.Get<AxisTouchButton>("Pedal").enabled = false;
        Input.SetAxis("Vertical", 0.5f);
        StandIn.Step();
        Assert.Equal(850, Wheel("RearLeftLast").motorTorque, 1);
    }

    [Fact]
    public void ThreeAxleBusHasPlainTorqueAndSpeedModesLimitThrottle()
    {
        // Starts from the loading scene so that the bus chosen in prefs is the one the level
        // builds.
        Play.Scene(Scenes.Loading);
        StandIn.Step();
        PlayerPrefManager.SetBusUsed("QbusNowBodySelect1a");
        SceneManager.LoadScene("LEVEL 1");
        StandIn.Step();
        Program.Command("press", "Pedal");
        StandIn.Step();
        // Full pedal gives 1000 on this three-axle bus, with no factor like the two-axle bus's
        // 1700.
        Assert.Equal(1000, Wheel("RearLeft").motorTorque, 1);

        Rigidbody body = Play.Get<Rigidbody>("Bus");
        // Velocity is in m/s, so 21 / 3.6 ≈ 5.83 m/s is 21 km/h. Just above the 20 km/h limit of
        // mode L, the motor torque is cut to 0.
        body.velocity = new Vector3(0, 0, 21 / 3.6f);
        StandIn.Step();
        Assert.Equal(0, Wheel("RearLeft").motorTorque);
        // At 23 km/h the wheel gets -3000, pushing back, and the speed bar fill turns orange.
        body.velocity = new Vector3(0, 0, 23 / 3.6f);
        StandIn.Step();
        Assert.Equal(-3000, Wheel("RearLeft").motorTorque);
        Assert.Equal(new Color(1.0f, 0.5425f, 0.0f), Play.Get<Image>("SpeedSliderFill").color);

        // The turbo button cycles modes. M lifts torque to 1500 at the same 23 km/h, the next mode
        // sets 60 and 2000, and a third click returns to L with 20 and 1000.
        Play.Click("TurboButton");
        StandIn.Step();
        Assert.Equal("M", Play.Text("TurboButtonText"));
        Assert.Equal(1500, Wheel("RearLeft").motorTorque, 1);
        Play.Click("TurboButton");
        Assert.Equal(60, Bus.maxSpeed);
        Assert.Equal(2000, Bus.maxMotorTorque);
        Play.Click("TurboButton");
        Assert.Equal("L", Play.Text("TurboButtonText"));
        Assert.Equal(20, Bus.maxSpeed);
        Assert.Equal(1000, Bus.maxMotorTorque);
    }

    [Fact]
    public void GearCruiseLockBrakeAndHeadlight()
    {
        Level(1);
        Program.Command("press", "Pedal");
        // Reverse gear flips the pedal's torque to -1700, and the accelerate lock cannot be used
        // while in reverse.
        Play.Click("GearButton");
        StandIn.Step();
        Assert.Equal(-1700, Wheel("RearLeftLast").motorTorque, 1);
        Assert.False(Play.Get<Button>("LockAccelerateButton").interactable);
        Play.Click("GearButton");
        Program.Command("release", "Pedal");
        // The lock keeps 1700 after the pedal is released, and the gear button is locked out while
        // the lock holds.
        Play.Click("LockAccelerateButton");
        StandIn.Step();
        Assert.Equal(1700, Wheel("RearLeftLast").motorTorque, 1);
        Assert.False(Play.Get<Button>("GearButton").interactable);
        Assert.Equal("L", Play.Text("LockSpeedButtonText"));

        // Braking loads only the driven rear wheel with 5000 and lights the brake lights.
        // Releasing it clears the torque, the lights and the accelerate lock, and frees the gear
        // button.
        Program.Command("press", "BrakeButton");
        StandIn.Step();
        Assert.Equal(5000, Wheel("RearLeftLast").brakeTorque);
        Assert.Equal(0, Wheel("FrontLeft").brakeTorque);
        Assert.True(StandIn.Find("BrakeLights").GetComponent<MeshRenderer>().enabled);
        Program.Command("release", "BrakeButton");
        StandIn.Step();
        Assert.Equal(0, Wheel("RearLeftLast").brakeTorque);
        Assert.False(StandIn.Find("BrakeLights").GetComponent<MeshRenderer>().enabled);
        Assert.False(Bus.isAcceleratePedalLock);
        Assert.True(Play.Get<Button>("GearButton").interactable);

        // Each click toggles the headlight.
        Play.Click("HeadLightButton");
        Assert.True(Play.Active("HeadLight"));
        Play.Click("HeadLightButton");
        Assert.False(Play.Active("HeadLight"));
    }

    [Fact]
    public void SteeringModesTurnTheFrontWheels()
    {
        Level(1);
        // In the default steering mode the Horizontal axis steers the front wheels: -1 gives -30
        // degrees, and the rear wheels stay straight.
        Input.SetAxis("Horizontal", -1);
        StandIn.Step();
        Assert.Equal(-30, Wheel("FrontLeft").steerAngle, 2);
        Assert.Equal(0, Wheel("RearLeftLast").steerAngle);

        // Mode 0 steers with the on-screen wheel buttons and sets the animator's TurnRight and
        // TurnLeft flags. Releasing both returns the angle and flags to rest.
        Bus.steeringControlType = 0;
        Animator wheel = Play.Get<Animator>("SteeringWheel");
        Program.Command("press", "SteeringWheelRight");
        StandIn.Step();
        Assert.Equal(30, Wheel("FrontLeft").steerAngle, 2);
        Assert.True(wheel.GetBool("TurnRight"));
        Program.Command("release", "SteeringWheelRight");
        Program.Command("press", "SteeringWheelLeft");
        StandIn.Step();
        Assert.Equal(-30, Wheel("FrontLeft").steerAngle, 2);
        Assert.False(wheel.GetBool("TurnRight"));
        Assert.True(wheel.GetBool("TurnLeft"));
        Program.Command("release", "SteeringWheelLeft");
        StandIn.Step();
        Assert.Equal(0, Wheel("FrontLeft").steerAngle, 2);
        Assert.False(wheel.GetBool("TurnLeft"));

        // Mode 2 steers by device tilt and eases toward the full angle. After 0.2 s it is partway,
        // and 2 s later it reaches 30.
        Bus.steeringControlType = 2;
        Input.acceleration = new Vector3(1, 0, 0);
        StandIn.Run(0.2f);
        float tilt = Wheel("FrontLeft").steerAngle;
        Assert.True(tilt > 0 && tilt < 30);
        StandIn.Run(2f);
        Assert.Equal(30, Wheel("FrontLeft").steerAngle, 2);

        // Mode 3 steers toward the pointer. The bus is given speed, and the camera looks straight
        // down from 20 up, so a point at 90% of the screen width lies right of the bus and one at
        // 10% lies left.
        Bus.steeringControlType = 3;
        Play.Get<Rigidbody>("Bus").velocity = new Vector3(0, 0, 1);
        Transform camera = Camera.main.transform;
        camera.position = new Vector3(0, 20, 0);
        camera.rotation = Quaternion.Euler(90, 0, 0);
        Input.mousePosition = new Vector3(Screen.width * 0.9f, Screen.height * 0.6f, 0);
        StandIn.Step();
        Assert.True(Play.Active("FingerControlPlate"));
        Assert.True(Wheel("FrontLeft").steerAngle > 5);
        Input.mousePosition = new Vector3(Screen.width * 0.1f, Screen.height * 0.6f, 0);
        StandIn.Step();
        Assert.True(Wheel("FrontLeft").steerAngle < -5);
    }

    [Fact]
    public void DoorOpensOnlyWhenStoppedAndClosesAfterFiveSeconds()
    {
        Level(1);
        Animator body = Play.Get<Animator>("Body");
        // At 1 m/s the door button is ignored. Only after the bus stops does it open the door and
        // play its sound.
        Play.Get<Rigidbody>("Bus").velocity = new Vector3(0, 0, 1);
        StandIn.Step();
        Play.Click("DoorOpenButton");
        Assert.False(body.GetBool("OpenDoor"));
        Play.Get<Rigidbody>("Bus").velocity = Vector3.zero;
        StandIn.Step();
        Play.Click("DoorOpenButton");
        Assert.True(body.GetBool("OpenDoor"));
        Assert.True(Play.Get<AudioSource>("DoorOpenButton").isPlaying);
        // The door stays open at 4.9 s and has closed by 5.1 s.
        StandIn.Run(4.9f);
        Assert.True(body.GetBool("OpenDoor"));
        StandIn.Run(0.2f);
        Assert.False(body.GetBool("OpenDoor"));
    }

    [Fact]
    public void SkidLeavesTrailsWithOneSoundWhileBraking()
    {
        Level(1);
        foreach (string name in new[] { "FrontLeft", "FrontRight" })
        {
            // Both front wheels are given a sideways slip of 0.5. Without braking this makes no
            // skid sound.
            Wheel(name).groundHit = new WheelHit { sidewaysSlip = 0.5f };
        }
        StandIn.Step();
        Assert.False(Play.Get<WheelEffectsModified>("FrontLeft").PlayingAudio);
        Program.Command("press", "BrakeButton");
        StandIn.Step();
        // While braking, each front wheel gets a skid trail as a second child, but only FrontLeft
        // plays audio, so one sound covers the pair.
        Assert.Equal("skidTrail(Clone)", StandIn.Find("FrontLeft").transform.GetChild(1).name);
        Assert.Equal(2, StandIn.Find("FrontRight").transform.childCount);
        Assert.True(Play.Get<WheelEffectsModified>("FrontLeft").PlayingAudio);
        Assert.False(Play.Get<WheelEffectsModified>("FrontRight").PlayingAudio);
        Program.Command("release", "BrakeButton");
        StandIn.Step();
        // On release the audio stops and the trail leaves the wheel's children, yet it stays
        // active in the scene.
        Assert.False(Play.Get<WheelEffectsModified>("FrontLeft").PlayingAudio);
        Assert.Equal(1, StandIn.Find("FrontLeft").transform.childCount);
        Assert.True(Play.Active("skidTrail(Clone)"));
    }

    [Fact]
    public void FlipIsReportedOnceAndEndsInItsPanel()
    {
        Level(1);
        Transform bus = StandIn.Find("Bus").transform;
        // A 90 degree roll counts as a flip. Life drops to 0 once, and a value set afterwards is
        // not forced back down.
        bus.rotation = Quaternion.Euler(0, 0, 90);
        StandIn.Step();
        Assert.True(Gm.isCarFlip);
        Assert.Equal(0, Gm.LifeValueSlider.value);
        Gm.LifeValueSlider.value = 5;
        StandIn.Step();
        Assert.Equal(5, Gm.LifeValueSlider.value);
        // The death panel appears after about three seconds, pauses time and shows the falling
        // death type.
        StandIn.Run(3.1f);
        Assert.True(Play.Active("HeartAttackPanel"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("fallingDead", Play.Get<Image>("IndicatorDeadTypeImage").sprite.name);

        // Resurrect restores time and full life and lifts the bus above 1.9. It pauses flip
        // counting, which is back on after 3.1 s.
        Gm.Resurrect();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(10, Gm.LifeValueSlider.value);
        Assert.False(Bus.isCountCarFlip);
        Assert.True(bus.position.y > 1.9f);
        StandIn.Run(3.1f);
        Assert.True(Bus.isCountCarFlip);

        Level(1);
        // An upside-down roll of 180 and a 90 degree pitch are also flips. A downward speed of 61
        // opens the falling panel and pauses time.
        StandIn.Find("Bus").transform.rotation = Quaternion.Euler(0, 0, 180);
        StandIn.Step();
        Assert.True(Gm.isCarFlip);
        Level(1);
        StandIn.Find("Bus").transform.rotation = Quaternion.Euler(90, 0, 0);
        StandIn.Step();
        Assert.True(Gm.isCarFlip);
        Play.Get<Rigidbody>("Bus").velocity = new Vector3(0, -61, 0);
        StandIn.Step();
        Assert.True(Play.Active("CarFallingPanel"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ObstaclesRedLightsAndHeartsChangeLife()
    {
        Level(1);
        AudioSource crash = Play.Get<AudioSource>("Wall");
        // The spark appears at the hit point, (-19.5, 0, -39.5), with its up axis along the
        // normalized (19.5, 0, 39.5), the opposite direction from the origin to that point.
        Program.Meet("Wall", "OnCollisionEnter");
        Transform spark = StandIn.Find("spark_particle(Clone)").transform;
        Assert.True(spark.position == new Vector3(-19.5f, 0, -39.5f));
        Assert.True(spark.up == new Vector3(19.5f, 0, 39.5f).normalized);
        Assert.True(crash.isPlaying);
        crash.Stop();
        StandIn.Run(1f);
        // A second hit one second later costs no life and plays no sound, so life stays at 9. A
        // hit 4.6 s after the first one costs another point.
        Program.Meet("Wall", "OnCollisionEnter");
        Assert.False(crash.isPlaying);
        Assert.Equal(9, Gm.LifeValueSlider.value);
        StandIn.Run(3.6f);
        Program.Meet("Wall", "OnCollisionEnter");
        Assert.Equal(8, Gm.LifeValueSlider.value);
        StandIn.Run(4.6f);

        // A red light costs one life (8 to 7), plays the signal's sound, and shows a panel that is
        // gone within 2.1 s.
        Program.Meet("RedLight", "OnTriggerEnter");
        Assert.True(Play.Active("RedLightPanel"));
        Assert.Equal(7, Gm.LifeValueSlider.value);
        Assert.True(Play.Get<AudioSource>("TrafficLights").isPlaying);
        StandIn.Run(2.1f);
        Assert.False(Play.Active("RedLightPanel"));

        GameObject heart = StandIn.Find("Heart");
        // The heart brings life from 7 back up to 10. The test expects the heart object to compare
        // equal to null within 1.1 s.
        Program.Meet("Heart", "OnTriggerEnter");
        Assert.Equal(10, Gm.LifeValueSlider.value);
        StandIn.Run(1.1f);
        Assert.True(heart == null);
    }

    [Fact]
    public void LifeBandsColourTheBarAndHeart()
    {
        Level(1);
        // The pairs walk the bands: 10 and 7 are green, 6 and 4 orange, 3 and 1 red, and 0 shows a
        // broken heart on a red bar. AddLife(0) only refreshes the display for the value just set.
        float[] lives = { 10, 7, 6, 4, 3, 1, 0 };
        string[] hearts = { "heartGreen", "heartGreen", "heartOrange", "heartOrange", "heartRed", "heartRed", "heartBroken" };
        Color orange = new Color(1f, 0.5425f, 0f);
        Color[] fills = { Color.green, Color.green, orange, orange, Color.red, Color.red, Color.red };
        for (int i = 0; i < lives.Length; i++)
        {
            Gm.LifeValueSlider.value = lives[i];
            Gm.AddLife(0);
            Assert.Equal(hearts[i], Play.Get<Image>("LifeHeartImage").sprite.name);
            Assert.Equal(fills[i], Play.Get<Image>("LifeValueFill").color);
        }
        // Adding 30 to a life of 0 ends at 10, not 30.
        Gm.AddLife(30);
        Assert.Equal(10, Gm.LifeValueSlider.value);
    }

    [Fact]
    public void DeathsOpenTheirPanelAndResurrectPutsTheBusBackByCause()
    {
        Level(1);
        Gm.LifeValueSlider.value = 1;
        // A hit at life 1 empties it, but the heart attack panel opens only after about three
        // seconds.
        Program.Meet("Wall", "OnCollisionEnter");
        Assert.False(Play.Active("HeartAttackPanel"));
        StandIn.Run(3.1f);
        Assert.True(Play.Active("HeartAttackPanel"));
        Assert.Equal("heartBroken", Play.Get<Image>("IndicatorDeadTypeImage").sprite.name);
        StandIn.Run(2f);
        // Watching the reward video offers resurrection. Taking it closes both panels and puts the
        // bus at height 2, z -0.5, with full life.
        Program.Command("click", "RewardVideoButton");
        Assert.True(Play.Active("ResurrectGotPanel"));
        Play.Click("ResurrectButton");
        Assert.False(Play.Active("HeartAttackPanel"));
        Assert.False(Play.Active("ResurrectGotPanel"));
        Transform bus = StandIn.Find("Bus").transform;
        Assert.Equal(2, bus.position.y, 3);
        Assert.Equal(-0.5f, bus.position.z, 3);
        Assert.Equal(10, Gm.LifeValueSlider.value);

        Level(1);
        // Falling into the dead zone pauses flip counting. Resurrect then places the bus at (5, 1,
        // 5) facing +x, with its body asleep, so placement depends on the cause of death.
        Program.Meet("DeadZone", "OnTriggerEnter");
        Assert.False(Bus.isCountCarFlip);
        StandIn.Run(3.1f);
        Assert.True(Play.Active("HeartAttackPanel"));
        Assert.Equal("fallingDead", Play.Get<Image>("IndicatorDeadTypeImage").sprite.name);
        Gm.Resurrect();
        bus = StandIn.Find("Bus").transform;
        Assert.True(bus.position == new Vector3(5, 1, 5));
        Assert.True(bus.forward == new Vector3(1, 0, 0));
        Assert.True(Play.Get<Rigidbody>("Bus").sleeping);

        Level(8);
        // In level 8 a train hit hides the bus shell and stops the timer. The explosion panel
        // follows about three seconds later with time paused.
        Program.Meet("Train", "OnCollisionEnter");
        Assert.False(Play.Active("BusShell"));
        Assert.False(Play.Get<TimerScript>("TimerWhole").startCount);
        StandIn.Run(3.1f);
        Assert.True(Play.Active("ExplosionPanel"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void CoinsAddAndDispenserKeepsSomeOfItsCoins()
    {
        Level(1);
        GameObject coin = StandIn.Find("Coin");
        Program.Meet("Coin", "OnTriggerEnter");
        // One coin adds 5 to the saved count and its text. The coin rises for about a second and
        // is gone by 1.1 s.
        Assert.Equal(5, PlayerPrefManager.GetCoinNum());
        Assert.Equal("5", Play.Text("CoinNumText"));
        float height = coin.transform.position.y;
        StandIn.Run(0.9f);
        Assert.True(coin.transform.position.y > height);
        StandIn.Run(0.2f);
        Assert.True(coin == null);

        // Repeated 20 times, so the assertion must hold on every round, not only one. Each
        // dispenser starts with six coins and after one step keeps between 1 and 3 of them.
        for (int round = 0; round < 20; round++)
        {
            GameObject dispenser = null;
            StandIn.Build(() =>
            {
                dispenser = Scenes.Make("Dispenser", null);
                for (int i = 0; i < 6; i++) Scenes.Make("DispensedCoin", dispenser.transform);
                dispenser.AddComponent<CoinDispenser>().coinPickNum = 3;
                dispenser.GetComponent<CoinDispenser>().mustHave = true;
            });
            StandIn.Step();
            Assert.InRange(dispenser.transform.childCount, 1, 3);
        }
    }

    [Fact]
    public void BusStopsCountWhenStoppedInsideAndTheLastPaysThePrize()
    {
        Level(6);
        Assert.True(Play.Active("BusStop1"));
        Assert.False(Play.Active("BusStop2"));
        Program.Meet("BusStop1Head", "OnTriggerEnter");
        Play.Get<Rigidbody>("Bus").velocity = new Vector3(0, 0, 1);
        // Entering both ends of the stop while moving counts nothing after 0.5 s. Stopping counts
        // it within 0.1 s, flashes green, saves a reach of 1 and turns on the next stop.
        Program.Meet("BusStop1Tail", "OnTriggerEnter");
        StandIn.Run(0.5f);
        Assert.Equal("0/3", Play.Text("BusStopGoneText"));
        Play.Get<Rigidbody>("Bus").velocity = Vector3.zero;
        StandIn.Run(0.1f);
        Assert.True(Play.Active("BusStop1GreenFlash"));
        Assert.Equal("1/3", Play.Text("BusStopGoneText"));
        Assert.Equal(1, PlayerPrefManager.GetBusStopReach("LEVEL 6"));
        Assert.True(Play.Active("BusStop2"));
        // Staying inside does not count the stop twice. Leaving the head trigger ends the flash,
        // and the stop itself is gone 3.1 s later.
        StandIn.Run(1f);
        Assert.Equal("1/3", Play.Text("BusStopGoneText"));
        Program.Meet("BusStop1Head", "OnTriggerExit");
        StandIn.Step();
        Assert.False(Play.Active("BusStop1GreenFlash"));
        StandIn.Run(3.1f);
        Assert.False(Play.Active("BusStop1"));

        // Reaching the third of three stops saves a reach of 3 and pays 10 coins. A further call
        // pays nothing more.
        Gm.ActivateNextBusStop();
        Gm.ActivateNextBusStop();
        Assert.Equal(3, PlayerPrefManager.GetBusStopReach("LEVEL 6"));
        Assert.Equal(10, PlayerPrefManager.GetCoinNum());
        Assert.True(Play.Active("PrizeCoinPanel"));
        Gm.ActivateNextBusStop();
        Assert.Equal(10, PlayerPrefManager.GetCoinNum());
        // The accomplished panel appears between 2.9 and 3.1 s after the last stop, replacing the
        // prize panel and pausing time.
        StandIn.Run(2.9f);
        Assert.False(Play.Active("MissionAccomplishedPanel"));
        StandIn.Run(0.2f);
        Assert.True(Play.Active("MissionAccomplishedPanel"));
        Assert.False(Play.Active("PrizeCoinPanel"));
        Assert.Equal(0, Time.timeScale);

        Level(1);
        // With four stops to go, one stop saves a reach of 1 under the LEVEL 1 key.
        Gm.busStopsToGo = 4;
        Gm.ActivateNextBusStop();
        Assert.Equal(1, PlayerPrefManager.GetBusStopReach("LEVEL 1"));
    }

    [Fact]
    public void KeyMissionKeepsSomeKeysCountsDownAndAccomplishes()
    {
        Play.After("LEVEL 4");
        // Five keys are placed, of which three must be collected.
        Assert.Equal(5, StandIn.Find("KeyMissionWhole").transform.childCount);
        Assert.Equal("0/3", Play.Text("CurrentKeyText"));
        StandIn.Run(2.4f);
        Assert.Equal("4:00", Play.Text("ClockText"));
        // The clock still reads 4:00 at 2.4 s and has counted down to 3:58 by 4.1 s.
        StandIn.Run(1.7f);
        Assert.Equal("3:58", Play.Text("ClockText"));
        Transform keys = StandIn.Find("KeyMissionWhole").transform;
        for (int i = 0; i < 3; i++)
        {
            // Each pass meets whichever key is now the first child, which relies on the collected
            // key leaving the list during the 1.1 s wait.
            Program.Meet(keys.GetChild(0).name, "OnTriggerEnter");
            StandIn.Run(1.1f);
        }
        Assert.Equal("3/3", Play.Text("CurrentKeyText"));
        Assert.True(Play.Active("PrizeCoinPanel"));
        Assert.False(Play.Get<KeyMissionScript>("KeyMissionWhole").startCount);
        // Three keys show the prize and stop the countdown. The accomplished panel follows and
        // saves a reach of 10 for LEVEL 4.
        StandIn.Run(3f);
        Assert.True(Play.Active("MissionAccomplishedPanel"));
        Assert.Equal(10, PlayerPrefManager.GetBusStopReach("LEVEL 4"));

        Level(4);
        KeyMissionScript mission = Play.Get<KeyMissionScript>("KeyMissionWhole");
        // From 5.1 s, 0.2 s of running leaves 4.9 s, and the clock is red by then.
        mission.m_timer = 5.1f;
        StandIn.Run(0.2f);
        Assert.Equal(Color.red, Play.Get<Text>("ClockText").color);
        mission.m_timer = 0.01f;
        StandIn.Run(0.1f);
        Assert.True(Play.Active("TimeUpPanel"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(mission.GetComponent<AudioSource>().isPlaying);
        // After the time-up sound is stopped and time resumes, it does not start again.
        mission.GetComponent<AudioSource>().Stop();
        Time.timeScale = 1;
        StandIn.Run(0.1f);
        Assert.False(mission.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void TimerStartsAfterThreeSecondsAndRunsOut()
    {
        Play.After("LEVEL 8");
        TimerScript timer = Play.Get<TimerScript>("TimerWhole");
        // If counting begins at three seconds, 4.1 s leaves 180 − 1.1 = 178.9 s, shown as 2:58.
        StandIn.Run(2.9f);
        Assert.False(timer.startCount);
        Assert.Equal("3:00", Play.Text("TimerText"));
        StandIn.Run(1.2f);
        Assert.True(timer.startCount);
        Assert.Equal("2:58", Play.Text("TimerText"));
        timer.m_timer = 0.01f;
        StandIn.Run(0.1f);
        Assert.True(Play.Active("TimeUpPanel"));
        Assert.Equal("0:00", Play.Text("TimerText"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(timer.GetComponent<AudioSource>().isPlaying);

        Level(8);
        // Accomplishing the mission stops the timer.
        Gm.PressMissionAccomplishedPrelim();
        Assert.False(Play.Get<TimerScript>("TimerWhole").startCount);
    }

    /// <summary>
    /// Enters then leaves a checkpoint, as driving through it would.
    /// </summary>
    static void PassCheckPoint(int number)
    {
        Program.Meet("CheckPoint" + number, "OnTriggerEnter");
        Program.Meet("CheckPoint" + number, "OnTriggerExit");
    }

    [Fact]
    public void LapsCountCheckPointsInOrderAndAccomplishPastTheRequired()
    {
        Level(8);
        // Passing checkpoint 4 turns its trigger off, so it cannot be counted again this lap.
        Program.Meet("LapLine", "OnTriggerEnter");
        PassCheckPoint(4);
        StandIn.Step();
        Assert.Equal("LAP 1/2", Play.Text("LapCounterText"));
        Assert.False(Play.Get<CheckPointTrigger>("CheckPoint4").isTrigger);
        for (int i = 1; i <= 4; i++) PassCheckPoint(i);
        // All four checkpoints then the lap line move the counter to lap 2 of 2.
        Program.Meet("LapLine", "OnTriggerEnter");
        StandIn.Step();
        Assert.Equal("LAP 2/2", Play.Text("LapCounterText"));
        PassCheckPoint(2);
        StandIn.Step();
        Assert.False(Play.Get<CheckPointTrigger>("CheckPoint2").isTrigger);
        // With checkpoint 4 missed this lap, the lap line neither advances the count nor pays the
        // prize.
        PassCheckPoint(1);
        PassCheckPoint(3);
        Program.Meet("LapLine", "OnTriggerEnter");
        StandIn.Step();
        Assert.Equal("LAP 2/2", Play.Text("LapCounterText"));
        Assert.False(Play.Active("PrizeCoinPanel"));
        for (int i = 1; i <= 4; i++) PassCheckPoint(i);
        // A full lap past the required two pays at once, before any step.
        Program.Meet("LapLine", "OnTriggerEnter");
        Assert.True(Play.Active("PrizeCoinPanel"));
    }

    [Fact]
    public void LevelMenuPausesResumesAndLeaves()
    {
        Play.After("LEVEL 1");
        // Escape during the first three seconds is ignored, and the level indicator panel is gone
        // by 3 s.
        Input.PressKey(KeyCode.Escape);
        StandIn.Step();
        Assert.False(Play.Active("SettingsPanel"));
        StandIn.Run(3f);
        Assert.False(Play.Active("LevelIndicatorPanel"));
        // Escape toggles settings, pausing time and muting volume, then restoring both.
        Input.PressKey(KeyCode.Escape);
        StandIn.Step();
        Assert.True(Play.Active("SettingsPanel"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        Input.PressKey(KeyCode.Escape);
        StandIn.Step();
        Assert.False(Play.Active("SettingsPanel"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, AudioListener.volume);

        // Once the mission is accomplished, Escape no longer opens settings.
        Gm.PressMissionAccomplishedPrelim();
        StandIn.Run(3.1f);
        Input.PressKey(KeyCode.Escape);
        StandIn.Step();
        Assert.False(Play.Active("SettingsPanel"));

        Level(1);
        Gm.PressSettingButton();
        // Opening settings scales the left corner panel to 1.2. The orientation button turns the
        // screen to landscape right and sets the settings panel's scale to 1.
        Assert.Equal(1.2f, StandIn.Find("LeftCornerPanel").transform.localScale.x, 3);
        Play.Click("OrientationButton");
        Assert.Equal(1f, StandIn.Find("SettingsPanel").transform.localScale.x, 3);
        Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
        // Turning sound off is saved and pauses the audio listener.
        Play.Click("SoundButton");
        Assert.False(PlayerPrefManager.CheckSound());
        Assert.True(AudioListener.pause);

        // Retry reloads the level and leaves time running.
        Play.Click("RetryButton");
        Assert.Equal("LEVEL 1", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
        Gm.PressSettingButton();
        // Home goes to car selection with time and volume restored.
        Play.Click("HomeButton");
        Assert.Equal("SelectCarScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, AudioListener.volume);
        SceneManager.LoadScene("LEVEL 1");
        StandIn.Run(3f);
        // The Escape path is used here with no level indicator panel assigned. Select Level then
        // goes to level selection with time and volume restored.
        Gm.levelIndicatorPanel = null;
        Input.PressKey(KeyCode.Escape);
        StandIn.Step();
        Play.Click("SelectLevelButton");
        Assert.Equal("SelectLevelScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, AudioListener.volume);
    }
}
