/*
 * Drives a wheel-collider vehicle from touch, keyboard, tilt or tap-to-steer input. It also builds
 * the chosen body and runs the dashboard buttons, lights, door and failure checks. Awake reads the
 * chosen name and pool from PlayerPrefManager, lays out the axles for that body, then loads and
 * parents its prefab. Start must come after this, because it picks the torque factor from whether
 * the middle axle was left active. FixedUpdate turns input, speed cap and gear sign into motor
 * torque and steer angle on each axle. Update reuses the speed it stored for engine pitch, the
 * speed bar, the door button, flip detection and falling; the button handlers only flip shared
 * flags and values that those two loops read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main Class for movement and handling of the car
/// </summary>
public class SimpleCarController : MonoBehaviour
{
    /// <summary>
    /// determine where to move forward when gear change
    /// </summary>
    public bool isGearForward = true;
    /// <summary>
    /// Sign applied to every motor torque in FixedUpdate: 1 in forward gear, -1 in reverse. Only
    /// PressGearButton changes it, always together with isGearForward.
    /// </summary>
    public int fowardDirection = 1;

    /// <summary>
    /// control the boost button turboButtonText enum type
    /// </summary>
    private int turboType = 1;

    /// <summary>
    /// color generation for orange
    /// </summary>
    private Color orangeColor = new Color(1.0f, 0.5425f, 0.0f);

    /// <summary>
    /// Its GameManagerLevel component receives the flip and falling events raised in Update.
    /// </summary>
    public GameObject gameManagerLevel;

    /// <summary>
    /// AxleInfo store all the WheelColliders of the cars and their motor and steering states
    /// </summary>
    public List<AxleInfo1> axleInfos;
    /// <summary>
    /// maxMotorTorque is max acceleratation of the car
    /// </summary>
    public float maxMotorTorque;
    /// <summary>
    /// Factor multiply with maxMotorTorque according to many axles
    /// </summary>
    [SerializeField] private float maxMotorTorqueFactor;
    /// <summary>
    /// maxSteeringAngle is the max angle for the wheels to turn
    /// </summary>
    public float maxSteeringAngle;
    /// <summary>
    /// minSteeringAngleatHighSpeed make the car turn smoothly at higher speed,make the car unstable just like a car drift
    /// </summary>
    public float minSteeringAngleatHighSpeed;
    /// <summary>
    /// brakeForce is the brake torque applied while pressing the braking button
    /// </summary>
    public float brakeForce;
    /// <summary>
    /// sideways slip of the rear wheels
    /// </summary>
    public float sidewaySlipRearLeft;
    /// <summary>
    /// Filled together with the left value at the end of FixedUpdate from the ground hit of each
    /// brake axle. When a wheel has no ground hit, the last value stays.
    /// </summary>
    public float sidewaySlipRearRight;
    /// <summary>
    /// Low for reverve, medium for eco mode, high for sport mode
    /// </summary>
    public float turboLowSpeed;
    /// <summary>
    /// Paired with turboLowSpeed and copied into maxMotorTorque only by PressTurboButton. Awake
    /// sets the low speed cap but leaves maxMotorTorque at its inspector value until the first
    /// turbo press.
    /// </summary>
    public float turboLowTorque;
    /// <summary>
    /// Besides being the mid cap, it sets the upper edge of the orange band of the speed bar in
    /// Update (below turboMidSpeed + 3).
    /// </summary>
    public float turboMidSpeed;
    public float turboMidTorque;
    /// <summary>
    /// Also the divisor for speedFactor, so it scales the steering blend, the engine pitch and the
    /// speed bar. It must not be zero.
    /// </summary>
    public float turboHighSpeed;
    public float turboHighTorque;
    /// <summary>
    /// Max speed the car allowed, set from turbo button
    /// </summary>
    public float maxSpeed;
    /// <summary>
    /// variable to store the current motor in car
    /// </summary>
    public float motor;
    /// <summary>
    /// store the current speed update every seconds
    /// </summary>
    public float currentSpeed;
    /// <summary>
    /// store the player falling speed for condition code determining the world space is out of bound
    /// </summary>
    public float fallingSpeed;
    /// <summary>
    /// speedFactor from 0 to 1
    /// </summary>
    private float speedFactor;
    /// <summary>
    /// Receives speedFactor each frame, so it reads full at turboHighSpeed whatever cap is active.
    /// </summary>
    public Slider speedSlider;
    /// <summary>
    /// Recoloured each frame by speed band: yellow, orange or red.
    /// </summary>
    public Image speedSliderFill;

    /// <summary>
    /// Its Animator gets the TurnRight and TurnLeft bools from the two steering-animation handlers.
    /// </summary>
    public GameObject SteelWheelObject;
    private Animator steelWheelAnimator;

    /// <summary>
    /// Disabled while the pedal lock is on and re-enabled by each unlock path.
    /// </summary>
    public Button accelerateButton;
    /// <summary>
    /// Made non-interactable while the pedal is locked, so gear cannot be changed under a locked
    /// throttle from the UI.
    /// </summary>
    public Button gearButton;
    public Sprite gearForwardImage;
    public Sprite gearReverseImage;
    private UnityStandardAssets.CrossPlatformInput.AxisTouchButton axisTouchButton;

    /// <summary>
    /// Brake light control
    /// </summary>
    public bool isBrakeLightOn = false;

    /// <summary>
    /// headlight
    /// </summary>
    public bool isHeadLightOn = false;
    /// <summary>
    /// Child index 2 of the instantiated body prefab. It is hidden on creation and toggled by
    /// PressHeadLightButton, and stays null if no prefab was instantiated.
    /// </summary>
    private GameObject headLight;
    /// <summary>
    /// Its sprite alternates between headLightOnImage and headLightOffImage to match isHeadLightOn.
    /// </summary>
    public Button headLightButton;
    public Sprite headLightOnImage;
    public Sprite headLightOffImage;

    /// <summary>
    /// Overwritten in Awake with the Rigidbody on this same object, so an inspector value here is
    /// replaced.
    /// </summary>
    public Rigidbody carRigidbody;

    /// <summary>
    /// all the wheels visuals of the bus, the body of the bus includes the visual wheel
    /// </summary>
    public WheelCollider[] m_WheelColliders;
    /// <summary>
    /// Parallel to m_WheelColliders by index. CheckForWheelSpin uses the same i for both arrays,
    /// and AnySkidSoundPlaying reads entries 0 to 3, so this array needs at least four entries and
    /// at least as many as the colliders.
    /// </summary>
    public WheelEffectsModified[] m_WheelEffectsModified;
    /// <summary>
    /// Threshold on the absolute forward or sideways slip of a wheel's ground hit. Reaching it
    /// while braking starts a skid trail.
    /// </summary>
    public float m_SlipLimit;

    /// <summary>
    /// steering wheel angle for steering wheel mode
    /// </summary>
    public float rotationRateFromSteeringWheel;
    /// <summary>
    /// Tilt-mode steering state. Only z is used; it accumulates across physics steps and is clamped
    /// to [-1, 1], so it holds its value when the device is held level.
    /// </summary>
    private Quaternion rotation;
    /// <summary>
    /// right and left steering wheel with visual image
    /// </summary>
    public Image mobileTiltTyreImage;
    /// <summary>
    /// Cached in Awake; rotated in tilt mode to show the final steer angle.
    /// </summary>
    private RectTransform tyreImageRect;

    /// <summary>
    /// steeringControlType : 0 for default(changeable), 1 for keyboard, 2 for mobilexlr8, 3 for joystick
    /// </summary>
    public int steeringControlType;

    /// <summary>
    /// variance for joystick mode, turning angle of the bus
    /// </summary>
    private float angleToCarDirection;
    /// <summary>
    /// variance for joystick mode, turning direction of the bus, negative for right and positive for left
    /// </summary>
    private float whichWay;

    /// <summary>
    /// joystick center image for visuals
    /// </summary>
    public Image fingerTyreImage;
    /// <summary>
    /// Cached in Awake; rotated in tap-to-steer mode (type 3) to show the final steer angle.
    /// </summary>
    private RectTransform tyreImageRectFinger;
    /// <summary>
    /// ground box collider that allows player controls the bus
    /// </summary>
    public GameObject fingerControlPlate;

    /// <summary>
    /// Lock accelerate button and its UI components
    /// </summary>
    public bool isAcceleratePedalLock = false;
    /// <summary>
    /// Disabled in reverse gear by PressGearButton, so the lock can only be engaged from forward
    /// gear.
    /// </summary>
    public Button lockAccelerateButton;
    public Sprite lockSpeedImage;
    public Sprite unlockSpeedImage;
    /// <summary>
    /// Shows the turbo letter while the pedal is locked and is empty otherwise.
    /// </summary>
    public Text lockSpeedButtonText;

    /// <summary>
    /// turbo button and its UI components
    /// </summary>
    public Button turboButton;
    /// <summary>
    /// The three turbo sprites are swapped in by PressTurboButton alongside the speed cap.
    /// </summary>
    public Sprite turboHighImage;
    public Sprite turboMidImage;
    public Sprite turboSmallImage;
    /// <summary>
    /// Holds "L", "M" or "H". PressLockAccelerateButton copies the letter from here rather than
    /// from turboType.
    /// </summary>
    public Text turboButtonText;

    /// <summary>
    /// car body animator, handle car door open and close
    /// </summary>
    public bool isDoorButtonPress = false;
    /// <summary>
    /// Its interactable flag is written by the door handlers and also every frame by Update from
    /// the current speed.
    /// </summary>
    public Button doorOpenButton;
    public Sprite doorOpenImage;
    public Sprite doorCloseImage;
    /// <summary>
    /// Animator on child 0 of the body prefab. It stays null until InstanitateCarObject runs, which
    /// is why both door methods check it.
    /// </summary>
    private Animator carBodyAnimator;
    /// <summary>
    /// The door sound is the AudioSource on the door button itself, fetched in Awake.
    /// </summary>
    private AudioSource busDoorSound;

    /// <summary>
    /// flash bus interior light
    /// </summary>
    public GameObject busInternalLighting;

    /// <summary>
    /// condition to check if car flip and deduct the life and reset the car direction
    /// </summary>
    public bool isCarflips = false;

    /// <summary>
    /// condition to check if car flip that is true then can start to check the car speed to reset car direction
    /// </summary>
    public bool isCountCarFlip = true;

    /// <summary>
    /// store local velocity for car turning forward, backward, sideway and updating every seconds
    /// </summary>
    public Vector3 localVelocity;

    /// <summary>
    /// obtain the selection pool from the player pref
    /// </summary>
    public string[] selectionPoolNames;
    /// <summary>
    /// The instantiated body, parented to this object. Its children 0 to 3 are looked up by index.
    /// </summary>
    private GameObject choosenBusObject;
    /// <summary>
    /// Fixed torque used when already rolling backward with negative input. UpdateWheelPosition
    /// sets it to -500 for every body that disables the middle axle.
    /// </summary>
    public float motorBackward = -100;
    /// <summary>
    /// Sideways friction stiffness given to the four active wheels of two-axle bodies in
    /// UpdateWheelPosition.
    /// </summary>
    public float sidewayFrictionForTwoAxleBus = 1.1f;
    public AudioClip resurrectionSound;
    /// <summary>
    /// Set by ResetCarSpeedNLock and cleared by PressBrakeButton. While true, a slipping braked
    /// wheel still calls EmitSkidTrail, but then falls through to stop its audio and end the trail
    /// in the same pass.
    /// </summary>
    public bool isStopSkidSound;


    /// <summary>
    /// Sets the initial low speed band and caches components, then builds the chosen body. The
    /// button label "L" here matches turboType starting at 1, whose next press moves to mid.
    /// </summary>
    public void Awake()
    {
        // Only the cap is set; the torque stays at the inspector value until the first
        // PressTurboButton call.
        maxSpeed = turboLowSpeed;
        turboButtonText.text = "L";

        steelWheelAnimator = SteelWheelObject.GetComponent<Animator>();
        axisTouchButton = accelerateButton.gameObject.GetComponent<UnityStandardAssets.CrossPlatformInput.AxisTouchButton>();

        rotationRateFromSteeringWheel = 0;
        tyreImageRect = mobileTiltTyreImage.GetComponent<RectTransform>();
        tyreImageRectFinger = fingerTyreImage.GetComponent<RectTransform>();
        // Replaces any inspector-assigned body with the one on this object before FixedUpdate
        // reads it.
        carRigidbody = this.gameObject.GetComponent<Rigidbody>();
        // Empty label means the pedal is unlocked.
        lockSpeedButtonText.text = string.Empty;
        busDoorSound = doorOpenButton.GetComponent<AudioSource>();

        //obtain the bus name and instanitate the prefab and delete the unwanted wheels
        string choosenBusName = PlayerPrefManager.GetBusUsedName();
        // The pool must be loaded before ShowSelectCar, which searches it.
        selectionPoolNames = PlayerPrefManager.GetBusSelectionPool();
        // If the chosen name is not in the pool, no prefab is created. headLight and
        // carBodyAnimator then stay null, and the wheel layout is left as it was.
        ShowSelectCar(choosenBusName);
    }

    /// <summary>
    /// Linear search of selectionPoolNames for an exact, case-sensitive string match. Only the
    /// first match is instantiated, so duplicates in the pool are ignored.
    /// </summary>
    public void ShowSelectCar(string busName)
    {
        foreach (string poolName in selectionPoolNames)
        {
            if (poolName == busName)
            {
                InstanitateCarObject(poolName);
                break;
            }
        }
    }

    /// <summary>
    /// Loads Resources "Prefabs/&lt;busName&gt;", which must exist for Instantiate to get an
    /// object. It relies on the prefab's child order: 0 has the door Animator, 1 goes on the Player
    /// layer, 2 is the headlight, and 3 carries BrakeLights.
    /// </summary>
    public void InstanitateCarObject(string busName)
    {
        // The wheel layout is adjusted first. It touches this object's own wheel colliders and
        // child 2, not the prefab.
        UpdateWheelPosition(busName);

        choosenBusObject = Instantiate(Resources.Load("Prefabs/" + busName)) as GameObject;
        // Parenting makes the body follow this object's Rigidbody motion.
        choosenBusObject.transform.parent = this.transform;
        headLight = choosenBusObject.transform.GetChild(2).gameObject;
        // Headlight starts off to match isHeadLightOn = false.
        headLight.SetActive(false);

        choosenBusObject.transform.GetChild(3).gameObject.GetComponent<BrakeLights>().enabled = true;
        // BrakeLights gets a back-reference to this controller.
        choosenBusObject.transform.GetChild(3).gameObject.GetComponent<BrakeLights>().car = this;
        choosenBusObject.transform.GetChild(1).gameObject.layer = LayerMask.NameToLayer("Player");
        carBodyAnimator = choosenBusObject.transform.GetChild(0).GetComponent<Animator>();
    }

    /// <summary>
    /// Runs after Awake, so axleInfos[1] already has the active state UpdateWheelPosition gave it.
    /// </summary>
    public void Start()
    {
        CheckAxleNumForMaxTorqueFactor();
    }

    /// <summary>
    /// Chooses the torque multiplier from axle count: with the middle axle inactive (two-axle body)
    /// the factor is 1.70, otherwise 1.0. For example, maxMotorTorque 1000 at full input gives 1700
    /// per driven wheel on a two-axle body. axleInfos needs at least two entries.
    /// </summary>
    public void CheckAxleNumForMaxTorqueFactor()
    {
        if (!(axleInfos[1].leftWheel.gameObject.activeSelf))
        {
            maxMotorTorqueFactor = 1.70f;
        }
        else
        {
            maxMotorTorqueFactor = 1.0f;
        }
    }

    //visualize the wheels, move the visual wheel to the world position and rotation of the wheel collider
    public void ApplyLocalPositionToVisuals(WheelCollider collider)
    {
        // A collider with no child has no visual wheel to move, so it is skipped.
        if (collider.transform.childCount == 0)
        {
            return;
        }

        // The first child is taken as the wheel mesh.
        Transform trans = collider.transform.GetChild(0);
        Vector3 position;
        Quaternion rotation;
        // GetWorldPose gives the collider's current suspension position and its spin and steer
        // rotation. Copying both makes the mesh follow the physics.
        collider.GetWorldPose(out position, out rotation);
        trans.position = position;
        trans.rotation = rotation;
    }

    /// <summary>
    /// Runs each physics step. It works out speed, motor torque and steer angle, writes them to
    /// each axle, then samples rear slip.
    /// </summary>
    public void FixedUpdate()
    {
        // Horizontal speed only: the y velocity is left out, and m/s times 3.6 gives km/h. For
        // example, vx 3 and vz 4 give 5 m/s, which is 18 km/h. Falling therefore does not raise
        // currentSpeed.
        currentSpeed = Mathf.Sqrt(Mathf.Pow(carRigidbody.velocity.x, 2) + Mathf.Pow(carRigidbody.velocity.z, 2)) * 3.6f;
        // 0 at rest and 1 at turboHighSpeed; above that it exceeds 1. For example, 50 km/h with
        // turboHighSpeed 100 gives 0.5.
        speedFactor = currentSpeed / turboHighSpeed;

        //velocity var for car turning and showcase the drift by using the rempos position and rotation
        localVelocity = transform.InverseTransformDirection(carRigidbody.velocity);

        // Below the cap: drive from input, or full torque while the pedal is locked.
        if (currentSpeed < maxSpeed)
        {
            if (!isAcceleratePedalLock)
            {
                // Axis value in [-1, 1]; negative is the reverse pedal.
                float vertical = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical");

                //make the bus can move forward again when stop moving backward while pressing reverse pedal
                if (localVelocity.z < -1 && vertical < 0)
                {
                    // Already rolling backward faster than 1 m/s with negative input: a fixed
                    // torque replaces the scaled one. For example, maxMotorTorque 1000, factor 1,
                    // vertical -1 would give -1000; here it gives -100 by default, or -500 on
                    // two-axle bodies, still multiplied by fowardDirection later.
                    motor = motorBackward;
                }
                else
                {
                    // For example, 1000 × 1.7 × 0.5 = 850 per driven wheel.
                    motor = maxMotorTorque * maxMotorTorqueFactor * vertical;
                }
            }
            else
            {
                // Locked pedal: full torque with input ignored, until speed reaches maxSpeed.
                motor = maxMotorTorque * maxMotorTorqueFactor;
            }
        }
        else
        {
            // At or above the cap, only negative input still drives; otherwise the motor coasts or
            // pulls back.
            float vertical = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical");

            if (vertical >= 0)
            {
                // More than 2 km/h over the cap while moving forward gets a fixed -3000, which is
                // also multiplied by fowardDirection. With cap 40, 43 km/h forward gives -3000 and
                // 41 km/h gives 0. Rolling backward (z ≤ 0.1) always coasts.
                if (currentSpeed > (maxSpeed + 2) && localVelocity.z > 0.1)
                {
                    motor = -3000;
                }
                else
                {
                    motor = 0;
                }
            }
            else
            {
                // Negative input is still applied above the cap, so the player can slow down or
                // reverse.
                motor = maxMotorTorque * maxMotorTorqueFactor * vertical;
            }
        }

        //minus the turning angle when speed increases, showcase the understeer of the car
        float steering = Mathf.Lerp(maxSteeringAngle, minSteeringAngleatHighSpeed, speedFactor);

        float steerTemp = 0;

        // The tap-to-steer plate exists in the scene only while mode 3 is active, so raycasts in
        // other modes cannot hit it.
        if (steeringControlType == 3)
        {
            fingerControlPlate.SetActive(true);
        }
        else
        {
            fingerControlPlate.SetActive(false);
        }

        switch (steeringControlType)
        {
            case 0:
                // Mode 0 reads a public field. This class only zeroes it in Awake, so whatever
                // else writes it drives the steering.
                steerTemp = rotationRateFromSteeringWheel;
                break;
            case 1:
                // Keyboard mode: the Horizontal axis in [-1, 1] scales the steer angle directly.
                steerTemp = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");
                break;
            case 2:
                // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the scaled step is
                // constant per physics tick.
                float elapsed = Time.deltaTime * 6.5f;
                Vector3 accDirection = Input.acceleration;
                // The device acceleration is rotated about the x axis before its x component is
                // read.
                accDirection = Quaternion.Euler(-55, 0, 0) * accDirection;
                // Integrates tilt instead of mapping it. For example, x = 0.5 with a 0.02 s step
                // gives elapsed 0.13 and a change of 0.5 × 0.2 × 0.13 = 0.013 per step, until the
                // clamp to ±1.
                rotation.z -= accDirection.x * 0.2f * elapsed;
                rotation.z = Mathf.Clamp(rotation.z, -1f, 1f);

                // The negated value lies in [-1, 1] and is scaled by the speed-dependent angle
                // below.
                steerTemp = -rotation.z / 1;
                break;
            // Mode 3 leaves steerTemp at 0 and instead updates angleToCarDirection and whichWay.
            // Both are fields, so they keep their last values when the car is slow or the ray
            // misses.
            case 3:
                //the bus will not steer when the bus stop, apply with AngleToCarDirection calc
                if (currentSpeed > 0.01)
                {
                    Ray mouseDir;
                    // The ray runs from the main camera through the current pointer or touch
                    // position.
                    mouseDir = Camera.main.ScreenPointToRay(Input.mousePosition);//new ray from the camera to within the view camera screen
                    RaycastHit hit;
                    if (Physics.Raycast(mouseDir, out hit, 100))//range raytrace 100 against any objects
                    {
                        //change the way bus steering between joystick direction and tap direction
                        if (hit.transform.childCount > 0 && currentSpeed != 0 && hit.transform.GetChild(0).tag == "fingerTouchPlane") //"fingerTouchPlane" only box gameobject
                        {
                            // The reference direction is the velocity, not the body's forward
                            // axis, so while reversing the angle is measured against the backward
                            // motion.
                            Ray CarRayCast = new Ray(transform.position, carRigidbody.velocity.normalized);

                            // Unit vector from the car to the touched point; both unit lengths
                            // keep the dot product within [-1, 1].
                            Vector3 heading = hit.point - transform.position;
                            heading = heading.normalized;
                            var dot = Vector3.Dot(heading, CarRayCast.direction);
                            // Acos returns radians in the range 0..π, and Rad2Deg converts that
                            // to degrees. For example, a dot of 0 gives 90 degrees. The result is
                            // always zero or positive, so the side has to come from whichWay.
                            angleToCarDirection = Mathf.Acos(dot) * Mathf.Rad2Deg;

                            // Not normalised, because only the sign of the cross product's y is
                            // used.
                            var dirFromAtoB = hit.point - transform.position;
                            // For example, moving along world +z with the touch point at +x gives
                            // a positive y, so the first branch below applies and the steer angle
                            // is positive.
                            whichWay = Vector3.Cross(CarRayCast.direction, dirFromAtoB).y; // y - axis, and z denotes left and right again
                        }
                    }
                }
                break;
            // Any steering type outside 0 to 3 behaves like mode 0.
            default:
                steerTemp = rotationRateFromSteeringWheel;
                break;
        }

        float finalSteering = 0;
        // Modes 0 to 2 scale a fraction by the current maximum. For example, steering 20 and
        // steerTemp -0.5 give -10 degrees.
        if (steeringControlType != 3)//preset
        {
            finalSteering = steering * steerTemp;
        }
        else
        {
            //lock the steering rotation value using clamp = max rotation angle
            if (whichWay >= 0) //left
            {
                // The angle to the target is capped at the current maximum. For example, 45
                // degrees with steering 20 gives 20, while 5 passes through unchanged.
                finalSteering = Mathf.Clamp(angleToCarDirection, -steering, steering);
            }
            else//right
            {
                // Same cap with the sign flipped, so 45 degrees gives -20.
                finalSteering = Mathf.Clamp(-angleToCarDirection, -steering, steering);
            }
        }

        if (steeringControlType == 2)
        {
            // The on-screen wheel image turns by the negated steer angle about z.
            tyreImageRect.rotation = Quaternion.Euler(0, 0, -1 * finalSteering);
        }

        if (steeringControlType == 3)
        {
            tyreImageRectFinger.rotation = Quaternion.Euler(0, 0, -1 * finalSteering);
        }

        // Motor axles get torque, steering axles get the angle, and every listed wheel has its
        // visual updated, including wheels on an axle whose GameObject was deactivated.
        foreach (AxleInfo1 axleInfo in axleInfos)
        {
            if (axleInfo.motor)
            {
                // The gear sign applies here. For example, motor 850 in reverse gives -850 on both
                // wheels.
                axleInfo.leftWheel.motorTorque = motor * fowardDirection;
                axleInfo.rightWheel.motorTorque = motor * fowardDirection;
            }

            if (axleInfo.steering)
            {
                axleInfo.leftWheel.steerAngle = finalSteering;
                axleInfo.rightWheel.steerAngle = finalSteering;
            }

            //update the wheel visuals affect by physics on the axles
            ApplyLocalPositionToVisuals(axleInfo.leftWheel);
            ApplyLocalPositionToVisuals(axleInfo.rightWheel);
        }
        // Slip is sampled only on brake axles. With more than one brake axle, the last grounded
        // one overwrites the values.
        WheelHit hit1, hit2;
        foreach (AxleInfo1 axleInfo in axleInfos)
        {
            if (axleInfo.brake)
            {
                if (axleInfo.leftWheel.GetGroundHit(out hit1))
                {
                    sidewaySlipRearLeft = hit1.sidewaysSlip;
                }
                if (axleInfo.rightWheel.GetGroundHit(out hit2))
                {
                    sidewaySlipRearRight = hit2.sidewaysSlip;
                }
            }
        }
    }

    /// <summary>
    /// Per frame, reads the speed values left by the latest FixedUpdate to drive audio, UI and the
    /// failure checks.
    /// </summary>
    private void Update()
    {
        //update pitch of bus engine about speed
        transform.GetComponent<AudioSource>().pitch = Mathf.Lerp(0.5f, 2.5f, speedFactor);

        // Runs every frame, so skid trails and audio follow the brake state without waiting for a
        // physics step.
        CheckForWheelSpin();
        speedSlider.value = speedFactor;

        // Bands sit 3 km/h above each cap. With low 20 and mid 40: 22 is yellow, 42 is orange and
        // 43 is red.
        if (currentSpeed < (this.turboLowSpeed + 3))
        {
            speedSliderFill.color = Color.yellow;
        }
        else if (currentSpeed < (this.turboMidSpeed + 3))
        {
            speedSliderFill.color = this.orangeColor;
        }
        else
        {
            speedSliderFill.color = Color.red;
        }

        //door should close when bus not at static
        if (currentSpeed > 0.1f)
        {
            // Update rewrites this every frame, so at rest the button turns interactable even
            // mid-cycle. The isDoorButtonPress flag is what blocks a second press during the
            // 5-second window.
            doorOpenButton.interactable = false;
        }
        else
        {
            doorOpenButton.interactable = true;
        }

        // Checks for a flip only while counting is enabled and no flip has been recorded. Nothing
        // in this class sets isCarflips back to false, so each flip is reported once until other
        // code clears it.
        if (isCountCarFlip && !isCarflips)
        {
            //check car direction : we can use transform.up and transform forward to know if the player direction is same as world direction or not, 
            //also up vector (0,1,0) forward vector(0,0,1) right vector(1,0,0), bus direction dopt as the truck direction

            //the dot product value is -1 to 1 where you can see -0.125 to 0.125 are just side up or side down values  
            //mean when up bus by side then car flip 
            //but when car head is going down, the truck body (transform.up) will still have a little bit up somehow, 
            //so the small value is -0.125 to 0.125, so we still need to check the car speed to confirmn truly car flip
            if (Mathf.Abs(Vector3.Dot(transform.up, Vector3.down)) < 0.125f && currentSpeed < 0.01f)
            {
                //let isCarflips to false from value true when it is condition of car flip, so that we can reset its direction again after reset its position
                //and may reset direction earlier during the bus position not(0,0,0) and top to side up, but because cannot flip truck local z axis to z axis
                //in the middle of not(0,0,0), so it will not reset its direction as what we want
                if (Mathf.Abs(Vector3.Dot(transform.right, Vector3.down)) > 0.825f)
                {
                    // Right axis near vertical (|dot| > 0.825) with the up axis horizontal, as
                    // when the body lies on its side, is reported as "side".
                    isCarflips = true;
                    gameManagerLevel.GetComponent<GameManagerLevel>().DeductLifeAllCarFlip("side");
                }
                else
                {
                    // Up axis horizontal but right axis not near vertical, as when standing on the
                    // nose or tail, is reported as "up". Tilts with |up·down| between 0.125 and
                    // 0.825 match neither test.
                    isCarflips = true;
                    gameManagerLevel.GetComponent<GameManagerLevel>().DeductLifeAllCarFlip("up");
                }
            }
            else if (Vector3.Dot(transform.up, Vector3.down) > 0.825f && currentSpeed < 0.01f)
            {
                // Up axis pointing down (dot > 0.825) at rest, as when upside down, is also
                // reported as "side".
                isCarflips = true;
                gameManagerLevel.GetComponent<GameManagerLevel>().DeductLifeAllCarFlip("side");
            }
        }

        // Raw vertical velocity in m/s, unlike currentSpeed, which is in km/h.
        fallingSpeed = carRigidbody.velocity.y;

        if (fallingSpeed < -60)
        {
            // Called on every frame the fall stays faster than 60 m/s; this class keeps no flag to
            // stop repeats.
            gameManagerLevel.GetComponent<GameManagerLevel>().ShowUpCarFallingPanel();
        }
    }

    //receive the wheel hit from the wheel collider
    private void CheckForWheelSpin()
    {
        // Only active colliders are checked, so a deactivated middle axle never emits trails or
        // sound.
        for (int i = 0; i < m_WheelColliders.Length; i++)
        {
            if (m_WheelColliders[i].gameObject.activeSelf)
            {
                WheelHit wheelHit;
                m_WheelColliders[i].GetGroundHit(out wheelHit);

                //if not 0 skid mark and skid sound
                if ((Mathf.Abs(wheelHit.forwardSlip) >= m_SlipLimit || Mathf.Abs(wheelHit.sidewaysSlip) >= m_SlipLimit) && isBrakeLightOn)
                {
                    // Trails need both slip at or over m_SlipLimit and isBrakeLightOn, so skidding
                    // without the brake leaves no marks.
                    m_WheelEffectsModified[i].EmitSkidTrail();

                    //avoid ear bleeding
                    if (!isStopSkidSound)
                    {
                        // Only one skid sound plays at a time across all wheels. Continue keeps
                        // this wheel's trail running and skips the stop code below.
                        if (!AnySkidSoundPlaying())
                        {
                            m_WheelEffectsModified[i].PlayAudio();
                        }

                        continue;
                    }
                }
                // Any wheel not skidding under braking, or skidding while sound is muted, stops
                // its audio and ends its trail.
                if (m_WheelEffectsModified[i].PlayingAudio)
                {
                    m_WheelEffectsModified[i].StopAudio();
                }
                m_WheelEffectsModified[i].EndSkidTrail();
            }
        }
    }

    /// <summary>
    /// Scans entries 0 to 3 of m_WheelEffectsModified only, skipping inactive ones, and returns on
    /// the first that is playing.
    /// </summary>
    private bool AnySkidSoundPlaying()
    {
        for (int i = 0; i < 4; i++)
        {
            if (m_WheelEffectsModified[i].gameObject.activeSelf)
            {
                if (m_WheelEffectsModified[i].PlayingAudio)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Does nothing unless the pedal is locked. It clears the lock and its UI, brakes for two
    /// seconds, then releases through ReleaseBrakeButton.
    /// </summary>
    public void ResetCarSpeedNLock()
    {
        if (isAcceleratePedalLock)
        {
            isAcceleratePedalLock = false;
            gearButton.interactable = true;
            lockAccelerateButton.image.sprite = unlockSpeedImage;
            accelerateButton.interactable = true;
            lockSpeedButtonText.text = string.Empty;

            PressBrakeButton();
            // Must come after PressBrakeButton, which clears this flag. Set in this order, skid
            // sound stays muted for the automatic stop.
            isStopSkidSound = true;
            // Invoke finds the method by its name string, so renaming ReleaseBrakeButton stops the
            // release from ever running.
            Invoke("ReleaseBrakeButton", 2f);
        }

    }

    //brake button listener, apply brake torque when press
    public void PressBrakeButton()
    {
        // Only brake axles get the torque. Motor torque is left to FixedUpdate, which keeps
        // applying drive while braking.
        foreach (AxleInfo1 axleInfo in axleInfos)
        {
            if (axleInfo.brake)
            {
                axleInfo.leftWheel.brakeTorque = brakeForce;
                axleInfo.rightWheel.brakeTorque = brakeForce;
            }
        }
        // Clearing the mute lets a player-pressed brake produce skid sound again.
        isStopSkidSound = false;
        // isBrakeLightOn also gates skid trails in CheckForWheelSpin.
        isBrakeLightOn = true;
    }

    /// <summary>
    /// Same reset as the unlock branch of PressLockAccelerateButton; a no-op when the pedal is
    /// already unlocked.
    /// </summary>
    public void UnlockAcceleratePedal()
    {
        if (isAcceleratePedalLock)
        {
            isAcceleratePedalLock = false;
            gearButton.interactable = true;
            lockAccelerateButton.image.sprite = unlockSpeedImage;
            accelerateButton.interactable = true;
            lockSpeedButtonText.text = string.Empty;
        }
    }

    //release the brake torque to zero, remove the braking, and turn off the light of brake
    public void ReleaseBrakeButton()
    {
        // Releasing the brake also drops a pedal lock, so the car never drives on under a lock
        // after braking.
        UnlockAcceleratePedal();

        foreach (AxleInfo1 axleInfo in axleInfos)
        {
            if (axleInfo.brake)
            {
                axleInfo.leftWheel.brakeTorque = 0;
                axleInfo.rightWheel.brakeTorque = 0;
            }
        }
        // Trails stop on the next CheckForWheelSpin pass once this is false.
        isBrakeLightOn = false;
    }

    /// <summary>
    /// Sets the Animator bool "TurnRight" on the steering-wheel object; TurnLeftSteeringWheelAni
    /// does the same for "TurnLeft".
    /// </summary>
    public void TurnRightSteeringWheelAni(bool isTurn)
    {
        steelWheelAnimator.SetBool("TurnRight", isTurn);
    }

    public void TurnLeftSteeringWheelAni(bool isTurn)
    {
        steelWheelAnimator.SetBool("TurnLeft", isTurn);
    }

    //listener for gear button, not variable for the speed, only direction change sign only x 1 or -1
    public void PressGearButton()
    {
        // Toggles the gear sign, the sprite and the flag together, and disables the lock button in
        // reverse.
        if (isGearForward)
        {
            fowardDirection = -1;
            gearButton.image.sprite = gearReverseImage;
            isGearForward = false;
            // The lock cannot be engaged in reverse. The gear button is in turn disabled while
            // locked, so the UI never combines reverse with the lock.
            lockAccelerateButton.interactable = false;
        }
        else
        {
            fowardDirection = 1;
            gearButton.image.sprite = gearForwardImage;
            isGearForward = true;
            lockAccelerateButton.interactable = true;
        }
    }

    /// <summary>
    /// Toggles the headlight object and its sprite; headLight is only set once a body prefab has
    /// been instantiated.
    /// </summary>
    public void PressHeadLightButton()
    {
        if (isHeadLightOn)
        {
            headLight.SetActive(false);
            headLightButton.image.sprite = headLightOffImage;
            isHeadLightOn = false;
        }
        else
        {
            headLight.SetActive(true);
            headLightButton.image.sprite = headLightOnImage;
            isHeadLightOn = true;
        }
    }

    /// <summary>
    /// Control about speed button, listener about press speed button, set the accelerate button turbo on off lock on off at the same time
    /// </summary>
    public void PressLockAccelerateButton()
    {
        if (isAcceleratePedalLock)
        {
            // Unlock: restores the gear and accelerate buttons and clears the letter.
            isAcceleratePedalLock = false;
            gearButton.interactable = true;
            lockAccelerateButton.image.sprite = unlockSpeedImage;
            accelerateButton.interactable = true;
            lockSpeedButtonText.text = string.Empty;
        }
        else
        {
            isAcceleratePedalLock = true;
            // Lock: FixedUpdate now applies full torque up to maxSpeed, and the gear and pedal
            // buttons are unusable.
            gearButton.interactable = false;
            lockAccelerateButton.image.sprite = lockSpeedImage;
            accelerateButton.interactable = false;

            //lock speed including device speed modal as well, using boost button text
            if (turboButtonText.text == "L")
            {
                lockSpeedButtonText.text = "L";
            }
            else if (turboButtonText.text == "M")
            {
                lockSpeedButtonText.text = "M";
            }
            else if (turboButtonText.text == "H")
            {
                lockSpeedButtonText.text = "H";
            }
        }
    }

    //core of the turbo button, using orignal variable from the button listener to store initial maxSpeed
    public void PressTurboButton()
    {
        // Cycles 1 → 2 → 0 → 1, which is mid, high, low. From the start state each press gives M,
        // H, L, M. Each case sets the cap, torque, sprite and letter together, and updates the
        // lock label only while locked.
        switch (turboType)
        {
            // Low band: turboLowSpeed cap and turboLowTorque.
            case 0:
                turboButton.image.sprite = turboSmallImage;
                maxSpeed = turboLowSpeed;
                maxMotorTorque = turboLowTorque;
                turboButtonText.text = "L";
                if (isAcceleratePedalLock)
                {
                    lockSpeedButtonText.text = "L";
                }
                turboType = 1;
                break;
            // Mid band, the first press after Awake.
            case 1:
                turboButton.image.sprite = turboMidImage;
                maxSpeed = turboMidSpeed;
                maxMotorTorque = turboMidTorque;
                turboButtonText.text = "M";
                if (isAcceleratePedalLock)
                {
                    lockSpeedButtonText.text = "M";
                }
                turboType = 2;
                break;
            // High band: the cap equals turboHighSpeed, so speedFactor can reach 1 before the cap.
            case 2:
                turboButton.image.sprite = turboHighImage;
                maxSpeed = turboHighSpeed;
                maxMotorTorque = turboHighTorque;
                turboButtonText.text = "H";
                if (isAcceleratePedalLock)
                {
                    lockSpeedButtonText.text = "H";
                }
                turboType = 0;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Works only with a door Animator and no open cycle running. It opens the door, plays the
    /// sound and schedules the close 5 seconds later.
    /// </summary>
    public void PressDoorOpenButton()
    {
        if (carBodyAnimator != null && !isDoorButtonPress)
        {
            isDoorButtonPress = true;
            doorOpenButton.interactable = false;
            doorOpenButton.image.sprite = doorOpenImage;
            carBodyAnimator.SetBool("OpenDoor", true);
            busDoorSound.Play();

            // Invoked by name string, so the target method name must stay as written.
            Invoke("ReverseDoorClose", 5.0f);
        }
    }

    /// <summary>
    /// Clears the press flag so the door can open again, resets the sprite and closes the
    /// animation.
    /// </summary>
    private void ReverseDoorClose()
    {
        if (carBodyAnimator != null)
        {
            isDoorButtonPress = false;
            // Update overwrites interactable every frame from the speed anyway.
            doorOpenButton.interactable = true;
            doorOpenButton.image.sprite = doorCloseImage;
            carBodyAnimator.SetBool("OpenDoor", false);
        }
    }

    /// <summary>
    /// Shows the interior light object; it is null-checked because it is optional.
    /// </summary>
    public void FlashBusInternalLight()
    {
        if (busInternalLighting != null)
        {
            busInternalLighting.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the interior light object, with the same null check.
    /// </summary>
    public void UnflashBusInternalLight()
    {
        if (busInternalLighting != null)
        {
            busInternalLighting.SetActive(false);
        }
    }

    /// <summary>
    /// special setting for wheel colliders of each bus, which wheel collider hits the ground
    /// </summary>
    /// <param name="busName"></param>
    private void UpdateWheelPosition(string busName)
    {
        // The first four cases keep the middle axle active, giving three axles and a torque factor
        // of 1.0. Every other listed case deactivates it, gives its four active wheels the
        // two-axle stiffness and a -500 reverse torque, and repositions child 2 of this object. An
        // unknown name changes nothing, so wheels, middle-axle state and motorBackward keep their
        // current values.
        switch (busName)
        {
            case "QbusNowBodySelect1a":
                // Uses transform.position, which is world space with y 0. The wheels are placed
                // relative to the world origin, not to this object.
                axleInfos[0].leftWheel.transform.position = new Vector3(-1.53f, 0, 1.45f);
                axleInfos[0].rightWheel.transform.position = new Vector3(1.53f, 0, 1.45f);
                // Active middle axle makes CheckAxleNumForMaxTorqueFactor choose 1.0.
                axleInfos[1].leftWheel.gameObject.SetActive(true);
                axleInfos[1].rightWheel.gameObject.SetActive(true);
                axleInfos[1].leftWheel.transform.position = new Vector3(-1.53f, 0, -1.78f);
                axleInfos[1].rightWheel.transform.position = new Vector3(1.53f, 0, -1.78f);
                axleInfos[2].leftWheel.transform.position = new Vector3(-1.53f, 0, -3.07f);
                axleInfos[2].rightWheel.transform.position = new Vector3(1.53f, 0, -3.07f);
                // Child 2 of this controller's own object, not of the body prefab, is moved to a
                // per-body world position.
                gameObject.transform.GetChild(2).position = new Vector3(0.92f, 1.63f, 2.77f);
                break;
            case "QbusNowBodySelect6d":
                axleInfos[0].leftWheel.transform.position = new Vector3(-1.53f, 0, 1.45f);
                axleInfos[0].rightWheel.transform.position = new Vector3(1.53f, 0, 1.45f);
                axleInfos[1].leftWheel.gameObject.SetActive(true);
                axleInfos[1].rightWheel.gameObject.SetActive(true);
                axleInfos[1].leftWheel.transform.position = new Vector3(-1.53f, 0, -1.78f);
                axleInfos[1].rightWheel.transform.position = new Vector3(1.53f, 0, -1.78f);
                axleInfos[2].leftWheel.transform.position = new Vector3(-1.53f, 0, -3.07f);
                axleInfos[2].rightWheel.transform.position = new Vector3(1.53f, 0, -3.07f);
                gameObject.transform.GetChild(2).position = new Vector3(0.92f, 1.63f, 2.77f);
                break;
            case "QbusNowBodySelect15":
                axleInfos[0].leftWheel.transform.position = new Vector3(-1.53f, 0, 1.45f);
                axleInfos[0].rightWheel.transform.position = new Vector3(1.53f, 0, 1.45f);
                axleInfos[1].leftWheel.gameObject.SetActive(true);
                axleInfos[1].rightWheel.gameObject.SetActive(true);
                axleInfos[1].leftWheel.transform.position = new Vector3(-1.53f, 0, -1.78f);
                axleInfos[1].rightWheel.transform.position = new Vector3(1.53f, 0, -1.78f);
                axleInfos[2].leftWheel.transform.position = new Vector3(-1.53f, 0, -3.07f);
                axleInfos[2].rightWheel.transform.position = new Vector3(1.53f, 0, -3.07f);
                gameObject.transform.GetChild(2).position = new Vector3(0.92f, 1.63f, 2.77f);
                break;
            case "QbusNowBodySelect70":
                axleInfos[0].leftWheel.transform.position = new Vector3(-1.53f, 0, 1.45f);
                axleInfos[0].rightWheel.transform.position = new Vector3(1.53f, 0, 1.45f);
                axleInfos[1].leftWheel.gameObject.SetActive(true);
                axleInfos[1].rightWheel.gameObject.SetActive(true);
                axleInfos[1].leftWheel.transform.position = new Vector3(-1.53f, 0, -1.78f);
                axleInfos[1].rightWheel.transform.position = new Vector3(1.53f, 0, -1.78f);
                axleInfos[2].leftWheel.transform.position = new Vector3(-1.53f, 0, -3.07f);
                axleInfos[2].rightWheel.transform.position = new Vector3(1.53f, 0, -3.07f);
                gameObject.transform.GetChild(2).position = new Vector3(0.92f, 1.63f, 2.77f);
                break;
            case "QbusVictoryTwoBodySelect36":
                axleInfos[0].leftWheel.transform.position = new Vector3(-1.53f, 0, 1.45f);
                axleInfos[0].rightWheel.transform.position = new Vector3(1.53f, 0, 1.45f);
                // Inactive middle axle makes CheckAxleNumForMaxTorqueFactor choose 1.70, and
                // removes it from skid checks.
                axleInfos[1].leftWheel.gameObject.SetActive(false);
                axleInfos[1].rightWheel.gameObject.SetActive(false);
                axleInfos[2].leftWheel.transform.position = new Vector3(-1.53f, 0, -2.03f);
                axleInfos[2].rightWheel.transform.position = new Vector3(1.53f, 0, -2.03f);
                // WheelFrictionCurve is a struct, so the edited copy only takes effect once
                // assigned back. All four wheels receive the front-left curve, so their other
                // sideways settings become front-left's.
                WheelFrictionCurve frictionCurve = axleInfos[0].leftWheel.sidewaysFriction;
                frictionCurve.stiffness = sidewayFrictionForTwoAxleBus;
                axleInfos[0].leftWheel.sidewaysFriction = frictionCurve;
                axleInfos[0].rightWheel.sidewaysFriction = frictionCurve;
                axleInfos[2].leftWheel.sidewaysFriction = frictionCurve;
                axleInfos[2].rightWheel.sidewaysFriction = frictionCurve;
                // Stronger fixed reverse torque than the default -100 for two-axle bodies.
                motorBackward = -500;
                gameObject.transform.GetChild(2).position = new Vector3(0.86f, 1.67f, 2.37f);
                break;
            case "QbusVictoryTwoBodySelect5c":
                axleInfos[0].leftWheel.transform.position = new Vector3(-1.53f, 0, 1.45f);
                axleInfos[0].rightWheel.transform.position = new Vector3(1.53f, 0, 1.45f);
                axleInfos[1].leftWheel.gameObject.SetActive(false);
                axleInfos[1].rightWheel.gameObject.SetActive(false);
                axleInfos[2].leftWheel.transform.position = new Vector3(-1.53f, 0, -2.03f);
                axleInfos[2].rightWheel.transform.position = new Vector3(1.53f, 0, -2.03f);
                WheelFrictionCurve frictionCurve2 = axleInfos[0].leftWheel.sidewaysFriction;
                frictionCurve2.stiffness = sidewayFrictionForTwoAxleBus;
                axleInfos[0].leftWheel.sidewaysFriction = frictionCurve2;
                axleInfos[0].rightWheel.sidewaysFriction = frictionCurve2;
                axleInfos[2].leftWheel.sidewaysFriction = frictionCurve2;
                axleInfos[2].rightWheel.sidewaysFriction = frictionCurve2;
                motorBackward = -500;
                gameObject.transform.GetChild(2).position = new Vector3(0.86f, 1.67f, 2.37f);
                break;
            case "QbusVictoryTwoBodySelect7":
                axleInfos[0].leftWheel.transform.position = new Vector3(-1.53f, 0, 1.45f);
                axleInfos[0].rightWheel.transform.position = new Vector3(1.53f, 0, 1.45f);
                axleInfos[1].leftWheel.gameObject.SetActive(false);
                axleInfos[1].rightWheel.gameObject.SetActive(false);
                axleInfos[2].leftWheel.transform.position = new Vector3(-1.53f, 0, -2.03f);
                axleInfos[2].rightWheel.transform.position = new Vector3(1.53f, 0, -2.03f);
                WheelFrictionCurve frictionCurve3 = axleInfos[0].leftWheel.sidewaysFriction;
                frictionCurve3.stiffness = sidewayFrictionForTwoAxleBus;
                axleInfos[0].leftWheel.sidewaysFriction = frictionCurve3;
                axleInfos[0].rightWheel.sidewaysFriction = frictionCurve3;
                axleInfos[2].leftWheel.sidewaysFriction = frictionCurve3;
                axleInfos[2].rightWheel.sidewaysFriction = frictionCurve3;
                motorBackward = -500;
                gameObject.transform.GetChild(2).position = new Vector3(0.86f, 1.67f, 2.37f);
                break;
            case "QbusVictoryTwoBodySelect68":
                axleInfos[0].leftWheel.transform.position = new Vector3(-1.53f, 0, 1.45f);
                axleInfos[0].rightWheel.transform.position = new Vector3(1.53f, 0, 1.45f);
                axleInfos[1].leftWheel.gameObject.SetActive(false);
                axleInfos[1].rightWheel.gameObject.SetActive(false);
                axleInfos[2].leftWheel.transform.position = new Vector3(-1.53f, 0, -2.03f);
                axleInfos[2].rightWheel.transform.position = new Vector3(1.53f, 0, -2.03f);
                WheelFrictionCurve frictionCurve4 = axleInfos[0].leftWheel.sidewaysFriction;
                frictionCurve4.stiffness = sidewayFrictionForTwoAxleBus;
                axleInfos[0].leftWheel.sidewaysFriction = frictionCurve4;
                axleInfos[0].rightWheel.sidewaysFriction = frictionCurve4;
                axleInfos[2].leftWheel.sidewaysFriction = frictionCurve4;
                axleInfos[2].rightWheel.sidewaysFriction = frictionCurve4;
                motorBackward = -500;
                gameObject.transform.GetChild(2).position = new Vector3(0.86f, 1.67f, 2.37f);
                break;
            case "QbusVictoryTwoBodySelect93":
                axleInfos[0].leftWheel.transform.position = new Vector3(-1.53f, 0, 1.45f);
                axleInfos[0].rightWheel.transform.position = new Vector3(1.53f, 0, 1.45f);
                axleInfos[1].leftWheel.gameObject.SetActive(false);
                axleInfos[1].rightWheel.gameObject.SetActive(false);
                axleInfos[2].leftWheel.transform.position = new Vector3(-1.53f, 0, -2.03f);
                axleInfos[2].rightWheel.transform.position = new Vector3(1.53f, 0, -2.03f);
                WheelFrictionCurve frictionCurve5 = axleInfos[0].leftWheel.sidewaysFriction;
                frictionCurve5.stiffness = sidewayFrictionForTwoAxleBus;
                axleInfos[0].leftWheel.sidewaysFriction = frictionCurve5;
                axleInfos[0].rightWheel.sidewaysFriction = frictionCurve5;
                axleInfos[2].leftWheel.sidewaysFriction = frictionCurve5;
                axleInfos[2].rightWheel.sidewaysFriction = frictionCurve5;
                motorBackward = -500;
                gameObject.transform.GetChild(2).position = new Vector3(0.86f, 1.67f, 2.37f);
                break;
            case "QbusJumboDaimlerSelect5":
                // This layout puts the front axle at z 1.332 and the rear at -2.41, so the
                // wheelbase is shorter than the 1.45 / -3.07 layouts.
                axleInfos[0].leftWheel.transform.position = new Vector3(-1.53f, 0, 1.332f);
                axleInfos[0].rightWheel.transform.position = new Vector3(1.53f, 0, 1.332f);
                axleInfos[1].leftWheel.gameObject.SetActive(false);
                axleInfos[1].rightWheel.gameObject.SetActive(false);
                axleInfos[2].leftWheel.transform.position = new Vector3(-1.53f, 0, -2.41f);
                axleInfos[2].rightWheel.transform.position = new Vector3(1.53f, 0, -2.41f);
                WheelFrictionCurve frictionCurve6 = axleInfos[0].leftWheel.sidewaysFriction;
                frictionCurve6.stiffness = sidewayFrictionForTwoAxleBus;
                axleInfos[0].leftWheel.sidewaysFriction = frictionCurve6;
                axleInfos[0].rightWheel.sidewaysFriction = frictionCurve6;
                axleInfos[2].leftWheel.sidewaysFriction = frictionCurve6;
                axleInfos[2].rightWheel.sidewaysFriction = frictionCurve6;
                motorBackward = -500;
                gameObject.transform.GetChild(2).position = new Vector3(0.93f, 1.44f, 2.42f);
                break;
            case "QbusJumboDaimlerSelect2":
                axleInfos[0].leftWheel.transform.position = new Vector3(-1.53f, 0, 1.332f);
                axleInfos[0].rightWheel.transform.position = new Vector3(1.53f, 0, 1.332f);
                axleInfos[1].leftWheel.gameObject.SetActive(false);
                axleInfos[1].rightWheel.gameObject.SetActive(false);
                axleInfos[2].leftWheel.transform.position = new Vector3(-1.53f, 0, -2.41f);
                axleInfos[2].rightWheel.transform.position = new Vector3(1.53f, 0, -2.41f);
                WheelFrictionCurve frictionCurve7 = axleInfos[0].leftWheel.sidewaysFriction;
                frictionCurve7.stiffness = sidewayFrictionForTwoAxleBus;
                axleInfos[0].leftWheel.sidewaysFriction = frictionCurve7;
                axleInfos[0].rightWheel.sidewaysFriction = frictionCurve7;
                axleInfos[2].leftWheel.sidewaysFriction = frictionCurve7;
                axleInfos[2].rightWheel.sidewaysFriction = frictionCurve7;
                motorBackward = -500;
                gameObject.transform.GetChild(2).position = new Vector3(0.93f, 1.44f, 2.42f);
                break;
            case "QbusJumboDaimlerSelect2e":
                axleInfos[0].leftWheel.transform.position = new Vector3(-1.53f, 0, 1.332f);
                axleInfos[0].rightWheel.transform.position = new Vector3(1.53f, 0, 1.332f);
                axleInfos[1].leftWheel.gameObject.SetActive(false);
                axleInfos[1].rightWheel.gameObject.SetActive(false);
                axleInfos[2].leftWheel.transform.position = new Vector3(-1.53f, 0, -2.41f);
                axleInfos[2].rightWheel.transform.position = new Vector3(1.53f, 0, -2.41f);
                WheelFrictionCurve frictionCurve8 = axleInfos[0].leftWheel.sidewaysFriction;
                frictionCurve8.stiffness = sidewayFrictionForTwoAxleBus;
                axleInfos[0].leftWheel.sidewaysFriction = frictionCurve8;
                axleInfos[0].rightWheel.sidewaysFriction = frictionCurve8;
                axleInfos[2].leftWheel.sidewaysFriction = frictionCurve8;
                axleInfos[2].rightWheel.sidewaysFriction = frictionCurve8;
                motorBackward = -500;
                gameObject.transform.GetChild(2).position = new Vector3(0.93f, 1.44f, 2.42f);
                break;
            // Same axle positions as the 1.45 / -3.07 layout, but with the middle axle off and a
            // different child-2 position.
            case "QbusDaimlerASelectTopLess":
                axleInfos[0].leftWheel.transform.position = new Vector3(-1.53f, 0, 1.45f);
                axleInfos[0].rightWheel.transform.position = new Vector3(1.53f, 0, 1.45f);
                axleInfos[1].leftWheel.gameObject.SetActive(false);
                axleInfos[1].rightWheel.gameObject.SetActive(false);
                axleInfos[2].leftWheel.transform.position = new Vector3(-1.53f, 0, -3.07f);
                axleInfos[2].rightWheel.transform.position = new Vector3(1.53f, 0, -3.07f);
                WheelFrictionCurve frictionCurve9 = axleInfos[0].leftWheel.sidewaysFriction;
                frictionCurve9.stiffness = sidewayFrictionForTwoAxleBus;
                axleInfos[0].leftWheel.sidewaysFriction = frictionCurve9;
                axleInfos[0].rightWheel.sidewaysFriction = frictionCurve9;
                axleInfos[2].leftWheel.sidewaysFriction = frictionCurve9;
                axleInfos[2].rightWheel.sidewaysFriction = frictionCurve9;
                motorBackward = -500;
                // Child-2 positions differ per body; only the coordinates written here set them.
                gameObject.transform.GetChild(2).position = new Vector3(0.743f, 1.67f, 1.258f);
                break;
            case "QbusDaimlerASelect9":
                axleInfos[0].leftWheel.transform.position = new Vector3(-1.53f, 0, 1.45f);
                axleInfos[0].rightWheel.transform.position = new Vector3(1.53f, 0, 1.45f);
                axleInfos[1].leftWheel.gameObject.SetActive(false);
                axleInfos[1].rightWheel.gameObject.SetActive(false);
                axleInfos[2].leftWheel.transform.position = new Vector3(-1.53f, 0, -3.07f);
                axleInfos[2].rightWheel.transform.position = new Vector3(1.53f, 0, -3.07f);
                WheelFrictionCurve frictionCurve10 = axleInfos[0].leftWheel.sidewaysFriction;
                frictionCurve10.stiffness = sidewayFrictionForTwoAxleBus;
                axleInfos[0].leftWheel.sidewaysFriction = frictionCurve10;
                axleInfos[0].rightWheel.sidewaysFriction = frictionCurve10;
                axleInfos[2].leftWheel.sidewaysFriction = frictionCurve10;
                axleInfos[2].rightWheel.sidewaysFriction = frictionCurve10;
                motorBackward = -500;
                gameObject.transform.GetChild(2).position = new Vector3(0.743f, 1.67f, 1.258f);
                break;
            case "QbusRoutemasterAEC":
                axleInfos[0].leftWheel.transform.position = new Vector3(-1.53f, 0, 1.45f);
                axleInfos[0].rightWheel.transform.position = new Vector3(1.53f, 0, 1.45f);
                axleInfos[1].leftWheel.gameObject.SetActive(false);
                axleInfos[1].rightWheel.gameObject.SetActive(false);
                axleInfos[2].leftWheel.transform.position = new Vector3(-1.53f, 0, -3.15f);
                axleInfos[2].rightWheel.transform.position = new Vector3(1.53f, 0, -3.15f);
                WheelFrictionCurve frictionCurve11 = axleInfos[0].leftWheel.sidewaysFriction;
                frictionCurve11.stiffness = sidewayFrictionForTwoAxleBus;
                axleInfos[0].leftWheel.sidewaysFriction = frictionCurve11;
                axleInfos[0].rightWheel.sidewaysFriction = frictionCurve11;
                axleInfos[2].leftWheel.sidewaysFriction = frictionCurve11;
                axleInfos[2].rightWheel.sidewaysFriction = frictionCurve11;
                motorBackward = -500;
                gameObject.transform.GetChild(2).position = new Vector3(0.85f, 1.81f, 1.46f);
                break;
            case "QtruckVolk":
                axleInfos[0].leftWheel.transform.position = new Vector3(-1.53f, 0, 1.45f);
                axleInfos[0].rightWheel.transform.position = new Vector3(1.53f, 0, 1.45f);
                axleInfos[1].leftWheel.gameObject.SetActive(false);
                axleInfos[1].rightWheel.gameObject.SetActive(false);
                axleInfos[2].leftWheel.transform.position = new Vector3(-1.53f, 0, -2.45f);
                axleInfos[2].rightWheel.transform.position = new Vector3(1.53f, 0, -2.45f);
                WheelFrictionCurve frictionCurve12 = axleInfos[0].leftWheel.sidewaysFriction;
                frictionCurve12.stiffness = sidewayFrictionForTwoAxleBus;
                axleInfos[0].leftWheel.sidewaysFriction = frictionCurve12;
                axleInfos[0].rightWheel.sidewaysFriction = frictionCurve12;
                axleInfos[2].leftWheel.sidewaysFriction = frictionCurve12;
                axleInfos[2].rightWheel.sidewaysFriction = frictionCurve12;
                motorBackward = -500;
                // The rear axle sits at -2.45 in world space here.
                gameObject.transform.GetChild(2).position = new Vector3(0.605f, 2.17f, 1.78f);
                break;
            case "QbusDaimlerASelect3c":
                axleInfos[0].leftWheel.transform.position = new Vector3(-1.53f, 0, 1.45f);
                axleInfos[0].rightWheel.transform.position = new Vector3(1.53f, 0, 1.45f);
                axleInfos[1].leftWheel.gameObject.SetActive(false);
                axleInfos[1].rightWheel.gameObject.SetActive(false);
                axleInfos[2].leftWheel.transform.position = new Vector3(-1.53f, 0, -3.07f);
                axleInfos[2].rightWheel.transform.position = new Vector3(1.53f, 0, -3.07f);
                WheelFrictionCurve frictionCurve13 = axleInfos[0].leftWheel.sidewaysFriction;
                frictionCurve13.stiffness = sidewayFrictionForTwoAxleBus;
                axleInfos[0].leftWheel.sidewaysFriction = frictionCurve13;
                axleInfos[0].rightWheel.sidewaysFriction = frictionCurve13;
                axleInfos[2].leftWheel.sidewaysFriction = frictionCurve13;
                axleInfos[2].rightWheel.sidewaysFriction = frictionCurve13;
                motorBackward = -500;
                gameObject.transform.GetChild(2).position = new Vector3(0.743f, 1.67f, 1.258f);
                break;
            case "QbusJapanLong":
                axleInfos[0].leftWheel.transform.position = new Vector3(-1.53f, 0, 1.332f);
                axleInfos[0].rightWheel.transform.position = new Vector3(1.53f, 0, 1.332f);
                axleInfos[1].leftWheel.gameObject.SetActive(false);
                axleInfos[1].rightWheel.gameObject.SetActive(false);
                axleInfos[2].leftWheel.transform.position = new Vector3(-1.53f, 0, -1.6f);
                axleInfos[2].rightWheel.transform.position = new Vector3(1.53f, 0, -1.6f);
                WheelFrictionCurve frictionCurve14 = axleInfos[0].leftWheel.sidewaysFriction;
                frictionCurve14.stiffness = sidewayFrictionForTwoAxleBus;
                axleInfos[0].leftWheel.sidewaysFriction = frictionCurve14;
                axleInfos[0].rightWheel.sidewaysFriction = frictionCurve14;
                axleInfos[2].leftWheel.sidewaysFriction = frictionCurve14;
                axleInfos[2].rightWheel.sidewaysFriction = frictionCurve14;
                motorBackward = -500;
                gameObject.transform.GetChild(2).position = new Vector3(0.88f, 1.852f, 2.425f);
                break;
            case "QbusJapanShort":
                // From this case on, most cases write localPosition, so the numbers are relative
                // to each wheel's parent rather than world space. The two agree only when that
                // parent sits unrotated and unscaled at the origin.
                axleInfos[0].leftWheel.transform.localPosition = new Vector3(-1.53f, 0, 1.482f);
                axleInfos[0].rightWheel.transform.localPosition = new Vector3(1.53f, 0, 1.482f);
                axleInfos[1].leftWheel.gameObject.SetActive(false);
                axleInfos[1].rightWheel.gameObject.SetActive(false);
                axleInfos[2].leftWheel.transform.localPosition = new Vector3(-1.53f, 0, -2.45f);
                axleInfos[2].rightWheel.transform.localPosition = new Vector3(1.53f, 0, -2.45f);
                WheelFrictionCurve frictionCurve15 = axleInfos[0].leftWheel.sidewaysFriction;
                frictionCurve15.stiffness = sidewayFrictionForTwoAxleBus;
                axleInfos[0].leftWheel.sidewaysFriction = frictionCurve15;
                axleInfos[0].rightWheel.sidewaysFriction = frictionCurve15;
                axleInfos[2].leftWheel.sidewaysFriction = frictionCurve15;
                axleInfos[2].rightWheel.sidewaysFriction = frictionCurve15;
                motorBackward = -500;
                gameObject.transform.GetChild(2).position = new Vector3(0.79f, 1.66f, 0.57f);
                break;
            case "QbusJapanShortPurple":
                axleInfos[0].leftWheel.transform.localPosition = new Vector3(-1.53f, 0, 1.482f);
                axleInfos[0].rightWheel.transform.localPosition = new Vector3(1.53f, 0, 1.482f);
                axleInfos[1].leftWheel.gameObject.SetActive(false);
                axleInfos[1].rightWheel.gameObject.SetActive(false);
                axleInfos[2].leftWheel.transform.localPosition = new Vector3(-1.53f, 0, -2.45f);
                axleInfos[2].rightWheel.transform.localPosition = new Vector3(1.53f, 0, -2.45f);
                WheelFrictionCurve frictionCurve16 = axleInfos[0].leftWheel.sidewaysFriction;
                frictionCurve16.stiffness = sidewayFrictionForTwoAxleBus;
                axleInfos[0].leftWheel.sidewaysFriction = frictionCurve16;
                axleInfos[0].rightWheel.sidewaysFriction = frictionCurve16;
                axleInfos[2].leftWheel.sidewaysFriction = frictionCurve16;
                axleInfos[2].rightWheel.sidewaysFriction = frictionCurve16;
                motorBackward = -500;
                gameObject.transform.GetChild(2).position = new Vector3(0.79f, 1.66f, 0.57f);
                break;
            case "QbusTaiwan":
                axleInfos[0].leftWheel.transform.localPosition = new Vector3(-1.53f, 0, 1.45f);
                axleInfos[0].rightWheel.transform.localPosition = new Vector3(1.53f, 0, 1.45f);
                axleInfos[1].leftWheel.gameObject.SetActive(false);
                axleInfos[1].rightWheel.gameObject.SetActive(false);
                axleInfos[2].leftWheel.transform.localPosition = new Vector3(-1.53f, 0, -2.55f);
                axleInfos[2].rightWheel.transform.localPosition = new Vector3(1.53f, 0, -2.55f);
                WheelFrictionCurve frictionCurve17 = axleInfos[0].leftWheel.sidewaysFriction;
                frictionCurve17.stiffness = sidewayFrictionForTwoAxleBus;
                axleInfos[0].leftWheel.sidewaysFriction = frictionCurve17;
                axleInfos[0].rightWheel.sidewaysFriction = frictionCurve17;
                axleInfos[2].leftWheel.sidewaysFriction = frictionCurve17;
                axleInfos[2].rightWheel.sidewaysFriction = frictionCurve17;
                motorBackward = -500;
                // This case places child 2 at a negative x, on the other side from the other
                // cases.
                gameObject.transform.GetChild(2).position = new Vector3(-0.75f, 1.88f, 1.55f);
                break;
            case "QbusAlbion56":
                axleInfos[0].leftWheel.transform.localPosition = new Vector3(-1.53f, 0, 1.45f);
                axleInfos[0].rightWheel.transform.localPosition = new Vector3(1.53f, 0, 1.45f);
                axleInfos[1].leftWheel.gameObject.SetActive(false);
                axleInfos[1].rightWheel.gameObject.SetActive(false);
                axleInfos[2].leftWheel.transform.localPosition = new Vector3(-1.53f, 0, -3.07f);
                axleInfos[2].rightWheel.transform.localPosition = new Vector3(1.53f, 0, -3.07f);
                WheelFrictionCurve frictionCurve18 = axleInfos[0].leftWheel.sidewaysFriction;
                frictionCurve18.stiffness = sidewayFrictionForTwoAxleBus;
                axleInfos[0].leftWheel.sidewaysFriction = frictionCurve18;
                axleInfos[0].rightWheel.sidewaysFriction = frictionCurve18;
                axleInfos[2].leftWheel.sidewaysFriction = frictionCurve18;
                axleInfos[2].rightWheel.sidewaysFriction = frictionCurve18;
                motorBackward = -500;
                // Local rear axle at -3.07, with this body's own child-2 position.
                gameObject.transform.GetChild(2).position = new Vector3(0.721f, 1.95f, 1.597f);
                break;
            case "QbusGuyArabFiveBlue":
                axleInfos[0].leftWheel.transform.localPosition = new Vector3(-1.53f, 0, 1.45f);
                axleInfos[0].rightWheel.transform.localPosition = new Vector3(1.53f, 0, 1.45f);
                axleInfos[1].leftWheel.gameObject.SetActive(false);
                axleInfos[1].rightWheel.gameObject.SetActive(false);
                axleInfos[2].leftWheel.transform.localPosition = new Vector3(-1.53f, 0, -3.07f);
                axleInfos[2].rightWheel.transform.localPosition = new Vector3(1.53f, 0, -3.07f);
                WheelFrictionCurve frictionCurve19 = axleInfos[0].leftWheel.sidewaysFriction;
                frictionCurve19.stiffness = sidewayFrictionForTwoAxleBus;
                axleInfos[0].leftWheel.sidewaysFriction = frictionCurve19;
                axleInfos[0].rightWheel.sidewaysFriction = frictionCurve19;
                axleInfos[2].leftWheel.sidewaysFriction = frictionCurve19;
                axleInfos[2].rightWheel.sidewaysFriction = frictionCurve19;
                motorBackward = -500;
                gameObject.transform.GetChild(2).position = new Vector3(0.746f, 1.811f, 1.397f);
                break;
            case "QbusGuyArabFiveRed":
                axleInfos[0].leftWheel.transform.localPosition = new Vector3(-1.53f, 0, 1.45f);
                axleInfos[0].rightWheel.transform.localPosition = new Vector3(1.53f, 0, 1.45f);
                axleInfos[1].leftWheel.gameObject.SetActive(false);
                axleInfos[1].rightWheel.gameObject.SetActive(false);
                axleInfos[2].leftWheel.transform.localPosition = new Vector3(-1.53f, 0, -3.07f);
                axleInfos[2].rightWheel.transform.localPosition = new Vector3(1.53f, 0, -3.07f);
                WheelFrictionCurve frictionCurve20 = axleInfos[0].leftWheel.sidewaysFriction;
                frictionCurve20.stiffness = sidewayFrictionForTwoAxleBus;
                axleInfos[0].leftWheel.sidewaysFriction = frictionCurve20;
                axleInfos[0].rightWheel.sidewaysFriction = frictionCurve20;
                axleInfos[2].leftWheel.sidewaysFriction = frictionCurve20;
                axleInfos[2].rightWheel.sidewaysFriction = frictionCurve20;
                motorBackward = -500;
                gameObject.transform.GetChild(2).position = new Vector3(0.746f, 1.811f, 1.397f);
                break;
            case "QbusTripGreen":
                axleInfos[0].leftWheel.transform.localPosition = new Vector3(-1.53f, 0, 1.45f);
                axleInfos[0].rightWheel.transform.localPosition = new Vector3(1.53f, 0, 1.45f);
                axleInfos[1].leftWheel.gameObject.SetActive(false);
                axleInfos[1].rightWheel.gameObject.SetActive(false);
                axleInfos[2].leftWheel.transform.localPosition = new Vector3(-1.53f, 0, -3.07f);
                axleInfos[2].rightWheel.transform.localPosition = new Vector3(1.53f, 0, -3.07f);
                WheelFrictionCurve frictionCurve21 = axleInfos[0].leftWheel.sidewaysFriction;
                frictionCurve21.stiffness = sidewayFrictionForTwoAxleBus;
                axleInfos[0].leftWheel.sidewaysFriction = frictionCurve21;
                axleInfos[0].rightWheel.sidewaysFriction = frictionCurve21;
                axleInfos[2].leftWheel.sidewaysFriction = frictionCurve21;
                axleInfos[2].rightWheel.sidewaysFriction = frictionCurve21;
                motorBackward = -500;
                // Local layout as in the neighbouring cases, with a lower child-2 y of 1.158.
                gameObject.transform.GetChild(2).position = new Vector3(0.719f, 1.158f, 2.689f);
                break;
            case "QbusDaimlerLeyland":
                // This case returns to world-space position for the wheels, unlike the
                // localPosition cases just before it.
                axleInfos[0].leftWheel.transform.position = new Vector3(-1.53f, 0, 1.45f);
                axleInfos[0].rightWheel.transform.position = new Vector3(1.53f, 0, 1.45f);
                axleInfos[1].leftWheel.gameObject.SetActive(false);
                axleInfos[1].rightWheel.gameObject.SetActive(false);
                axleInfos[2].leftWheel.transform.position = new Vector3(-1.53f, 0, -2.29f);
                axleInfos[2].rightWheel.transform.position = new Vector3(1.53f, 0, -2.29f);
                WheelFrictionCurve frictionCurve22 = axleInfos[0].leftWheel.sidewaysFriction;
                frictionCurve22.stiffness = sidewayFrictionForTwoAxleBus;
                axleInfos[0].leftWheel.sidewaysFriction = frictionCurve22;
                axleInfos[0].rightWheel.sidewaysFriction = frictionCurve22;
                axleInfos[2].leftWheel.sidewaysFriction = frictionCurve22;
                axleInfos[2].rightWheel.sidewaysFriction = frictionCurve22;
                motorBackward = -500;
                gameObject.transform.GetChild(2).position = new Vector3(0.927f, 1.46f, 2.473f);
                break;
            // Unlisted names fall through with no change to wheels, friction or motorBackward.
            default:
                break;
        }
    }
}
