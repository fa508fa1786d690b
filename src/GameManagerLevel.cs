/*
 * Runs one level's play session. It sets up the HUD panels and screen orientation, tracks life on
 * a slider and the coin total, runs the bus-stop and key missions, and chooses between the pause,
 * death, time-up, explosion, falling and victory screens. Other scene scripts drive it through its
 * public methods such as DeductLifePrelim, ActivateNextBusStop, GetKey and DeductLifeAllCarFlip,
 * and it schedules its own follow-up steps with Invoke. Time.timeScale and AudioListener.volume
 * are global and shared by every screen: panels pause play by setting timeScale to 0, and each
 * scene-loading method here restores both values first. Coins and progress persist through
 * PlayerPrefManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Fabric.Answers;

public class GameManagerLevel : MonoBehaviour
{
    public GameObject mainCarPlayer;
    /// <summary>
    /// Cached in Start. Resurrect and the flip handling reset the car's lock, rigidbody and flip
    /// flags through it.
    /// </summary>
    SimpleCarController mainCarScript;

    /// <summary>
    /// When false, the life slider is left untouched, because Start and every life method check
    /// this flag before changing the slider.
    /// </summary>
    public bool isCountLives = true;
    public int maxLifeValue = 10;
    /// <summary>
    /// Life points removed per DeductLifePrelim hit. With maxLifeValue 10 and valueToDeduct 1, ten
    /// separate hits empty the slider.
    /// </summary>
    public int valueToDeduct = 1;

    public int prizeCurrentLevel = 10;

    public bool isScreenLandscape;

    public string currentLevel;

    public GameObject LeftCornerPanel;
    RectTransform LeftCornerPanelTransform;

    public GameObject RightCornerPanel;
    RectTransform RightCornerPanelTransform;

    /// <summary>
    /// Set while a hit is being processed so that repeated collisions in quick succession cost only
    /// one deduction. DeductLifePrelim's path clears it again after about 4.5 s (3 s to the death
    /// check, then another 1.5 s).
    /// </summary>
    public bool isDeductingLives;
    public Image lifeValueFillImage;
    public Image lifeHeartImageContainer;
    Animator lifeHeartAnimator;

    public Sprite lifeHeartImageRed;
    public Sprite lifeHeartImageOrange;
    public Sprite lifeHeartImageGreen;
    public Sprite lifeHeartImageBroken;

    public Slider LifeValueSlider;

    public Text coinNumText;
    public Image coinImage;
    Animator coinImageAnimator;

    public bool hasBusStopMission;
    public GameObject[] busStopWholes;
    BusStopDetectorWhole[] busStopWholesScripts;
    /// <summary>
    /// Both the index of the currently visible bus stop and the count of stops already reached.
    /// Start needs it to be a valid index into busStopWholes.
    /// </summary>
    public int busStopsToGo;
    /// <summary>
    /// If left at 0, Start sets it to busStopWholes.Length. It is only used in the "reached/total"
    /// text.
    /// </summary>
    public int totalBusStop;
    public Text BusStopGoneText;

    public bool isLevelComplete;

    public GameObject settingsPanel;
    RectTransform settingsPanelRectTransform;

    public GameObject heartAttackPanel;
    RectTransform heartAttackPanelRectTransform;

    public GameObject missionAccomplishedPanel;
    RectTransform missionAccomplishedPanelTransform;

    public Sprite fallingDeadImage;
    public Image indicatorDeadTypeImage;

    /// <summary>
    /// A zero vector means no dead-zone respawn is pending. A non-zero value selects the falling
    /// death screen and the respawn-at-position branch in Resurrect.
    /// </summary>
    public Vector3 resurrectPos;

    public GameObject soundImageButton;
    public Sprite soundOnImage;
    public Sprite soundOffImage;

    public AudioClip zeroLifeValueDeadSound;
    public AudioClip fallingDeadSound;
    public AudioClip reviveSound;
    public AudioClip victorySound;

    AudioSource gameResultSound;

    //variables about car flip
    public bool isCarFlip;
    /// <summary>
    /// Facings captured at the moment of each kind of death. The matching branch of Resurrect
    /// either reapplies the facing or uses it as an offset direction.
    /// </summary>
    Vector3 carFaceDirectionWhenFlip;
    Vector3 carFaceDirectionWhenDeadzone;
    Vector3 carFaceDirectionWhenCrash;

    public GameObject levelIndicatorPanel;

    public GameObject redLightPanel;

    public GameObject keyMissionWhole;
    [SerializeField]
    int keyNum;
    [SerializeField]
    int currentKeyGet;
    public GameObject currentKeyImage;
    public Text currentKeyText;
    Animator currentKeyTextAnimator;

    public GameObject timeUpPanel;
    public GameObject timerWhole;

    public GameObject explosionPanel;

    public GameObject prizeCoinPanel;
    public Text prizeCoinNum;

    public GameObject trainControl;

    public GameObject resurrectGotPanel;

    public GameObject carFallingPanel;

    public string levelTargetTextChinese;
    public Text targetText;

    /// <summary>
    /// Runs before Start, so the localized target text is in place before the first frame. It also
    /// reports the level start to Fabric Answers under the scene name.
    /// </summary>
    void Awake()
    {
        Localize();
        Answers.LogLevelStart(SceneManager.GetActiveScene().name, null);
    }

    // Use this for initialization
    void Start()
    {
        // timeScale is global and survives scene loads, so a level entered from a paused screen
        // would otherwise start frozen.
        if (Time.timeScale <= 0){
            Time.timeScale = 1;
        }
        currentLevel = SceneManager.GetActiveScene().name;

        LeftCornerPanelTransform = LeftCornerPanel.GetComponent<RectTransform>();
        RightCornerPanelTransform = RightCornerPanel.GetComponent<RectTransform>();
        settingsPanelRectTransform = settingsPanel.GetComponent<RectTransform>();
        heartAttackPanelRectTransform = heartAttackPanel.GetComponent<RectTransform>();
        missionAccomplishedPanelTransform = missionAccomplishedPanel.GetComponent<RectTransform>();

        settingsPanel.SetActive(false);
        heartAttackPanel.SetActive(false);
        missionAccomplishedPanel.SetActive(false);

        resurrectPos = new Vector3(0.0f, 0.0f, 0.0f);

        // Landscape keeps the panels at scale 1, while portrait enlarges the corner, settings,
        // death and victory panels to 1.2. ChangeScreenOrientation switches between these same two
        // layouts.
        if (isScreenLandscape == true)
        {
            isScreenLandscape = true;
            LeftCornerPanelTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            RightCornerPanelTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            settingsPanelRectTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            heartAttackPanelRectTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            missionAccomplishedPanelTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            Screen.orientation = ScreenOrientation.LandscapeRight;
        }
        else
        {
            Screen.orientation = ScreenOrientation.Portrait;
            isScreenLandscape = false;
            LeftCornerPanelTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            RightCornerPanelTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            settingsPanelRectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            heartAttackPanelRectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            missionAccomplishedPanelTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }

        if (isCountLives == true)
        {
            // Only the maximum is set here. The slider's starting value stays as configured on the
            // slider in the scene.
            LifeValueSlider.maxValue = maxLifeValue;
            CheckLifeValueFillColor();
            CheckLifeValueHeartImage();
        }

        lifeHeartAnimator = lifeHeartImageContainer.GetComponent<Animator>();
        coinImageAnimator = coinImage.GetComponent<Animator>();

        // Any non-empty busStopWholes array turns the mission on, even if the inspector flag was
        // false.
        if (busStopWholes != null && busStopWholes.Length >= 1)
        {
            hasBusStopMission = true;
        }

        if (hasBusStopMission == true)
        {
            // Only the stop at index busStopsToGo is left visible. ActivateNextBusStop reveals the
            // remaining stops one at a time.
            foreach (GameObject gb in busStopWholes)
            {
                gb.SetActive(false);
            }

            busStopWholes[busStopsToGo].SetActive(true);

            if (totalBusStop == 0)
            {
                totalBusStop = busStopWholes.Length;
            }

            BusStopGoneText.text = "0/" + totalBusStop.ToString();
        }

        coinNumText.text = PlayerPrefManager.GetCoinNum().ToString();

        CheckSound();

        gameResultSound = gameObject.GetComponent<AudioSource>();

        mainCarScript = mainCarPlayer.GetComponent<SimpleCarController>();
        // The level banner hides after 3 s. The key countdown starts at 2.5 s and the general
        // timer at 3 s, so no countdown runs while the banner is on screen.
        Invoke("DeactivateLevelIndicator", 3.0f);

        if (redLightPanel != null)
        {
            redLightPanel.SetActive(false);
        }

        if (keyMissionWhole != null)
        {
            // The key target is read once here, and GetKey compares against this copy.
            keyNum = keyMissionWhole.GetComponent<KeyMissionScript>().targetKeyNum;
            currentKeyText.text = "0/" + keyNum.ToString();
            currentKeyTextAnimator = currentKeyText.GetComponent<Animator>();
            Invoke("StartTimerKeyMission", 2.5f);
            timeUpPanel.SetActive(false);

        }

        if (timerWhole != null)
        {
            Invoke("StartTimer", 3.0f);
            timeUpPanel.SetActive(false);
        }

        if (explosionPanel != null)
        {
            explosionPanel.SetActive(false);
        }

        if (carFallingPanel != null)
        {
            carFallingPanel.SetActive(false);
        }

        prizeCoinPanel.SetActive(false);

        // The prize text is prepared now, but the panel is only shown by
        // PressMissionAccomplishedPrelim.
        prizeCoinNum.text = "+" + prizeCurrentLevel.ToString();
    }

    /// <summary>
    /// Called once per key pickup; it pulses the counter for 2.5 s. Victory starts only on an exact
    /// match: with keyNum 3, the third call shows "3/3" and triggers it, while a fourth call makes
    /// 4 and does not trigger it again.
    /// </summary>
    public void GetKey()
    {
        currentKeyGet += 1;

        currentKeyText.text = currentKeyGet.ToString() + "/" + keyNum.ToString();

        currentKeyTextAnimator.SetBool("heartBeat", true);
        Invoke("StopKeyTextBeat", 2.5f);

        if (currentKeyGet == keyNum)
        {
            PressMissionAccomplishedPrelim();
        }
    }

    public void StartTimerKeyMission()
    {
        keyMissionWhole.GetComponent<KeyMissionScript>().startCount = true;
    }

    void StopKeyTextBeat()
    {
        currentKeyTextAnimator.SetBool("heartBeat", false);
    }

    void StartTimer()
    {
        timerWhole.GetComponent<TimerScript>().startCount = true;
    }

    void DeactivateLevelIndicator()
    {
        if (levelIndicatorPanel != null)
        {
            levelIndicatorPanel.SetActive(false);
        }
    }

    void Update()
    {
        // Escape toggles pause only when no death, victory or intro panel is up.
        if (Input.GetKeyDown(KeyCode.Escape) && heartAttackPanel.activeSelf == false
            && missionAccomplishedPanel.activeSelf == false && (levelIndicatorPanel == null || levelIndicatorPanel.activeSelf == false))
        {
            // When a time-up panel exists, Escape also needs both the explosion and falling panels
            // to exist and be hidden; if either is unassigned, Escape does nothing. Without a
            // time-up panel, only the checks above apply.
            if (timeUpPanel != null)
            {
                if (timeUpPanel.activeSelf == false && explosionPanel != null && explosionPanel.activeSelf == false
                    && carFallingPanel != null && carFallingPanel.activeSelf == false)
                {
                    PressSettingButton();
                }
            }
            else
            {
                PressSettingButton();
            }

        }
    }

    /// <summary>
    /// Called each time a stop is reached. With 3 stops and busStopsToGo at 0, the first call makes
    /// it 1, shows "1/3", reveals stop 1 and hides stop 0 later. The third call makes it 3, which
    /// is not below 3, so the level completes and isLevelComplete blocks any further calls.
    /// </summary>
    public void ActivateNextBusStop()
    {
        if (hasBusStopMission == true && isLevelComplete == false)
        {
            busStopsToGo += 1;

            BusStopGoneText.text = busStopsToGo.ToString() + "/" + totalBusStop.ToString();

            // A stored limit of -1 skips saving. Otherwise the saved value is busStopsToGo capped
            // at the stored limit: with a limit of 2 and busStopsToGo at 3, it saves 2.
            if (PlayerPrefManager.GetBusStopNum(SceneManager.GetActiveScene().name) != -1)
            {
                if (busStopsToGo >= PlayerPrefManager.GetBusStopNum(SceneManager.GetActiveScene().name))
                {
                    PlayerPrefManager.SetBusStopReach(SceneManager.GetActiveScene().name, PlayerPrefManager.GetBusStopNum(SceneManager.GetActiveScene().name));
                }
                else
                {
                    PlayerPrefManager.SetBusStopReach(SceneManager.GetActiveScene().name, busStopsToGo);
                }
            }

            if (busStopsToGo < busStopWholes.Length)
            {
                busStopWholes[busStopsToGo].SetActive(true);
                // The previous stop stays visible for 4 more seconds before it is hidden.
                StartCoroutine(DeactivateGameObject(busStopWholes[busStopsToGo - 1]));
            }
            else
            {
                isLevelComplete = true;
                PressMissionAccomplishedPrelim();
            }

        }
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so this delay stalls while timeScale is 0.
    /// </summary>
    public IEnumerator DeactivateGameObject(GameObject gb)
    {
        yield return new WaitForSeconds(4.0f);
        gb.SetActive(false);
    }

    /// <summary>
    /// Final victory step, invoked 3 s after PressMissionAccomplishedPrelim. It freezes time and
    /// stops the car's audio. It stores 10 as the bus-stop reach for key-mission levels
    /// (currentKeyImage assigned) and for levels without a bus-stop mission, while bus-stop levels
    /// keep the value saved in ActivateNextBusStop.
    /// </summary>
    public void PressMissionAccomplishedPanel(){
        prizeCoinPanel.SetActive(false);
        gameResultSound.PlayOneShot(victorySound);
        Time.timeScale = 0f;
        missionAccomplishedPanel.SetActive(true);
        mainCarPlayer.GetComponent<AudioSource>().Stop();

        if (currentKeyImage != null)
        {
            PlayerPrefManager.SetBusStopReach(SceneManager.GetActiveScene().name, 10);
        }
        else if (hasBusStopMission == false){
            PlayerPrefManager.SetBusStopReach(SceneManager.GetActiveScene().name, 10);
        }
    }

    /// <summary>
    /// First victory step, shared by both missions. It stops both countdowns so neither can still
    /// fire a time-up, removes the "train"-tagged object when trainControl is assigned, and pays
    /// the prize. It then spawns a coin burst at the car, tilted -50 degrees about x and destroyed
    /// after 3 s, and schedules the panel. Each call pays the prize again; callers avoid repeats
    /// through GetKey's exact match and isLevelComplete.
    /// </summary>
    public void PressMissionAccomplishedPrelim()
    {
        if (timerWhole != null)
        {
            timerWhole.GetComponent<TimerScript>().startCount = false;
        }
        if (keyMissionWhole != null)
        {
            keyMissionWhole.GetComponent<KeyMissionScript>().startCount = false;
        }

        if (trainControl != null)
        {
            GameObject trainInScene = GameObject.FindWithTag("train");
            if (trainInScene != null)
            {
                Destroy(trainInScene);
            }
        }

        prizeCoinPanel.SetActive(true);

        AddCoin(prizeCurrentLevel);

        //Instantiate particle system here
        Quaternion particleRotation = mainCarPlayer.transform.rotation;
        Vector3 particlePosition = mainCarPlayer.transform.position;
        GameObject gb = Instantiate(Resources.Load("Prefabs/coinParticleSystem"), particlePosition, particleRotation) as GameObject;
        gb.transform.Rotate(new Vector3(-50, 0.0f, 0.0f));
        Destroy(gb, 3.0f);

        //pull up mission completed panel
        Invoke("PressMissionAccomplishedPanel", 3.0f);
        
     }

    /// <summary>
    /// Restores global time and volume before leaving, because the settings pause zeroes both and
    /// they would carry into the next scene.
    /// </summary>
    public void PressSelectLevelButton()
    {
        if (Time.timeScale <= 0)
        {
            Time.timeScale = 1;
        }
        AudioListener.volume = 1.0f;
        SceneManager.LoadScene("SelectLevelScene");
    }

    public void PressHomeButton()
    {
        if (Time.timeScale <= 0)
        {
            Time.timeScale = 1;
        }

        AudioListener.volume = 1.0f;

        SceneManager.LoadScene("SelectCarScene");
    }

    /// <summary>
    /// The toggle is keyed on timeScale, not on whether the panel is visible. If another screen has
    /// already frozen time, this call hides settings and resumes play, which is why Update's Escape
    /// checks block that case.
    /// </summary>
    public void PressSettingButton()
    {
        if (Time.timeScale > 0)
        {
            settingsPanel.SetActive(true);
            Time.timeScale = 0;
            AudioListener.volume = 0.0f;
        }
        else
        {
            settingsPanel.SetActive(false);
            Time.timeScale = 1;
            AudioListener.volume = 1.0f;
        }
    }


    /// <summary>
    /// Normal damage path. It subtracts valueToDeduct, refreshes the heart and bar, pulses for 2.5
    /// s and checks for death after 3 s. Calls made during the deduction window are ignored. For
    /// example, a slider at 1 with a deduction of 1 drops to 0, and the death screen follows 3 s
    /// later.
    /// </summary>
    public void DeductLifePrelim()
    {
        if (isCountLives == true && isDeductingLives == false)
        {
            isDeductingLives = true;
            LifeValueSlider.value = LifeValueSlider.value - valueToDeduct;
            CheckLifeValueFillColor();
            CheckLifeValueHeartImage();
            lifeHeartAnimator.SetBool("heartBeat", true);
            Invoke("FinishDeductLifeCheckDead", 3.0f);
            Invoke("StopHeartBeat", 2.5f);
        }
    }

    /// <summary>
    /// Reopens damage 1.5 s later. The death screen appears only when the value is exactly 0;
    /// because a Slider clamps its value to its range, with a minimum of 0 an overshooting hit
    /// still lands on 0.
    /// </summary>
    void FinishDeductLifeCheckDead()
    {
        Invoke("TurnOffDeductingLives", 1.5f);
        if (LifeValueSlider.value == 0.0f)
        {
            ActivateHeartAttackPanel();
            // Captured after the panel opens and used as the back-off direction in Resurrect's
            // crash branch.
            carFaceDirectionWhenCrash = mainCarPlayer.transform.forward;
        }

    }

    /// <summary>
    /// Dead-zone death. It records the respawn position and facing and empties life at once, and
    /// the same 3 s check then finds 0. A zero resurrectPosition is indistinguishable from none, so
    /// it shows the heart-attack screen and uses the crash respawn instead.
    /// </summary>
    public void DeductLifeAllAtDeadZone(Vector3 resurrectPosition, Vector3 resurrectionFaceDirection)
    {
        if ( isCountLives == true){
            resurrectPos = resurrectPosition;

            carFaceDirectionWhenDeadzone = resurrectionFaceDirection;

            isDeductingLives = true;
            LifeValueSlider.value = 0.0f;
            CheckLifeValueFillColor();
            CheckLifeValueHeartImage();
            lifeHeartAnimator.SetBool("heartBeat", true);
            Invoke("FinishDeductLifeCheckDead", 3.0f);
            Invoke("StopHeartBeat", 2.5f);
        }
    }

    /// <summary>
    /// A "side" flip saves the car's forward vector; any other string saves its up vector as the
    /// facing to restore. This path skips the deduction guard, and GetCarFlip opens the falling
    /// screen after 3 s. If lives are not counted or a death panel is already up, the flip flags
    /// are cleared here and in the car script so a flip can be reported again.
    /// </summary>
    public void DeductLifeAllCarFlip(string direction)
    {
        isCarFlip = true;

        if (direction == "side")
        {
            carFaceDirectionWhenFlip = mainCarPlayer.transform.forward;
        }
        else
        {
            carFaceDirectionWhenFlip = mainCarPlayer.transform.up;
        }

        if (isCountLives == true && heartAttackPanel.activeSelf == false)
        {
            LifeValueSlider.value = 0.0f;
            CheckLifeValueFillColor();
            CheckLifeValueHeartImage();
            lifeHeartAnimator.SetBool("heartBeat", true);
            Invoke("GetCarFlip", 3.0f);
            Invoke("StopHeartBeat", 2.5f);


        }
        else
        {
            isCarFlip = false;
            mainCarScript.isCarflips = false;
        }

    }

    /// <summary>
    /// Does nothing while the panel is already visible. It raises the deduction guard so no further
    /// hits land during the panel, then picks the sprite and sound from resurrectPos.
    /// </summary>
    public void ActivateHeartAttackPanel()
    {
        if (heartAttackPanel.activeSelf == false)
        {
            TurnOnDeductingLives();

            if (resurrectPos != new Vector3(0.0f, 0.0f, 0.0f))
            {
                indicatorDeadTypeImage.sprite = fallingDeadImage;

                heartAttackPanel.SetActive(true);

                Time.timeScale = 0f;

                gameResultSound.PlayOneShot(fallingDeadSound);

            }
            else
            {
                indicatorDeadTypeImage.sprite = lifeHeartImageBroken;

                heartAttackPanel.SetActive(true);

                Time.timeScale = 0f;

                gameResultSound.PlayOneShot(zeroLifeValueDeadSound);

            }
        }
    }

    public void DeActivateHeartAttackPanel()
    {
        heartAttackPanel.SetActive(false);

        Time.timeScale = 1.0f;

    }

    /// <summary>
    /// Only reveals the resurrect panel. Resurrect performs the respawn and hides the panel again.
    /// </summary>
    public void GetResurrect()
    {
        resurrectGotPanel.SetActive(true);
    }

    /// <summary>
    /// The branches are tried in order, so a pending dead-zone respawn wins over a flip. Every
    /// branch then refills life to maxLifeValue, unfreezes time, clears the deduction guard 1.5 s
    /// later and detaches the car from any parent. The dead-zone and flip branches re-enable flip
    /// counting after 3 s.
    /// </summary>
    public void Resurrect()
    {
        gameResultSound.PlayOneShot(reviveSound);

        if (resurrectPos != new Vector3(0.0f, 0.0f, 0.0f))
        {
            mainCarScript.ResetCarSpeedNLock();
            mainCarPlayer.transform.position = resurrectPos;
            mainCarPlayer.transform.forward = carFaceDirectionWhenDeadzone;
            mainCarScript.carRigidbody.velocity = Vector3.zero;
            mainCarScript.carRigidbody.angularVelocity = Vector3.zero;
            mainCarScript.carRigidbody.Sleep();
            // Clears the sentinel so a later crash is not mistaken for a dead-zone death.
            resurrectPos = new Vector3(0.0f, 0.0f, 0.0f);
            Invoke("MakeCountFlipAgain", 3.0f);
        }
        else if (isCarFlip == true)
        {
            mainCarScript.ResetCarSpeedNLock();
            mainCarPlayer.transform.forward = carFaceDirectionWhenFlip;
            // Translate works in local space, so after the new facing is set the car is lifted 2
            // units along its own up axis.
            mainCarPlayer.transform.Translate(Vector3.up * 2.0f);
            mainCarScript.carRigidbody.Sleep();
            isCarFlip = false;
            mainCarScript.isCarflips = false;
            mainCarScript.isCountCarFlip = false;
            Invoke("MakeCountFlipAgain", 3.0f);
        }
        else
        {
            mainCarScript.ResetCarSpeedNLock();
            mainCarPlayer.transform.Translate(Vector3.up * 2.0f);
            // After a 2-unit lift, backs the car half a unit against the direction it faced when
            // its life ran out.
            mainCarPlayer.transform.position = mainCarPlayer.transform.position - carFaceDirectionWhenCrash * 0.5f;
            mainCarScript.carRigidbody.velocity = Vector3.zero;
            mainCarScript.carRigidbody.angularVelocity = Vector3.zero;
        }
        resurrectGotPanel.SetActive(false);
        DeActivateHeartAttackPanel();
        AddLife(maxLifeValue);
        Invoke("TurnOffDeductingLives", 1.5f);
        mainCarPlayer.transform.parent = null;
    }

    void MakeCountFlipAgain()
    {
        mainCarScript.isCountCarFlip = true;
    }

    public void TurnOnDeductingLives()
    {
        isDeductingLives = true;
    }

    public void TurnOffDeductingLives()
    {
        isDeductingLives = false;
    }

    /// <summary>
    /// The result is clamped at maxLifeValue. With a value of 4 and an addition of 10, 14 exceeds
    /// 10, so the value becomes 10.
    /// </summary>
    public void AddLife(int lifeValueAdd)
    {
        if (isCountLives == true)
        {
            LifeValueSlider.value = (LifeValueSlider.value + lifeValueAdd) <= maxLifeValue ? (LifeValueSlider.value + lifeValueAdd) : maxLifeValue;
            CheckLifeValueFillColor();
            CheckLifeValueHeartImage();
            lifeHeartAnimator.SetBool("heartBeat", true);
            Invoke("StopHeartBeat", 2.5f);
        }

    }

    public void GetCarFlip()
    {

        if (heartAttackPanel.activeSelf == false)
        {
            indicatorDeadTypeImage.sprite = fallingDeadImage;

            heartAttackPanel.SetActive(true);

            TurnOnDeductingLives();

            Time.timeScale = 0f;

            gameResultSound.PlayOneShot(fallingDeadSound);

        }
    }

    void StopHeartBeat()
    {
        lifeHeartAnimator.SetBool("heartBeat", false);
    }

    public void AddCoin(int num)
    {
        PlayerPrefManager.AddCoin(num);
        coinNumText.text = PlayerPrefManager.GetCoinNum().ToString();
        coinImageAnimator.SetBool("heartBeat", true);
        Invoke("StopCoinBeat", 2.5f);
    }

    void StopCoinBeat()
    {
        coinImageAnimator.SetBool("heartBeat", false);
    }

    /// <summary>
    /// The thresholds use integer division. With maxLifeValue 10, 10*2/3 is 6 and 10/3 is 3, so
    /// values 7–10 show green, 4–6 orange, 1–3 red and 0 broken.
    /// </summary>
    void CheckLifeValueHeartImage()
    {
        if (LifeValueSlider.value > maxLifeValue*2/3)
        {
            lifeHeartImageContainer.sprite = lifeHeartImageGreen;
        }
        else if (LifeValueSlider.value > maxLifeValue / 3)
        {
            lifeHeartImageContainer.sprite = lifeHeartImageOrange;
        }
        else if (LifeValueSlider.value > 0.0f)
        {
            lifeHeartImageContainer.sprite = lifeHeartImageRed;
        }
        else
        {
            lifeHeartImageContainer.sprite = lifeHeartImageBroken;
        }
    }

    /// <summary>
    /// Uses the same thresholds as the heart image, but 0 and below share red because the fill has
    /// no broken state.
    /// </summary>
    void CheckLifeValueFillColor()
    {
        if (LifeValueSlider.value > maxLifeValue * 2 / 3)
        {
            lifeValueFillImage.color = Color.green;
        }
        else if (LifeValueSlider.value > maxLifeValue / 3)
        {
            lifeValueFillImage.color = new Color(1f,0.5425f,0f);
        }
        else
        {
            lifeValueFillImage.color = Color.red;
        }
    }

    /// <summary>
    /// Needs redLightPanel assigned. The panel hides itself 2 s later.
    /// </summary>
    public void ShowUpRedLightPanel()
    {
        redLightPanel.SetActive(true);
        Invoke("DeactivateRedLightPanel", 2.0f);
    }

    /// <summary>
    /// Freezes time and silences the engine. The scene-loading methods are what restore timeScale
    /// afterwards.
    /// </summary>
    public void ShowUpTimeUpPanel()
    {
        mainCarPlayer.GetComponent<AudioSource>().Stop();
        Time.timeScale = 0f;
        timeUpPanel.SetActive(true);
    }

    public void ShowUpExplosionPanel()
    {
        mainCarPlayer.GetComponent<AudioSource>().Stop();
        Time.timeScale = 0f;
        explosionPanel.SetActive(true);
    }

    public void ShowUpCarFallingPanel()
    {
        if (carFallingPanel != null)
        {
            mainCarPlayer.GetComponent<AudioSource>().Stop();
            Time.timeScale = 0.0f;
            carFallingPanel.SetActive(true);
        }
    }

    void DeactivateRedLightPanel()
    {
        redLightPanel.SetActive(false);
    }

    /// <summary>
    /// Retry path. It restores global time and volume, then reloads the current scene from scratch.
    /// </summary>
    public void ReloadActiveScene()
    {
        if (Time.timeScale <= 0){
            Time.timeScale = 1;
        } 
		AudioListener.volume = 1.0f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void ChangeScreenOrientation()
    {
        if (isScreenLandscape == true)
        {
            Screen.orientation = ScreenOrientation.Portrait;
            isScreenLandscape = false;
            LeftCornerPanelTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            RightCornerPanelTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            settingsPanelRectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            heartAttackPanelRectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            missionAccomplishedPanelTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }
        else
        {
            isScreenLandscape = true;
            LeftCornerPanelTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            RightCornerPanelTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            settingsPanelRectTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            heartAttackPanelRectTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            missionAccomplishedPanelTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            Screen.orientation = ScreenOrientation.LandscapeRight;
        }
    }

    /// <summary>
    /// Sets the button sprite to match the stored sound setting, then writes the same setting back.
    /// </summary>
    public void CheckSound()
    {
        if (PlayerPrefManager.CheckSound())
        {
            soundImageButton.GetComponent<Image>().overrideSprite = soundOnImage;
            PlayerPrefManager.SetSoundOn(true);
        }
        else
        {
            soundImageButton.GetComponent<Image>().overrideSprite = soundOffImage;
            PlayerPrefManager.SetSoundOn(false);
        }
    }

    public void PressSoundButton()
    {
        if (PlayerPrefManager.CheckSound())
        {
            PlayerPrefManager.SetSoundOn(false);
        }
        else
        {
            PlayerPrefManager.SetSoundOn(true);
        }
        CheckSound();
    }

    /// <summary>
    /// Any of the three Chinese language codes swaps in the Chinese target text at font size 80.
    /// Other languages keep the text set in the inspector.
    /// </summary>
    void Localize()
    {
        switch (PlayerPrefManager.GetLanguage())
        {
            case "ChineseTraditional":
                targetText.fontSize = 80;
                targetText.text = levelTargetTextChinese;
                break;
            case "Chinese":
                targetText.fontSize = 80;
                targetText.text = levelTargetTextChinese;
                break;
            case "ChineseSimplified":
                targetText.fontSize = 80;
                targetText.text = levelTargetTextChinese;
                break;
            default:
                break;
        }
    }

}
