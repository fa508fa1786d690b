/*
 * Tests each level prop on its own. World calls Scenes.Start and then builds only the objects a
 * test needs through StandIn.Build. Props are then driven with SendMessage trigger and collision
 * calls or with input, and positions, wheel torques, active states, console output and save data
 * are checked. Vehicle and Zone make tagged colliders, so a trigger can be fed the bus (mainCar),
 * an AI car or an untagged prop. Traffic sets up an AiCarManager with three AI cars on a two-point
 * route. Roll and Yaw turn axes into 0–360 angles so rotations can be compared.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.SceneUtils;
using Xunit;

public class WorldTests
{
    /// <summary>Builds objects as a level would hold them, in an otherwise empty world.</summary>
    static void World(Action build)
    {
        Scenes.Start();
        StandIn.Build(build);
    }

    /// <summary>
    /// Later calls use GetComponent on the result, so they depend on Scenes.Make adding the listed
    /// component types.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        return Scenes.Make(name, parent, components);
    }

    /// <summary>A vehicle whose collider sits at child 1 of its body, tagged as the triggers expect.</summary>
    static Collider Vehicle(string tag, out GameObject root)
    {
        // The vehicle is built as Vehicle > VehicleBody > VehicleModel and VehicleCollider, so the
        // collider is child 1 of the body. Only the collider carries the tag. The parenting tests
        // check that triggers move the root object, not the collider.
        root = Make("Vehicle");
        GameObject body = Make("VehicleBody", root.transform);
        Make("VehicleModel", body.transform);
        GameObject collider = Make("VehicleCollider", body.transform, typeof(BoxCollider));
        collider.tag = tag;
        return collider.GetComponent<Collider>();
    }

    static Collider Zone(string tag)
    {
        GameObject zone = null;
        // The zone is named after its tag, and it is built through StandIn.Build so it can be
        // added after the world already exists.
        StandIn.Build(() => { zone = Make(tag, null, typeof(BoxCollider)); zone.tag = tag; });
        return zone.GetComponent<Collider>();
    }

    static AiCarManager Traffic()
    {
        AiCarManager manager = null;
        World(() =>
        {
            // The route runs from (0, 0, 50) to (50, 0, 50), and the three cars start at x = 0, 10
            // and 20.
            WayPointSystem route = Make("Route", null, typeof(WayPointSystem)).GetComponent<WayPointSystem>();
            Make("Point1", route.transform).transform.position = new Vector3(0, 0, 50);
            Make("Point2", route.transform).transform.position = new Vector3(50, 0, 50);
            manager = Make("AiCarManager", null, typeof(AiCarManager)).GetComponent<AiCarManager>();
            manager.isAllowAiCarRevive = true;
            manager.AiCarWholePrefab = (GameObject)Resources.Load("Prefabs/AiCarWhole");
            // The pool holds three body prefabs. The first test expects the three cars to end up
            // with three different bodies.
            manager.carLoadingPool = new GameObject[3];
            manager.QCarAis = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                manager.carLoadingPool[i] = (GameObject)Resources.Load("Prefabs/AiCarBody" + (i + 1));
                manager.QCarAis[i] = (GameObject)UnityEngine.Object.Instantiate(manager.AiCarWholePrefab);
                manager.QCarAis[i].transform.position = new Vector3(10 * i, 0, 0);
                manager.QCarAis[i].GetComponent<CarControllerAi>().wayPtSystem = route;
            }
        });
        // manager is only assigned inside the lambda, so it is read after World returns. The extra
        // step lets the cars set themselves up.
        StandIn.Step();
        return manager;
    }

    /// <summary>The turn about z, from the object's right axis, 0 to 360.</summary>
    static float Roll(GameObject go)
    {
        Vector3 right = go.transform.right;
        // C# % keeps the sign of the dividend, so 360 is added first. For right = (0, -1, 0),
        // Atan2 gives -90°, which becomes 270°.
        return (Mathf.Atan2(right.y, right.x) * Mathf.Rad2Deg + 360f) % 360f;
    }

    /// <summary>The turn about y, from the object's forward axis, 0 to 360.</summary>
    static float Yaw(GameObject go)
    {
        Vector3 forward = go.transform.forward;
        // Atan2(x, z) measures from +z. Euler(0, 45, 0) gives forward (0.707, 0, 0.707) and so
        // 45°.
        return (Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg + 360f) % 360f;
    }

    static WheelCollider AiWheel(GameObject car, string name)
    {
        // Wheels are searched among the children of the car's first child. If no name matches, the
        // result is null and the next property access throws.
        foreach (Transform wheel in car.transform.GetChild(0))
        {
            if (wheel.name == name) return wheel.GetComponent<WheelCollider>();
        }
        return null;
    }

    [Fact]
    public void TrafficGetsDistinctBodiesRebuildsLostCarsAndDrivesItsRoute()
    {
        AiCarManager manager = Traffic();
        string[] bodies = new string[3];
        for (int i = 0; i < 3; i++)
        {
            Transform car = manager.QCarAis[i].transform;
            bodies[i] = car.GetChild(car.childCount - 1).name;
            // The body is the last child of each car, and its collider at child 1 is expected on
            // the Player layer.
            Assert.Equal(LayerMask.NameToLayer("Player"), car.GetChild(car.childCount - 1).GetChild(1).gameObject.layer);
        }
        Assert.Equal(3, new System.Collections.Generic.HashSet<string>(bodies).Count);

        GameObject first = manager.QCarAis[0];
        // At rest the driven rear wheel is expected near 680 and the steering at 0.
        Assert.Equal(680, AiWheel(first, "RearLeftLast").motorTorque, 1);
        Assert.Equal(0, AiWheel(first, "FrontLeft").steerAngle, 2);
        // 31 km/h is set as 31 / 3.6 ≈ 8.61 m/s. At that speed the drive is expected to cut the
        // torque to 0.
        first.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 31 / 3.6f);
        StandIn.Step();
        Assert.Equal(0, AiWheel(first, "RearLeftLast").motorTorque);
        // The car is placed 4 units short of the first point. Two steps later the front wheel is
        // expected at 30°, which in Unity is a turn to the right, the side where the second point
        // lies.
        first.transform.position = new Vector3(0, 0, 46);
        StandIn.Step();
        StandIn.Step();
        Assert.Equal(30, AiWheel(first, "FrontLeft").steerAngle, 2);

        WayPointSystem route = manager.QCarAis[1].GetComponent<CarControllerAi>().wayPtSystem;
        // Destroy completes at the end of the frame. After one step the slot compares equal to
        // null through Unity's ==, and one step later the manager has rebuilt car 1 at x = 10 with
        // the same route.
        UnityEngine.Object.Destroy(manager.QCarAis[1]);
        StandIn.Step();
        Assert.True(manager.QCarAis[1] == null);
        StandIn.Step();
        Assert.True(manager.QCarAis[1] != null);
        Assert.True(manager.QCarAis[1].transform.position == new Vector3(10, 0, 0));
        Assert.Same(route, manager.QCarAis[1].GetComponent<CarControllerAi>().wayPtSystem);
        Assert.Equal(2, manager.QCarAis[1].transform.childCount);
    }

    [Fact]
    public void SpeedZonesBrakeZonesStopTriggersAndTheBusSlowAiCars()
    {
        AiCarManager manager = Traffic();
        GameObject car = manager.QCarAis[0];
        CarControllerAi driver = car.GetComponent<CarControllerAi>();
        string[] tags = { "aiSpeedUp", "aiSpeedDown", "aiSpeedDownMost", "aiSpeedDownSnail", "aiSpeed35", "aiSpeed45", "aiSpeed25" };
        float[] speeds = { 30, 20, 15, 5, 35, 45, 25 };
        for (int i = 0; i < tags.Length; i++)
        {
            // Each tag sets the listed cap in turn: 30, 20, 15, 5, then 35, 45 and 25.
            car.SendMessage("OnTriggerEnter", Zone(tags[i]));
            Assert.Equal(speeds[i], driver.maxAllowedSpeed);
        }

        AiCarBrakeZoneTrigger brakeZone = Zone("BrakeZone").gameObject.AddComponent<AiCarBrakeZoneTrigger>();
        brakeZone.aiCar = driver;
        car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 13 / 3.6f);
        // The collider passed in is null, so the brake zone acts on its assigned aiCar and not on
        // whatever entered. At 13 km/h inside the zone the torque drops to 0, and leaving restores
        // about 680.
        brakeZone.SendMessage("OnTriggerEnter", (Collider)null);
        StandIn.Step();
        Assert.Equal(0, AiWheel(car, "RearLeftLast").motorTorque);
        brakeZone.SendMessage("OnTriggerExit", (Collider)null);
        StandIn.Step();
        Assert.Equal(680, AiWheel(car, "RearLeftLast").motorTorque, 1);

        AiCarStopTrigger stop = Zone("StopTrigger").gameObject.AddComponent<AiCarStopTrigger>();
        // The stop trigger is fed the body's collider. It zeroes the motor factor and puts 3000
        // brake on the rear wheels only; the front brake stays at 0.
        Collider bodyCollider = car.transform.GetChild(car.transform.childCount - 1).GetChild(1).GetComponent<Collider>();
        stop.SendMessage("OnTriggerEnter", bodyCollider);
        Assert.Equal(0, driver.maxMotorTorqueFactor);
        Assert.Equal(3000, AiWheel(car, "RearLeftLast").brakeTorque);
        Assert.Equal(0, AiWheel(car, "FrontLeft").brakeTorque);
        // The factor is back at 1.7 by 1.1 s, and the brakes are released by 6.1 s.
        StandIn.Run(1.1f);
        Assert.Equal(1.7f, driver.maxMotorTorqueFactor);
        StandIn.Run(5f);
        Assert.Equal(0, AiWheel(car, "RearLeftLast").brakeTorque);

        GameObject bus = Make("Bus");
        bus.tag = "mainCar";
        // A bump from the mainCar brakes with 3000. The brake is zeroed by hand so that a second
        // bump 1 s later can be seen to have no effect. A bump 5.1 s after the first brakes again.
        car.SendMessage("OnCollisionEnter", new Collision { gameObject = bus });
        Assert.Equal(3000, AiWheel(car, "RearLeftLast").brakeTorque);
        AiWheel(car, "RearLeftLast").brakeTorque = 0;
        StandIn.Run(1f);
        car.SendMessage("OnCollisionEnter", new Collision { gameObject = bus });
        Assert.Equal(0, AiWheel(car, "RearLeftLast").brakeTorque);
        StandIn.Run(4.1f);
        car.SendMessage("OnCollisionEnter", new Collision { gameObject = bus });
        Assert.Equal(3000, AiWheel(car, "RearLeftLast").brakeTorque);
    }

    [Fact]
    public void EndBarrierOpensAndGroupsShowAndHideTheirCars()
    {
        AiCarManager manager = Traffic();
        Collider barrier = Zone("endBarrier");
        GameObject pole = null;
        // The pole is the barrier's child. An AI car entering hides it, and it is still hidden at
        // 3.4 s but shown again by 3.6 s.
        StandIn.Build(() => pole = Make("BarrierPole", barrier.transform));
        manager.QCarAis[0].SendMessage("OnTriggerEnter", barrier);
        Assert.False(pole.activeSelf);
        StandIn.Run(3.4f);
        Assert.False(pole.activeSelf);
        StandIn.Run(0.2f);
        Assert.True(pole.activeSelf);

        GameObject group = null;
        StandIn.Build(() =>
        {
            group = Make("CarGroup", null, typeof(aiCarTrigger));
            // The group passes its own activation on to its listed cars, and the null first entry
            // does not stop car 2 from following.
            group.GetComponent<aiCarTrigger>().aiCarGameObjects = new[] { null, manager.QCarAis[2] };
        });
        group.SetActive(false);
        Assert.False(manager.QCarAis[2].activeSelf);
        group.SetActive(true);
        Assert.True(manager.QCarAis[2].activeSelf);
    }

    [Fact]
    public void BridgesTravelPauseAndWaitForTheBus()
    {
        GameObject bridge = null, raising = null;
        World(() =>
        {
            bridge = Make("Bridge", null, typeof(HorizontalMovingBridge));
            raising = Make("RaisingBridge", null, typeof(RasingBridge));
        });
        // At 3.3 s the sliding bridge is past x = 8 and the raising bridge below y = -8. The
        // slider is still at the same x at 12.8 s and has moved back by 13.8 s.
        StandIn.Run(3.3f);
        float far = bridge.transform.position.x;
        Assert.True(far > 8);
        Assert.True(raising.transform.position.y < -8);
        StandIn.Run(9.5f);
        Assert.Equal(far, bridge.transform.position.x);
        StandIn.Run(1f);
        Assert.True(bridge.transform.position.x < far);

        Collider bus = Vehicle("mainCar", out GameObject vehicle);
        // While the bus is on the raising bridge, its height stays the same across a second. Once
        // the bus leaves, the bridge rises again.
        raising.SendMessage("OnTriggerEnter", bus);
        StandIn.Run(1f);
        float held = raising.transform.position.y;
        StandIn.Run(1f);
        Assert.Equal(held, raising.transform.position.y);
        raising.SendMessage("OnTriggerExit", bus);
        StandIn.Run(1f);
        Assert.True(raising.transform.position.y > held);
    }

    [Fact]
    public void ParkingGateSwingsAndWaitsForACar()
    {
        GameObject gate = null;
        World(() => gate = Make("ParkingGate", null, typeof(ParkingGateMoving)));
        StandIn.Run(1f);
        float swinging = Roll(gate);
        Collider car = Vehicle("AiCar", out GameObject vehicle);
        // A car in the gate's trigger freezes the swing where it is. After the exit, the gate
        // reaches 269.5° by 3 s and holds there for the next 4 s. A car entering then keeps it at
        // 269.5°, and after that car leaves the gate has turned past 280° within 1 s.
        gate.SendMessage("OnTriggerEnter", car);
        StandIn.Run(1f);
        Assert.Equal(swinging, Roll(gate), 3);
        gate.SendMessage("OnTriggerExit", car);
        StandIn.Run(3f);
        Assert.Equal(269.5f, Roll(gate), 1);
        StandIn.Run(4f);
        Assert.Equal(269.5f, Roll(gate), 1);
        gate.SendMessage("OnTriggerEnter", car);
        StandIn.Run(2f);
        Assert.Equal(269.5f, Roll(gate), 1);
        gate.SendMessage("OnTriggerExit", car);
        StandIn.Run(1f);
        Assert.True(Roll(gate) > 280);
    }

    [Fact]
    public void TrainLowersBarriersTurnsSignalsRedAndWakesStoppers()
    {
        GameObject barrier = null, sensor = null, stopper = null, green = null, red = null;
        World(() =>
        {
            barrier = Make("Barrier", null, typeof(MovingGateSwithch));
            MovingGateSwithch gate = barrier.GetComponent<MovingGateSwithch>();
            gate.downPole = Make("DownPole");
            // The down pole starts rolled 90°, and the stopper starts inactive once the first step
            // has run.
            gate.downPole.transform.rotation = Quaternion.Euler(0, 0, 90);
            stopper = Make("AiCarStopper");
            gate.AiCarStoppers = new[] { stopper };
            GameObject signal = Make("Signal", null, typeof(TrafficSignTrain));
            green = Make("GreenLight", signal.transform);
            red = Make("RedLight", signal.transform);
            signal.GetComponent<TrafficSignTrain>().greenLight = green;
            signal.GetComponent<TrafficSignTrain>().redLight = red;
            gate.trafficSignals = new[] { signal };
            sensor = Make("TrainSensor", null, typeof(MovingGateTrigger));
            sensor.GetComponent<MovingGateTrigger>().MovingGateGroups = new[] { barrier };
        });
        StandIn.Step();
        Assert.False(stopper.activeSelf);
        Collider train = Zone("train");
        // A train entering turns the signal red and wakes the stopper at once, and by 5 s the
        // barrier has rolled past 80°. On exit, green and the sleeping stopper come back at once,
        // and by 5 s the barrier is back near 0°.
        sensor.SendMessage("OnTriggerEnter", train);
        Assert.True(red.activeSelf);
        Assert.False(green.activeSelf);
        Assert.True(stopper.activeSelf);
        StandIn.Run(5f);
        Assert.True(Roll(barrier) > 80);
        sensor.SendMessage("OnTriggerExit", train);
        Assert.True(green.activeSelf);
        Assert.False(red.activeSelf);
        Assert.False(stopper.activeSelf);
        StandIn.Run(5f);
        float up = Roll(barrier);
        Assert.True(up < 10 || up > 350);
    }

    [Fact]
    public void ShipSailsOnceSwitchingToTheRearCameraForFifteenSeconds()
    {
        GameObject ship = null, trigger = null, mainCamera = null, rearCamera = null, rig = null, indicator = null;
        World(() =>
        {
            ship = Make("Ship");
            WayPointSystem route = Make("ShipRoute", null, typeof(WayPointSystem)).GetComponent<WayPointSystem>();
            Make("Harbour", route.transform).transform.position = new Vector3(0, 0, 300);
            rig = Make("RearCameraRig", null, typeof(AutoCam));
            ShipMovement movement = Make("ShipMovement", null, typeof(ShipMovement)).GetComponent<ShipMovement>();
            movement.ship = ship;
            movement.wayPts = route;
            // At speed 10 the ship covers 100 units in 10 s and reaches the harbour at z = 300
            // after 30 s.
            movement.speed = 10;
            movement.rearCameraRig = rig;
            mainCamera = Make("MainCamera");
            rearCamera = Make("RearCamera");
            rearCamera.SetActive(false);
            GameObject button = Make("CameraSwitchButton", null, typeof(SwitchCamera));
            button.GetComponent<SwitchCamera>().mainCamera = mainCamera;
            button.GetComponent<SwitchCamera>().rearCamera = rearCamera;
            indicator = Make("Indicator");
            trigger = Make("ShipStart", null, typeof(ShipStartMoveTrigger));
            ShipStartMoveTrigger start = trigger.GetComponent<ShipStartMoveTrigger>();
            start.shipMovementManager = movement.gameObject;
            start.CameraSwitchButton = button;
            start.indicatorToDisappears = new[] { indicator };
        });
        StandIn.Step();
        Collider bus = Vehicle("mainCar", out GameObject vehicle);
        // The bus's first entry switches to the rear camera and disables the rig's AutoCam during
        // the sail. The switch back happens between 15.0 s and 15.1 s.
        trigger.SendMessage("OnTriggerEnter", bus);
        Assert.True(rearCamera.activeSelf);
        Assert.False(mainCamera.activeSelf);
        StandIn.Run(10f);
        Assert.Equal(100, ship.transform.position.z, 0);
        Assert.False(rig.GetComponent<AutoCam>().enabled);
        Assert.True(rearCamera.activeSelf);
        trigger.SendMessage("OnTriggerExit", bus);
        Assert.False(indicator.activeSelf);
        StandIn.Run(5.1f);
        Assert.True(mainCamera.activeSelf);
        Assert.False(rearCamera.activeSelf);
        // A second entry does not switch cameras again, because the ship only sails once. By 35.1
        // s it has arrived at z = 300 and AutoCam is enabled again.
        trigger.SendMessage("OnTriggerEnter", bus);
        Assert.False(rearCamera.activeSelf);
        StandIn.Run(20f);
        Assert.Equal(300, ship.transform.position.z, 1);
        Assert.True(rig.GetComponent<AutoCam>().enabled);
    }

    [Fact]
    public void ShipGatesSwingAndRidersAreCarriedWithTransparentShip()
    {
        GameObject gate = null, exit = null, deck = null, shipHull = null;
        Material white = new Material { name = "white" }, green = new Material { name = "green" };
        World(() =>
        {
            gate = Make("ShipGate", null, typeof(ShipGateMoving));
            exit = Make("ShipGateExit", null, typeof(ShipGateExitTrigger));
            exit.GetComponent<ShipGateExitTrigger>().shipGateExit = gate;
            exit.GetComponent<ShipGateExitTrigger>().isAllowedRepeat = true;
            deck = Make("Deck", null, typeof(ParentTrigger));
            ParentTrigger rider = deck.GetComponent<ParentTrigger>();
            rider.ParentToBe = deck;
            shipHull = Make("ShipHull", null, typeof(MeshRenderer));
            rider.shipGameObject = shipHull;
            rider.shipTrussObject1 = Make("Truss1", null, typeof(MeshRenderer));
            rider.shipTrussObject2 = Make("Truss2", null, typeof(MeshRenderer));
            rider.shipFunnelObject = Make("Funnel", null, typeof(MeshRenderer));
            foreach (string part in new[] { "ShipHull", "Truss1", "Truss2", "Funnel" })
            {
                // Each renderer gets five material slots, so the trigger has an index 4 to write
                // the green material into.
                StandIn.Find(part).GetComponent<MeshRenderer>().materials = new Material[5];
            }
            rider.TransparentWhite = white;
            rider.TransparentGreen = green;
        });
        Collider bus = Vehicle("mainCar", out GameObject vehicle);
        // The gate opens to 269.5° and stops rotating up within 3.7 s of the bus entering, and
        // closes to about 0° within 3.7 s of it leaving.
        exit.SendMessage("OnTriggerEnter", bus);
        StandIn.Run(3.7f);
        Assert.Equal(269.5f, Roll(gate), 1);
        Assert.False(gate.GetComponent<ShipGateMoving>().isRotatingUp);
        exit.SendMessage("OnTriggerExit", bus);
        StandIn.Run(3.7f);
        float closed = Roll(gate);
        Assert.True(closed < 1 || closed > 359);

        // The deck reparents the vehicle's root object, not the collider, and swaps in the
        // transparent materials. Leaving the deck makes the root parentless again.
        deck.SendMessage("OnTriggerEnter", bus);
        Assert.Same(deck.transform, vehicle.transform.parent);
        Assert.Same(white, shipHull.GetComponent<MeshRenderer>().materials[0]);
        Assert.Same(green, StandIn.Find("Truss2").GetComponent<MeshRenderer>().materials[4]);
        deck.SendMessage("OnTriggerExit", bus);
        Assert.Null(vehicle.transform.parent);

        GameObject carrier = null;
        StandIn.Build(() =>
        {
            carrier = Make("Carrier", null, typeof(ShipParentTrigger));
            carrier.GetComponent<ShipParentTrigger>().ParentToBe = carrier;
        });
        carrier.SendMessage("OnTriggerEnter", bus);
        Assert.Same(carrier.transform, vehicle.transform.parent);
        carrier.SendMessage("OnTriggerExit", bus);
        Assert.Null(vehicle.transform.parent);
        Collider prop = Zone("Untagged");
        // The untagged prop has no vehicle hierarchy above it. Printed captures the console during
        // the call, which must not contain an exception report.
        Assert.DoesNotContain("[Exception]", Play.Printed(() => carrier.SendMessage("OnTriggerEnter", prop)));
    }

    [Fact]
    public void SmallMoversSpinFollowAndHide()
    {
        GameObject spinner = null, follower = null, leader = null, sign = null;
        World(() =>
        {
            spinner = Make("Spinner", null, typeof(RotateSelfSimple));
            leader = Make("Leader");
            follower = Make("Follower", null, typeof(FollowWithRotation));
            follower.GetComponent<FollowWithRotation>().gameObjectToFollow = leader;
            sign = Make("Sign", null, typeof(SetInactiveAttachedObject));
            sign.GetComponent<SetInactiveAttachedObject>().timeToDisappear = 2;
        });
        leader.transform.position = new Vector3(1, 2, 3);
        leader.transform.rotation = Quaternion.Euler(0, 45, 0);
        // After 2 s the spinner has turned 30° (15° per second). The follower has copied the
        // leader's position and 45° yaw, and one more step hides the sign once its 2 s have
        // passed.
        StandIn.Run(2f);
        Assert.Equal(30, Yaw(spinner), 0);
        Assert.True(follower.transform.position == new Vector3(1, 2, 3));
        Assert.Equal(45, Yaw(follower), 1);
        StandIn.Step();
        Assert.False(sign.activeSelf);
    }

    [Fact]
    public void ZonesSwitchFogRegionsAndObjectsForTheBusOnly()
    {
        GameObject fog = null, regions = null, enabler = null, disabler = null, destroyer = null, hidden = null, shown = null, doomed = null, oldRegion = null, newRegion = null;
        World(() =>
        {
            fog = Make("Fog", null, typeof(FogControllerTrigger));
            fog.GetComponent<FogControllerTrigger>().changeToFog = true;
            oldRegion = Make("OldRegion");
            newRegion = Make("NewRegion");
            newRegion.SetActive(false);
            regions = Make("Regions", null, typeof(RegionalTrigger));
            regions.GetComponent<RegionalTrigger>().regionsActivate = new[] { newRegion };
            regions.GetComponent<RegionalTrigger>().regionsDeActivate = new[] { oldRegion };
            hidden = Make("Hidden");
            enabler = Make("Enabler", null, typeof(GameObjectEnableTrigger));
            enabler.GetComponent<GameObjectEnableTrigger>().gameObjectsToEnable = new[] { hidden };
            shown = Make("Shown");
            disabler = Make("Disabler", null, typeof(GameObjectDisableTrigger));
            disabler.GetComponent<GameObjectDisableTrigger>().gameObjectsToDisable = new[] { shown };
            doomed = Make("Doomed");
            destroyer = Make("Destroyer", null, typeof(GameObjectDestroyTrigger));
            destroyer.GetComponent<GameObjectDestroyTrigger>().gameObjectsToDestroy = new[] { doomed };
        });
        StandIn.Step();
        // Fog is cleared after the first step, so any later change comes from the triggers.
        RenderSettings.fog = false;
        Assert.False(hidden.activeSelf);
        Collider other = Vehicle("AiCar", out GameObject aiCar);
        // An AiCar-tagged collider changes nothing, even after a step that would have carried out
        // a deferred destroy.
        foreach (GameObject zone in new[] { fog, regions, enabler, disabler, destroyer }) zone.SendMessage("OnTriggerEnter", other);
        StandIn.Step();
        Assert.False(RenderSettings.fog);
        Assert.True(oldRegion.activeSelf);
        Assert.False(hidden.activeSelf);
        Assert.True(shown.activeSelf);
        Assert.True(doomed != null);

        Collider bus = Vehicle("mainCar", out GameObject vehicle);
        // For the mainCar the fog, region, enable and disable changes apply at once, while the
        // destroy only shows after the next step.
        foreach (GameObject zone in new[] { fog, regions, enabler, disabler, destroyer }) zone.SendMessage("OnTriggerEnter", bus);
        Assert.True(RenderSettings.fog);
        Assert.False(oldRegion.activeSelf);
        Assert.True(newRegion.activeSelf);
        Assert.True(hidden.activeSelf);
        Assert.False(shown.activeSelf);
        StandIn.Step();
        Assert.True(doomed == null);
        // With changeToFog false, the same trigger turns fog off.
        fog.GetComponent<FogControllerTrigger>().changeToFog = false;
        fog.SendMessage("OnTriggerEnter", bus);
        Assert.False(RenderSettings.fog);
    }

    [Fact]
    public void FlipZonesAndTransparentTriggersActOnTheBus()
    {
        Play.After("LEVEL 1");
        SimpleCarController bus = Play.Get<SimpleCarController>("Bus");
        GameObject see = null;
        StandIn.Build(() =>
        {
            Make("LeaveFlip", null, typeof(BoxCollider)).tag = "leaveFlipZone";
            Make("EnterFlip", null, typeof(BoxCollider)).tag = "enterFlipZone";
            see = Make("SeeThrough", null, typeof(BoxCollider));
            see.tag = "transparentTrigger";
            Make("Roof", see.transform, typeof(MeshRenderer));
            Make("Wall", see.transform, typeof(MeshRenderer));
        });
        // The leaving zone leaves flip counting off and the entering zone turns it on. The
        // see-through trigger hides its child renderers while the bus is inside and shows them
        // again when it leaves.
        Program.Meet("LeaveFlip", "OnTriggerEnter");
        Assert.False(bus.isCountCarFlip);
        Program.Meet("EnterFlip", "OnTriggerEnter");
        Assert.True(bus.isCountCarFlip);
        Program.Meet("SeeThrough", "OnTriggerEnter");
        Assert.False(see.transform.GetChild(1).GetComponent<MeshRenderer>().enabled);
        Program.Meet("SeeThrough", "OnTriggerExit");
        Assert.True(see.transform.GetChild(0).GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void SharePressCapturesAndSendsTheTextForTheLanguageOnceAtATime()
    {
        Play.After("SelectCarScene");
        GameObject canvas = StandIn.Find("CanvasShare");
        PlayerPrefManager.SetLanguage("Japanese");
        // The recorded Android calls are cleared, so the count of setAction intents starts at
        // zero.
        AndroidJavaObject.calls.Clear();
        string printed = Play.Printed(() =>
        {
            Play.Click("ShareButton");
            Assert.True(canvas.activeSelf);
            StandIn.Step();
            // The second press comes within 1 s of the first and sends no second intent. The share
            // canvas is still shown at 0.4 s after that press and hidden 1.1 s later.
            Play.Click("ShareButton");
            StandIn.Run(0.4f);
        });
        Assert.Contains("[ScreenCapture]", printed);
        Assert.Single(AndroidJavaObject.calls.FindAll(c => c.StartsWith("android.content.Intent.setAction")));
        Assert.Contains(AndroidJavaObject.calls, c => c.Contains("EXTRA_TEXT, あなたと"));
        Assert.Contains(AndroidJavaObject.calls, c => c.Contains("startActivity"));
        Assert.True(canvas.activeSelf);
        StandIn.Run(1.1f);
        Assert.False(canvas.activeSelf);

        // German is expected to get the English text, and this new share brings the intent count
        // to 2.
        PlayerPrefManager.SetLanguage("German");
        Play.Click("ShareButton");
        StandIn.Run(1.5f);
        Assert.Contains(AndroidJavaObject.calls, c => c.Contains("EXTRA_TEXT, Share with you"));
        Assert.Equal(2, AndroidJavaObject.calls.FindAll(c => c.StartsWith("android.content.Intent.setAction")).Count);

        printed = Play.Printed(() =>
        {
            // Each button prints an OpenURL line with its own scheme: market details, market
            // search, https and fb.
            Play.Click("RateButton");
            Play.Click("MoreGamesButton");
            Play.Click("PrivacyPolicyButton");
            Play.Click("FacebookButton");
        });
        Assert.Contains("OpenURL market://details?id=", printed);
        Assert.Contains("OpenURL market://search?q=", printed);
        Assert.Contains("OpenURL https://", printed);
        Assert.Contains("OpenURL fb://page/", printed);
    }

    class TargetReceiver : MonoBehaviour
    {
        /// <summary>
        /// Holds the transform passed by a SetTarget message, so the test can check what
        /// PlaceTargetWithMouse sends.
        /// </summary>
        public Transform target;

        void SetTarget(Transform newTarget)
        {
            target = newTarget;
        }
    }

    [Fact]
    public void MouseClickPlacesTargetFingerRayLogsAndAgentHeadsHome()
    {
        GameObject target = null, receiver = null, camera = null, home = null, agent = null;
        World(() =>
        {
            camera = Make("MainCamera", null, typeof(Camera));
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 10, 0);
            // The camera looks straight down from y = 10 onto a 100 × 1 × 100 box centred at the
            // origin, so the screen centre points at the middle of the ground.
            camera.transform.rotation = Quaternion.Euler(90, 0, 0);
            Make("Ground", null, typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(100, 1, 100);
            receiver = Make("Receiver", null, typeof(TargetReceiver));
            target = Make("Target", null, typeof(PlaceTargetWithMouse));
            target.GetComponent<PlaceTargetWithMouse>().setTargetOn = receiver;
            home = Make("Home");
            home.transform.position = new Vector3(7, 0, 7);
            agent = Make("Agent", null, typeof(NavMeshAgent), typeof(AgentControl));
            agent.GetComponent<AgentControl>().home = home.transform;
        });
        // One step after the click, the target is at (0, 2, 0), the receiver holds it, and the
        // agent is heading to home at (7, 0, 7).
        Input.ClickMouse(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
        StandIn.Step();
        Assert.True(target.transform.position == new Vector3(0, 2, 0));
        Assert.Same(target.transform, receiver.GetComponent<TargetReceiver>().target);
        Assert.True(agent.GetComponent<NavMeshAgent>().destination == new Vector3(7, 0, 7));

        GameObject finger = null;
        StandIn.Build(() =>
        {
            finger = Make("Finger", null, typeof(fingerControlTrigger));
            Make("fingerTriggerPlane", null, typeof(BoxCollider)).transform.position = new Vector3(0, 8.5f, 0);
        });
        // A trigger plane at y = 8.5 is reported as hit; moved down to y = 6, it is not.
        Assert.Contains("HIT the Target", Play.Printed(() => StandIn.Step()));
        StandIn.Find("fingerTriggerPlane").transform.position = new Vector3(0, 6, 0);
        Assert.DoesNotContain("HIT the Target", Play.Printed(() => StandIn.Step()));
    }

    [Fact]
    public void SaveDataCallsKeepTheirRules()
    {
        Scenes.Start();
        // From a fresh start AddCoin(-5) reads -5. After ResetCoinNum, +10 followed by -11 reads
        // 0, not -1.
        PlayerPrefManager.AddCoin(-5);
        Assert.Equal(-5, PlayerPrefManager.GetCoinNum());
        PlayerPrefManager.ResetCoinNum();
        PlayerPrefManager.AddCoin(10);
        PlayerPrefManager.AddCoin(-11);
        Assert.Equal(0, PlayerPrefManager.GetCoinNum());

        // Stops reached only go up: 1 after 2 keeps 2. After the record is deleted, 1 is accepted.
        PlayerPrefManager.SetBusStopReach("LEVEL 2", 2);
        PlayerPrefManager.SetBusStopReach("LEVEL 2", 1);
        Assert.Equal(2, PlayerPrefManager.GetBusStopReach("LEVEL 2"));
        PlayerPrefManager.DeleteBusStopReachVariable("LEVEL 2");
        PlayerPrefManager.SetBusStopReach("LEVEL 2", 1);
        Assert.Equal(1, PlayerPrefManager.GetBusStopReach("LEVEL 2"));

        // SetBusPrices has no effect until a price exists (-1 means unset). The first
        // ResetBusPrice writes 100, and a reset never overwrites an existing price, so 700
        // survives it.
        PlayerPrefManager.SetBusPrices(3, 700);
        Assert.Equal(-1, PlayerPrefManager.GetBusPrice(3));
        PlayerPrefManager.ResetBusPrice(3);
        PlayerPrefManager.ResetBusPrice(3);
        Assert.Equal(100, PlayerPrefManager.GetBusPrice(3));
        PlayerPrefManager.SetBusPrices(3, 700);
        PlayerPrefManager.ResetBusPrice(3);
        Assert.Equal(700, PlayerPrefManager.GetBusPrice(3));
        PlayerPrefManager.DeleteBusPriceVariable(3);
        Assert.Equal(-1, PlayerPrefManager.GetBusPrice(3));

        // Lock status reads -1 while unset. A reset writes 0 only when no status exists, so the
        // unlock survives it.
        Assert.Equal(-1, PlayerPrefManager.GetBusLockStatus(4));
        PlayerPrefManager.ResetBusLockStatus(4);
        Assert.Equal(0, PlayerPrefManager.GetBusLockStatus(4));
        PlayerPrefManager.UnlockBus(4);
        PlayerPrefManager.ResetBusLockStatus(4);
        Assert.Equal(1, PlayerPrefManager.GetBusLockStatus(4));
        PlayerPrefManager.DeleteBusLockVariable(4);
        Assert.Equal(-1, PlayerPrefManager.GetBusLockStatus(4));

        string[] levels = { "LEVEL 1", "LEVEL 2", "LEVEL 3" };
        // With nothing unlocked the strings are Level 0 and Level 1. With only LEVEL 1 open they
        // are Level 2 and Level 3. With all three open they are Level 12 and the all-unlocked
        // text.
        Assert.Equal("Level 0", PlayerPrefManager.GetWhereLevelUpTo(levels));
        Assert.Equal("Level 1", PlayerPrefManager.GetLevelToUnlock(levels));
        PlayerPrefManager.UnlockedLevel("LEVEL 1");
        PlayerPrefManager.UnlockedLevel("LEVEL 2");
        PlayerPrefManager.LockedLevel("LEVEL 2");
        Assert.Equal("Level 2", PlayerPrefManager.GetWhereLevelUpTo(levels));
        Assert.Equal("Level 3", PlayerPrefManager.GetLevelToUnlock(levels));
        PlayerPrefManager.UnlockedLevel("LEVEL 3");
        Assert.Equal("Level 12", PlayerPrefManager.GetWhereLevelUpTo(levels));
        Assert.Equal("ALL LEVEL\nUNLOCKED", PlayerPrefManager.GetLevelToUnlock(levels));
        PlayerPrefManager.DeleteLockedLevelVariablel("LEVEL 3");
        Assert.False(PlayerPrefManager.LevelIsUnlocked("LEVEL 3"));

        // With nothing saved, these defaults come back: Unknown, Phone, Level 1 and the default
        // bus. Deleting the level and bus records returns them.
        Assert.Equal("Unknown", PlayerPrefManager.GetLanguage());
        Assert.Equal("Phone", PlayerPrefManager.GetControl());
        Assert.Equal("Level 1", PlayerPrefManager.GetLevelToGo());
        PlayerPrefManager.SetLevelToGo("LEVEL 5");
        PlayerPrefManager.DeleteLevelToGo();
        Assert.Equal("Level 1", PlayerPrefManager.GetLevelToGo());
        Assert.Equal("QbusVictoryTwoBodySelect5c", PlayerPrefManager.GetBusUsedName());
        PlayerPrefManager.SetBusUsed("QtruckVolk");
        PlayerPrefManager.DeleteBusUsed();
        Assert.Equal("QbusVictoryTwoBodySelect5c", PlayerPrefManager.GetBusUsedName());
        // The present reads as taken while its record is unset. setOneOffPresentGotVariable writes
        // not-taken only when no record exists, so after GotOneOffPresent it leaves taken in
        // place.
        Assert.True(PlayerPrefManager.isOneOffPresentGot());
        PlayerPrefManager.setOneOffPresentGotVariable();
        Assert.False(PlayerPrefManager.isOneOffPresentGot());
        PlayerPrefManager.GotOneOffPresent();
        PlayerPrefManager.setOneOffPresentGotVariable();
        Assert.True(PlayerPrefManager.isOneOffPresentGot());
        PlayerPrefManager.DeleteOneOffPresentVariable();
        Assert.True(PlayerPrefManager.isOneOffPresentGot());
        // The selection pool is empty until the loading screen seeds it. Turning sound off also
        // pauses the AudioListener.
        Assert.Equal(new string[0], PlayerPrefManager.GetBusSelectionPool());
        Assert.True(PlayerPrefManager.CheckSound());
        PlayerPrefManager.SetSoundOn(false);
        Assert.True(AudioListener.pause);
        Assert.False(PlayerPrefManager.CheckSound());
    }
}
