/*
 * Drives a level-select screen: on start it reads the chosen vehicle name and coin balance from
 * PlayerPrefManager, spawns that vehicle's prefab under QCarChosen with its wheels placed to
 * match, and builds one button per level showing lock state, unlock price and progress markers.
 * Unlocking takes two steps that share the levelToUnlock and coinRequiredToUnlock fields.
 * PressUnlockButton picks the first locked level and either warns about too few coins or fills the
 * confirm panel, then PressYesUnlockButton spends the coins, unlocks the level and rebuilds every
 * button. Coin rewards add to the balance and pulse the coin icon through an Animator bool that a
 * timed Invoke clears. Choosing a level writes to the vehicle's controller, shows a loading icon
 * that Update spins, and loads the level scene after four seconds, while Escape loads
 * SelectCarScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Expects every public reference to be assigned in the Inspector and an AudioSource on the same
/// GameObject; Start reads most of them directly, so an unassigned one throws there and the rest of
/// Start does not run.
/// </summary>
public class SelectLevelManager : MonoBehaviour
{
    /// <summary>
    /// Degrees per second the loading icon turns around its z axis in Update; at the default 400 a
    /// full turn takes 0.9 seconds.
    /// </summary>
    public float rotateSpeed = 400f;
    
    /// <summary>
    /// Prefab name of the vehicle shown, read once in Start; it picks both the Resources prefab and
    /// the wheel layout case.
    /// </summary>
    string busShownName;

    /// <summary>
    /// Parent of the spawned vehicle model; RaiseCarUp moves it, and PressLevelButton expects a
    /// CarControllerSelect component on it.
    /// </summary>
    public GameObject QCarChosen;

    /// <summary>
    /// Holds the most recently spawned model instance.
    /// </summary>
    GameObject choosenBusObject;
    /// <summary>
    /// Activated in Start before the wheel layout is applied.
    /// </summary>
    public GameObject Wheel;
    /// <summary>
    /// Any Inspector value is overwritten by CheckSound in Start; every PlayOneShot and Play call
    /// in this class is skipped while it is false.
    /// </summary>
    [SerializeField]
    bool isSoundOn;

    
    [SerializeField]string[] busSelectionPoolNames;

    /// <summary>
    /// Wheel objects placed per vehicle by UpdateWheelPosition; rearLeft and rearRight are the
    /// middle pair, shown only for the three-axle layouts, and the Last pair is the rearmost axle
    /// in every layout.
    /// </summary>
    public GameObject frontLeft;
    public GameObject frontRight;
    public GameObject rearLeft;
    public GameObject rearRight;
    public GameObject rearLeftLast;
    public GameObject rearRightLast;
    /// <summary>
    /// Fetched from this GameObject in Start and used for every sound effect; reappear plays once
    /// when the screen opens.
    /// </summary>
    AudioSource defaultSound;
    public AudioClip reappear;

    

    public GameObject mainCamera;
    public GameObject topBar;
    RectTransform topBarRectTrans;

    /// <summary>
    /// Loading overlay, hidden in Start and shown by PressLevelButton; circularRotatingIcon's
    /// RectTransform is what Update spins while isRotate is true.
    /// </summary>
    public GameObject circularLoadingImagePanel;
    public GameObject circularRotatingIconWhole;
    public GameObject circularRotatingIcon;
    RectTransform circularRectComponent;
    /// <summary>
    /// Stays false until a level is picked, so Update never rotates anything before Start has
    /// cached circularRectComponent.
    /// </summary>
    bool isRotate;

    /// <summary>
    /// coinImage needs an Animator with a bool parameter named heartBeat; CheckCoinNum,
    /// PressGetCoinButton and PressOneOffPresentButton set it, and timed Invokes clear it.
    /// </summary>
    public Image coinImage;
    public Text coinNumText;
    [SerializeField]
    public GameObject noMoneyPanel;
    public AudioClip noMoneySound;
    public AudioClip buyCarSuccessSound;
    /// <summary>
    /// Opened by PressRewardFilmButton and closed again when PressGetCoinButton pays out.
    /// </summary>
    public GameObject seenFilmPanel;
    public GameObject oneOffPresentButton;

    /// <summary>
    /// Container of the generated level buttons; UpdateAllLevelButton clears every child of it
    /// before rebuilding.
    /// </summary>
    public GameObject levelPanel;

    /// <summary>
    /// buttonUnlock is switched off by PressUnlockButton when it offers no further purchase, and
    /// levelUnlockPanel is the confirm dialog whose two texts ShowUpLevelUnlockPanel fills.
    /// </summary>
    public Button buttonUnlock;
    public GameObject levelUnlockPanel;
    public Text levelToUnlockText;
    public Text coinToUnlockText;

    /// <summary>
    /// Shared between PressUnlockButton, which sets both values, and PressYesUnlockButton, which
    /// spends them; confirming without a prior successful PressUnlockButton uses whatever they last
    /// held, the Inspector values at first.
    /// </summary>
    public int levelToUnlock;
    public int coinRequiredToUnlock;
    void Start()
    {
        // A scene entered with time paused would leave the Invoke timers and the WaitForSeconds in
        // LoadLevel waiting forever, since both run on scaled time.
        if (Time.timeScale <= 0)
        {
            Time.timeScale = 1;
        }

        // Must run before any isSoundOn check, including the reappear sound a few lines down.
        CheckSound();
        defaultSound = gameObject.GetComponent<AudioSource>();

        //Set busShownName
        busShownName = PlayerPrefManager.GetBusUsedName();
        // InstanitateCarObject positions the wheels again for the same name, so both calls produce
        // the same layout.
        Wheel.SetActive(true);
        UpdateWheelPosition(busShownName);
        // Cached here because Update rotates it every frame once isRotate is set.
        circularRectComponent = circularRotatingIcon.GetComponent<RectTransform>();
        circularLoadingImagePanel.SetActive(false);

        // Shows the balance and starts a three second coin pulse.
        CheckCoinNum();

        // If the name has no prefab under Resources/Prefabs, Load returns null and Instantiate
        // throws, which stops Start before the panels below are set up.
        InstanitateCarObject(busShownName);
        if (isSoundOn)
        {
            defaultSound.PlayOneShot(reappear);
        }
        noMoneyPanel.SetActive(false);

        seenFilmPanel.SetActive(false);

        //One-Off Present
        if (PlayerPrefManager.isOneOffPresentGot())
        {
            oneOffPresentButton.SetActive(false);
        }
        else
        {
            oneOffPresentButton.SetActive(true);
        }

        //Level Button Panel
        //Create Level Panel
        CreatLevelPanelButtons();

    }

    /// <summary>
    /// Builds one button per level from the Resources prefab, numbered from 1 and named LEVEL 1,
    /// LEVEL 2 and so on. The prefab's child 0 holds the number, child 1 is the lock overlay whose
    /// own child 1 shows the unlock price, and child 2 holds progress markers. Locked buttons stay
    /// visible but are made non-interactive on both the Button and LevelButtonScript. Nothing is
    /// created when the level count is zero or negative.
    /// </summary>
    void CreatLevelPanelButtons()
    {
        if (PlayerPrefManager.GetNumOfLevel() > 0)
        {
            // The count is read again from PlayerPrefManager on every pass of the loop condition.
            for (int i = 0; i < PlayerPrefManager.GetNumOfLevel(); i++)
            {
                GameObject levelButton = Instantiate(Resources.Load("Prefabs/levelButton")) as GameObject;
                levelButton.transform.SetParent(levelPanel.transform);
                levelButton.transform.GetChild(0).GetComponent<Text>().text = (i + 1).ToString();
                //Check level lock or unlock
                levelButton.GetComponent<LevelButtonScript>().selectLevelManager = this;
                levelButton.GetComponent<LevelButtonScript>().LevelName = "LEVEL " + (i + 1).ToString();
                // Unlocked levels hide the lock overlay; locked ones keep it and show the coin
                // price that PlayerPrefManager returns for that level name.
                if (PlayerPrefManager.LevelIsUnlocked("LEVEL " + (i + 1).ToString()))
                {
                    levelButton.transform.GetChild(1).gameObject.SetActive(false);
                }
                else
                {
                    levelButton.GetComponent<Button>().interactable = false;
                    levelButton.GetComponent<LevelButtonScript>().interactable = false;
                    levelButton.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = PlayerPrefManager.GetCoinRequired("LEVEL " + (i + 1).ToString()).ToString();
                }

                
                // The sign of the bus stop count sets the marker style: positive gives one bus
                // stop image per stop, negative gives a single key, and zero gives a single flag.
                if (PlayerPrefManager.GetBusStopNum("LEVEL "+(i+1).ToString()) > 0)
                {
                    //busStopNum
                    for(int n=0; n< PlayerPrefManager.GetBusStopNum("LEVEL "+(i+1).ToString()); n++)
                    {
                        GameObject busStopImage = (GameObject)Instantiate(Resources.Load("Prefabs/busStopImage"));
                        busStopImage.transform.SetParent(levelButton.transform.GetChild(2));

                    }
                    // Colours the first GetBusStopReach markers cyan; for a level with 4 stops and
                    // a reach of 2, four images are made and children 0 and 1 turn cyan. The reach
                    // must not exceed the stop count, because GetChild(n) needs a marker at every
                    // index it visits.
                    for (int n = 0; n < PlayerPrefManager.GetBusStopReach("LEVEL "+(i+1).ToString()); n++)
                    {
                        levelButton.transform.GetChild(2).GetChild(n).GetComponent<Image>().color = Color.cyan;


                    }
                }
                else if(PlayerPrefManager.GetBusStopNum("LEVEL "+(i+1).ToString()) < 0)
                {
                    GameObject keyImage = (GameObject)Instantiate(Resources.Load("Prefabs/keyImage"));
                    keyImage.transform.SetParent(levelButton.transform.GetChild(2));
                    // A reach of 0 leaves the key uncoloured; continue is the last step of the
                    // loop body, so it skips only the colour change.
                    if (PlayerPrefManager.GetBusStopReach("LEVEL "+(i+1).ToString()) == 0)
                    {
                        continue;
                    }
                    else
                    {
                        keyImage.GetComponent<Image>().color = Color.yellow;
                    }

                }
                else
                {
                    // Zero stops: a single flag, turned white once the reach is nonzero.
                    GameObject flagImage = (GameObject)Instantiate(Resources.Load("Prefabs/flagImage"));
                    flagImage.transform.SetParent(levelButton.transform.GetChild(2));
                    if (PlayerPrefManager.GetBusStopReach("LEVEL "+(i+1).ToString()) == 0)
                    {
                        continue;
                    }
                    else
                    {
                        flagImage.GetComponent<Image>().color = Color.white;
                    }
                
                }
            }
        }
    }
    /// <summary>
    /// Returns the zero-based index of the first locked level, which equals the number of unlocked
    /// levels before it: with LEVEL 1 and 2 unlocked and LEVEL 3 locked it returns 2. It also
    /// returns 0 when every level is unlocked or the count is zero, so 0 alone cannot tell a locked
    /// first level from a fully unlocked list.
    /// </summary>
    public int CheckUnlockLevelUpTo()
    {
        for(int i=0; i < PlayerPrefManager.GetNumOfLevel(); i++)
        {
            if (!PlayerPrefManager.LevelIsUnlocked("LEVEL " + (i + 1).ToString()))
            {
                return i;
            }
               
        }
        return 0;
    }

    /// <summary>
    /// Only the first locked level in order can be bought here, never one further down the list.
    /// </summary>
    public void PressUnlockButton()
    {
        int UnlockLevelUpto = CheckUnlockLevelUpTo();
        if (UnlockLevelUpto < PlayerPrefManager.GetNumOfLevel())
        {
            
            // Reached both when every level is unlocked and when LEVEL 1 itself is locked; in
            // either case the unlock button is switched off instead of offering a purchase.
            if (UnlockLevelUpto == 0)
            {
                buttonUnlock.interactable = false;
            }
            else {
                coinRequiredToUnlock = PlayerPrefManager.GetCoinRequired("LEVEL " + (UnlockLevelUpto + 1)); //比如说已经解锁了1则，就要解锁2关所以要+1
                // A cost equal to the balance is allowed; only a strictly larger cost shows the
                // no-money panel.
                if (coinRequiredToUnlock > PlayerPrefManager.GetCoinNum())
                {
                    ShowUpNoMoneyPanel();

                }
                else
                {
                    // Converts the zero-based index to the level number used in names, so index 2
                    // becomes level 3, matching the LEVEL 3 price read above.
                    levelToUnlock = UnlockLevelUpto+1;
                    ShowUpLevelUnlockPanel();
                }

            }
        }
        else
        {
            // When there is at least one level, CheckUnlockLevelUpTo always returns less than the
            // count, so this branch runs only when the count is zero or less.
            buttonUnlock.interactable = false;
        }
    }

    /// <summary>
    /// Fills the confirm dialog from the fields PressUnlockButton just set and shows the price as a
    /// negative number, so a cost of 150 reads -150.
    /// </summary>
    void ShowUpLevelUnlockPanel()
    {
        levelToUnlockText.text = "LEVEL " + levelToUnlock;
        coinToUnlockText.text= "-" + coinRequiredToUnlock;
        levelUnlockPanel.SetActive(true);
        
    }
    /// <summary>
    /// Cancelling only closes the dialog; the shared fields keep their values until the next
    /// PressUnlockButton.
    /// </summary>
    public void PressNoUnlockButton()
    {
        levelUnlockPanel.SetActive(false);
    }
    public void PressYesUnlockButton()
    {
        // Deducts by adding the negated price. The balance was compared in PressUnlockButton, not
        // here, so this depends on that call coming first.
        PlayerPrefManager.AddCoin(-coinRequiredToUnlock);
        PlayerPrefManager.UnlockedLevel("LEVEL " + levelToUnlock);
        levelUnlockPanel.SetActive(false);
        if (isSoundOn)
        {
            defaultSound.PlayOneShot(buyCarSuccessSound);
        }
        // Refreshes the shown balance and pulses the coin icon, then rebuilds the grid so the
        // newly unlocked button loses its lock overlay.
        CheckCoinNum();
        UpdateAllLevelButton();
        
    }

    //Update All level buttons
    void UpdateAllLevelButton()
    {
        // Destroy is deferred to the end of the frame, so it does not disturb this loop, and the
        // old buttons remain alongside the new ones until then.
        foreach (Transform child in levelPanel.transform)
        {
            Destroy(child.gameObject);
        }
        CreatLevelPanelButtons();
    }
    void CheckScreenOrientation()
    {
    }
    /// <summary>
    /// Writes the balance at once and starts the heartBeat pulse, which StopCoinImageBeat ends
    /// three seconds later.
    /// </summary>
    void CheckCoinNum()
    {
        coinNumText.text = PlayerPrefManager.GetCoinNum().ToString();
        coinImage.GetComponent<Animator>().SetBool("heartBeat", true);
        // Invoke finds the method by this name string, so renaming StopCoinImageBeat would leave
        // the pulse running with no compile error.
        Invoke("StopCoinImageBeat", 3f);
    }
    void StopCoinImageBeat()
    {
        coinImage.GetComponent<Animator>().SetBool("heartBeat", false);
    }
    /// <summary>
    /// Shows a vehicle by prefab name: it positions the wheels for that name, spawns
    /// Resources/Prefabs/&lt;name&gt;, parents the model to QCarChosen and lifts the parent. Each
    /// call adds another model and raises QCarChosen a further 3 units, and earlier models are not
    /// removed here.
    /// </summary>
    public void InstanitateCarObject(string busName)
    {
        UpdateWheelPosition(busName);
        choosenBusObject = (GameObject)Instantiate(Resources.Load("Prefabs/"+busName));
        // Assigning parent keeps the model's world position, so it starts where the prefab placed
        // it and then moves with its parent.
        choosenBusObject.transform.parent = QCarChosen.transform;
        RaiseCarUp();
    }

    void RaiseCarUp()
    {
        // Translate defaults to the object's own axes, so this lifts QCarChosen 3 units along its
        // local up, which matches world up only while it is unrotated.
        QCarChosen.transform.Translate(Vector3.up * 3);
    }

    /// <summary>
    /// Shows the warning with its sound and hides it after 1.5 seconds; a second press within that
    /// window schedules a second hide, and the first one to fire closes the panel.
    /// </summary>
    void ShowUpNoMoneyPanel()
    {
        noMoneyPanel.SetActive(true);
        if (isSoundOn)
        {
            defaultSound.PlayOneShot(noMoneySound);
        }
        Invoke("DeactivateNoMoneyPanel", 1.5f);
    }
    void DeactivateNoMoneyPanel()
    {
        noMoneyPanel.SetActive(false);
    }

    /// <summary>
    /// Only opens the reward panel; coins are granted when PressGetCoinButton is called.
    /// </summary>
    public void PressRewardFilmButton()
    {
        seenFilmPanel.SetActive(true);
    }

    /// <summary>
    /// Adds coinNum to the balance at once but updates the shown number only when
    /// AddCoinStopCoinImageBeat runs two seconds later, so the text lags the stored value during
    /// the pulse. A negative coinNum would be deducted the same way.
    /// </summary>
    public void PressGetCoinButton(int coinNum)
    {
        seenFilmPanel.SetActive(false);
        if (isSoundOn)
        {
            defaultSound.PlayOneShot(buyCarSuccessSound);
        }
        PlayerPrefManager.AddCoin(coinNum);

        coinImage.GetComponent<Animator>().SetBool("heartBeat", true);
        Invoke("AddCoinStopCoinImageBeat", 2f);
    }
    /// <summary>
    /// Shared end of both reward pulses: it brings the text up to the current balance and stops the
    /// animation.
    /// </summary>
    void AddCoinStopCoinImageBeat()
    {
        coinNumText.text = PlayerPrefManager.GetCoinNum().ToString();
        coinImage.GetComponent<Animator>().SetBool("heartBeat", false);
    }

    /// <summary>
    /// Grants 300 coins and records the claim, so Start keeps the button hidden on later visits;
    /// the same delayed text update as in PressGetCoinButton follows.
    /// </summary>
    public void PressOneOffPresentButton()
    {
        oneOffPresentButton.SetActive(false);
        if (isSoundOn)
        {
            defaultSound.PlayOneShot(buyCarSuccessSound);
        }
        PlayerPrefManager.AddCoin(300);
        PlayerPrefManager.GotOneOffPresent();
        
        coinImage.GetComponent<Animator>().SetBool("heartBeat", true);
        Invoke("AddCoinStopCoinImageBeat", 2f);
    }
    /// <summary>
    /// Places the wheel objects for a vehicle prefab name. Every layout puts the wheels at x =
    /// -1.53 and 1.53 with y = 0 and differs only in z. The four QbusNowBodySelect layouts enable
    /// the middle pair at z = -1.78 with the last pair at -3.07. All the others hide the middle
    /// pair and set only the front and last axles; QbusJumboDaimlerSelect5, for example, uses z =
    /// 1.332 and -2.41. A name with no case changes nothing, so the wheels keep the previous
    /// layout, including a middle pair hidden earlier.
    /// </summary>
    void UpdateWheelPosition(string busName)
    {
        
        switch (busName)
        {
            case "QbusNowBodySelect1a":
                //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0,  1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(true);
                rearRight.SetActive(true);
                rearLeft.transform.position = new Vector3(-1.53f, 0, -1.78f);
                rearRight.transform.position = new Vector3(1.53f, 0, -1.78f);
                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0,-3.07f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -3.07f);
                break;
            case "QbusNowBodySelect6d":
                //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(true);
                rearRight.SetActive(true);
                rearLeft.transform.position = new Vector3(-1.53f, 0, -1.78f);
                rearRight.transform.position = new Vector3(1.53f, 0, -1.78f);
                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -3.07f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -3.07f);
                break;
            case "QbusNowBodySelect15":
                //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(true);
                rearRight.SetActive(true);
                rearLeft.transform.position = new Vector3(-1.53f, 0, -1.78f);
                rearRight.transform.position = new Vector3(1.53f, 0, -1.78f);
                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -3.07f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -3.07f);
                break;
            case "QbusNowBodySelect70":
                //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(true);
                rearRight.SetActive(true);
                rearLeft.transform.position = new Vector3(-1.53f, 0, -1.78f);
                rearRight.transform.position = new Vector3(1.53f, 0, -1.78f);
                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -3.07f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -3.07f);
                break;
            // Two-axle layout: the middle wheels are hidden and the rearmost pair moves forward to
            // z = -2.03.
            case "QbusVictoryTwoBodySelect36":
                //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -2.03f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -2.03f);
                break;
            case "QbusVictoryTwoBodySelect5c":
                //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -2.03f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -2.03f);
                break;
            case "QbusVictoryTwoBodySelect7":
                //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -2.03f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -2.03f);
                break;
            case "QbusVictoryTwoBodySelect9":
                //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -2.03f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -2.03f);
                break;
           case "QbusVictoryTwoBodySelect36b":
                //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -2.03f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -2.03f);
                break;
            case "QbusVictoryTwoBodySelect68":
                //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -2.03f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -2.03f);
                break;

            case "QbusVictoryTwoBodySelect93":
                //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -2.03f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -2.03f);
                break;
            case "QbusJumboDaimlerSelect5":
                //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.332f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.332f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -2.41f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -2.41f);
                break;
            case "QbusJumboDaimlerSelect2":
                //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.332f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.332f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -2.41f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -2.41f);
                break;
            case "QbusJumboDaimlerSelect2e":
                //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.332f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.332f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -2.41f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -2.41f);
                break;
            case "QbusDaimlerASelectTopLess":
                //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -3.07f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -3.07f);
                break;
            case "QbusDaimlerASelect9":
                //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -3.07f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -3.07f);
                break;
            case "QbusDaimlerASelect6":
                //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -3.07f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -3.07f);
                break;
            case "QbusDaimlerASelect5k":
                //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -3.07f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -3.07f);
                break;
            case "QbusRoutemasterAEC":
             //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -3.15f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -3.15f);
                break;
            case "QtruckVolk":
             //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -2.45f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -2.45f);
                break;
            case "QbusDaimlerASelect3c":
                //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -3.07f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -3.07f);

                
                break;
            //Car
            case "QtruckOnly":
                // These four cases set localPosition instead of position, so their values are
                // relative to each wheel's parent. They match the world-space cases only while
                // that parent sits at the origin without rotation or scale.
                rearLeft.SetActive(false);
                rearRight.SetActive(false);
                //LastOne
                rearLeftLast.transform.localPosition = new Vector3(-1.53f, 0, -2.63f);
                rearRightLast.transform.localPosition = new Vector3(1.53f, 0, -2.63f);
                //Front
                frontLeft.transform.localPosition = new Vector3(-1.53f, 0, 1.482f);
                frontRight.transform.localPosition = new Vector3(1.53f, 0, 1.482f);
                break;
            case "QtruckOldUDug":
                rearLeft.SetActive(false);
                rearRight.SetActive(false);
                //LastOne
                rearLeftLast.transform.localPosition = new Vector3(-1.53f, 0, -2.63f);
                rearRightLast.transform.localPosition = new Vector3(1.53f, 0, -2.63f);
                //Front
                frontLeft.transform.localPosition = new Vector3(-1.53f, 0, 1.482f);
                frontRight.transform.localPosition = new Vector3(1.53f, 0, 1.482f);
                break;
            case "QbusJapanShort":
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.localPosition = new Vector3(-1.53f, 0, -2.45f);
                rearRightLast.transform.localPosition = new Vector3(1.53f, 0, -2.45f);
                 //Front
                frontLeft.transform.localPosition = new Vector3(-1.53f, 0, 1.482f);
                frontRight.transform.localPosition = new Vector3(1.53f, 0, 1.482f);
                
                break;
            case "QbusJapanShortPurple":
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.localPosition = new Vector3(-1.53f, 0, -2.45f);
                rearRightLast.transform.localPosition = new Vector3(1.53f, 0, -2.45f);

                //Front
                frontLeft.transform.localPosition = new Vector3(-1.53f, 0, 1.482f);
                frontRight.transform.localPosition = new Vector3(1.53f, 0, 1.482f);

                break;
            case "QbusJapanLong":
                 //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.332f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.332f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -1.6f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -1.6f);
                break;
            case "QbusTaiwan":
                //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -2.55f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -2.55f);
                break;
            case "QbusAlbion56":
                  //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -3.07f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -3.07f);
                break;
            case "QbusAlbion3b":
                    //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -3.07f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -3.07f);
                break;
            case "QbusGuyArabFiveBlue":
                    //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -3.07f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -3.07f);
                break;
            case "QbusGuyArabFiveRed":
                    //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -3.07f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -3.07f);
                break;
            case "QbusTripGreen":
                    //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -3.07f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -3.07f);
                break;
            case "QbusTripRed":
                    //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -3.07f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -3.07f);
                break;
            case "QbusTripBlue":
                    //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -3.07f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -3.07f);
                break;
            case "QcarBeetleVWRed":
                    //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -2.52f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -2.52f);
                break;
            case "QbusDaimlerLeyland":
                    //Front
                frontLeft.transform.position = new Vector3(-1.53f, 0, 1.45f);
                frontRight.transform.position = new Vector3(1.53f, 0, 1.45f);
                //MidRear
                rearLeft.SetActive(false);
                rearRight.SetActive(false);

                //LastOne
                rearLeftLast.transform.position = new Vector3(-1.53f, 0, -2.29f);
                rearRightLast.transform.position = new Vector3(1.53f, 0, -2.29f);
                break;
            default:
                break;
            

        }
    }
    /// <summary>
    /// Runs every frame: it spins the loading icon once a level is chosen and maps Escape, which
    /// Unity also raises for the Android back button, to PressBackButton.
    /// </summary>
    void Update()
    {
        if (isRotate)
        {
            // Scaling by deltaTime keeps the spin at rotateSpeed degrees per second whatever the
            // frame rate.
            circularRectComponent.Rotate(0f, 0f, rotateSpeed * Time.deltaTime);
        }

        //Add system back key
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PressBackButton();
        }
    }
    /// <summary>
    /// Public so the flag can be refreshed after the setting changes; it copies
    /// PlayerPrefManager.CheckSound into isSoundOn.
    /// </summary>
    public void CheckSound()
    {
        if (PlayerPrefManager.CheckSound())
        {
            isSoundOn = true;
        }
        else
        {
            isSoundOn = false;
        }
    }
    public void PressBackButton()
    {
        // The scene is loaded by name, so it must be in the build settings under exactly this
        // name.
        SceneManager.LoadScene("SelectCarScene");
    }
    /// <summary>
    /// Starts leaving for a level: it plays the AudioSource's own clip, writes 5000 into the motor
    /// field of QCarChosen's CarControllerSelect, shows the spinning loader and schedules the scene
    /// load. Each press starts its own LoadLevel coroutine.
    /// </summary>
    public void PressLevelButton(string level)
    {
        if (isSoundOn)
        {
            // Play uses the clip assigned on the AudioSource, unlike the PlayOneShot calls
            // elsewhere, and restarts it if it is already playing.
            defaultSound.Play();
        }
        //Accelerate bus
        QCarChosen.GetComponent<CarControllerSelect>().motor = 5000;
        StartCoroutine(LoadLevel(level));
        // Turning the bar off and on in the same frame runs OnDisable and then OnEnable on its
        // components, which repeats any enable-time behaviour they have.
        topBar.SetActive(false);
        topBar.SetActive(true);
        circularLoadingImagePanel.SetActive(true);
        isRotate = true;
    }
    /// <summary>
    /// The wait uses scaled time, which is why Start resets a zero Time.timeScale. The level string
    /// must name a scene in the build settings.
    /// </summary>
    public IEnumerator LoadLevel(string level)
    {
        yield return new WaitForSeconds(4);
        SceneManager.LoadScene(level);
    }



}
