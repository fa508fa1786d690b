/*
 * Drives the opening loading screen and seeds saved settings. Start initializes the ads SDK, logs
 * the device language and sets the corner logo by language. It then writes the bus pool, bus lock
 * states, bus prices, level locks, coin requirements and bus-stop counts through
 * PlayerPrefManager, reading each back into serialized arrays for inspection. Update glides the
 * camera toward a fixed point and spins a progress icon. Timers show the brand images after 10 s
 * and load the car selection scene after 14 s. The lock and reach helpers only create missing
 * keys, so unlocks already stored survive each run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using UnityEngine.UI;

public class LoadingPageManager : MonoBehaviour
{
    public GameObject mainCamera;
    /// <summary>
    /// Units per second along the straight path; at 0 the camera stays at its start position.
    /// </summary>
    public float cameraMovingSpeed = 0f;
    private Vector3 startPosition;
    private Vector3 endPosition;
    public GameObject currentObjectCameraLookAt;
    public GameObject BusCameraLookAt;

    public string[] busSelectionPoolNames;

    [SerializeField]
    private string[] busSelectionPoolNamesStored;
    [SerializeField]
    private int[] busSelectionPoolLockStatusStored;
    [SerializeField]
    private int[] busSelectionPoolPricesStored;

    [SerializeField]
    private bool[] levelisUnlockedAll;
    [SerializeField]
    private int[] levelRequiredCoinAll;

    [SerializeField]
    private int[] busStopNumLevelAll;
    [SerializeField]
    private int[] busStopReachLevelAll;

    public int numOfLevel;

    /// <summary>
    /// Distance from the start position to the end point, fixed in Start and used to turn distance
    /// covered into a 0-1 fraction.
    /// </summary>
    private float journeyLength;
    private float startTime;

    private bool isCameraMove = true;

    public GameObject circularRotatingIcon;
    public RectTransform circularRectComponent;
    public float rotateSpeed = 400f;
    public GameObject gameBrandCentreImage;
    public GameObject gameBrandGoImage;

    public GameObject gameBrandCornerContainer;
    public Sprite gameBrandCornerChi;
    public Sprite gameBrandCornerJap;

    private void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {
        // Initialize the Google Mobile Ads SDK.
        string appId = "YOUR_ADMOB_APP_ID";
        MobileAds.Initialize(appId);

        //camera moving checker establishment
        startPosition = mainCamera.transform.position;
        endPosition = new Vector3(-2.2f, 6.1f, 4.3f);
        journeyLength = Vector3.Distance(startPosition, endPosition);
        // Every Update measures elapsed time from this moment, so the glide starts when Start
        // runs.
        startTime = Time.time;
        // The scene change is timed, not tied to the camera arriving; with a low speed the glide
        // can still be running at 14 s.
        Invoke("LoadSelectCarScene", 14f);

        gameBrandCentreImage.SetActive(false);
        gameBrandGoImage.SetActive(false);
        Invoke("ShowUpGameBrand", 10f);

        PlayerPrefManager.CheckLanguage();
        // Sends the stored language name as a custom analytics event with no attributes.
        Fabric.Answers.Answers.LogCustom(PlayerPrefManager.GetLanguage(), null);
        Localize();

        /*
         * Bus Selection Pool Initialization
         */
        PlayerPrefManager.SetBusSelectionPool(busSelectionPoolNames);
        // Read back from storage, so the lengths of the bus arrays below follow the stored pool
        // size.
        busSelectionPoolNamesStored = PlayerPrefManager.GetBusSelectionPool();

        for (int i = 0; i < busSelectionPoolNamesStored.Length; i++)
        {
            // Writes 0 (locked) only for slots with no saved state, so buses unlocked earlier stay
            // unlocked.
            PlayerPrefManager.ResetBusLockStatus(i);
        }
        // This slot is set unlocked on every start, whatever was stored for it.
        PlayerPrefManager.UnlockBus(23);
        busSelectionPoolLockStatusStored = new int[busSelectionPoolNamesStored.Length];
        for (int i = 0; i < busSelectionPoolNamesStored.Length; i++)
        {
            busSelectionPoolLockStatusStored[i] = PlayerPrefManager.GetBusLockStatus(i);
        }

        for (int i = 0; i < busSelectionPoolNamesStored.Length; i++)
        {
            // Must run before SetBusPrices, which only writes slots whose key already exists;
            // slots created here start at 100.
            PlayerPrefManager.ResetBusPrice(i);
        }
        PlayerPrefManager.SetBusPrices(0, 100);
        PlayerPrefManager.SetBusPrices(1, 100);
        PlayerPrefManager.SetBusPrices(2, 100);
        PlayerPrefManager.SetBusPrices(3, 200);
        PlayerPrefManager.SetBusPrices(4, 100);
        PlayerPrefManager.SetBusPrices(5, 200);
        PlayerPrefManager.SetBusPrices(6, 1000);
        PlayerPrefManager.SetBusPrices(7, 300);
        PlayerPrefManager.SetBusPrices(8, 200);
        PlayerPrefManager.SetBusPrices(9, 200);
        PlayerPrefManager.SetBusPrices(10, 100);
        PlayerPrefManager.SetBusPrices(11, 200);
        PlayerPrefManager.SetBusPrices(12, 100);
        PlayerPrefManager.SetBusPrices(13, 100);
        PlayerPrefManager.SetBusPrices(14, 100);
        PlayerPrefManager.SetBusPrices(15, 500);
        PlayerPrefManager.SetBusPrices(16, 400);
        PlayerPrefManager.SetBusPrices(17, 400);
        PlayerPrefManager.SetBusPrices(18, 600);
        PlayerPrefManager.SetBusPrices(19, 300);
        PlayerPrefManager.SetBusPrices(20, 400);
        PlayerPrefManager.SetBusPrices(21, 300);
        PlayerPrefManager.SetBusPrices(22, 300);
        // Slot 23 gets no price here, so it keeps its stored value, which is 100 when the slot was
        // first created.
        PlayerPrefManager.SetBusPrices(24, 100);
        PlayerPrefManager.SetBusPrices(25, 100);
        busSelectionPoolPricesStored = new int[busSelectionPoolNamesStored.Length];
        for (int i = 0; i < busSelectionPoolNamesStored.Length; i++)
        {
            busSelectionPoolPricesStored[i] = PlayerPrefManager.GetBusPrice(i);
        }


        /*
         * Game Algorithm Set Up
         */
        PlayerPrefManager.setOneOffPresentGotVariable();


        //set the current level  
        PlayerPrefManager.SetNumOfLevel(numOfLevel);

        for (int i = 0; i < numOfLevel; i++)
        {
            // Marks the level locked only if it has no saved state; level keys run "LEVEL 1" to
            // "LEVEL n".
            PlayerPrefManager.LockedLevel("LEVEL " + (i + 1));
        }
        PlayerPrefManager.UnlockedLevel("LEVEL 1");//Level 1 need to be automatically unlocked at beginning.
        levelisUnlockedAll = new bool[numOfLevel];
        for (int i = 0; i < numOfLevel; i++)
        {
            levelisUnlockedAll[i] = PlayerPrefManager.LevelIsUnlocked("LEVEL " + (i + 1));
        }

        //set the required coin for different level 
        int[] levelRequirement = new int[numOfLevel];
        int coinStep = 50;
        for (int i = 0; i < numOfLevel; i++)
        {
            // Linear requirement: level 1 needs 0 coins, level 2 needs 50, level 3 needs 100.
            levelRequirement[i] = coinStep * i;
        }
        for (int i = 0; i < numOfLevel; i++)
        {
            PlayerPrefManager.SetCoinRequired("LEVEL " + (i + 1), levelRequirement[i]);
        }
        levelRequiredCoinAll = new int[numOfLevel];
        for (int i = 0; i < numOfLevel; i++)
        {
            levelRequiredCoinAll[i] = PlayerPrefManager.GetCoinRequired("LEVEL " + (i + 1));
        }



        //set the number of BusStops for different levels
        int[] numOfStopsPerLevel = { 1, 1, 1, -1, 2, 3, 2, 0, 3, 2, 4, -1, 0, -1, 4, 0 };
        for (int i = 0; i < numOfLevel; i++)
        {
            // Values are taken from the 16-entry table by level index and are rewritten on every
            // start.
            PlayerPrefManager.SetBusStopNum("LEVEL " + (i + 1), numOfStopsPerLevel[i]);
        }
        busStopNumLevelAll = new int[numOfLevel];
        for (int i = 0; i < numOfLevel; i++)
        {
            busStopNumLevelAll[i] = PlayerPrefManager.GetBusStopNum("LEVEL " + (i + 1));
        }

        //initialize the previously reached number of BusStops
        for (int i = 0; i < numOfLevel; i++)
        {
            // SetBusStopReach never lowers a stored value, so this creates the key at 0 on the
            // first run and keeps any higher count reached since.
            PlayerPrefManager.SetBusStopReach("LEVEL " + (i + 1), 0);
        }
        busStopReachLevelAll = new int[numOfLevel];
        for (int i = 0; i < numOfLevel; i++)
        {
            busStopReachLevelAll[i] = PlayerPrefManager.GetBusStopReach("LEVEL " + (i + 1));
        }

        /*
         * the circular rotating icon under the image
         */
        circularRectComponent = circularRotatingIcon.GetComponent<RectTransform>(); //get the coponent which we want to rotate
    }

    // Update is called once per frame
    void Update()
    {
        if (isCameraMove)
        {
            float distCover = (Time.time - startTime) * cameraMovingSpeed;
            // Example: speed 2 and journeyLength 10 give 0.5 after 2.5 s and 1 after 5 s.
            float fractionOfJourney = distCover / journeyLength;
            // Vector3.Lerp clamps the fraction to 0-1. Once the fraction reaches 1, the position
            // equals endPosition exactly and the check below ends the glide.
            mainCamera.transform.position = Vector3.Lerp(startPosition, endPosition, fractionOfJourney);
            if (mainCamera.transform.position == endPosition)
            {
                isCameraMove = false;
            }
        }
            // Runs every frame, including after the camera stops. The component is fetched at the
            // end of Start, which Unity runs before the first Update.
            circularRectComponent.Rotate(0, 0, rotateSpeed * Time.deltaTime); //start the rotating circular icon
    }

    public void LoadSelectCarScene()
    {
        SceneManager.LoadScene("SelectCarScene");
    }

    /// <summary>
    /// Called by the 10 s Invoke in Start; both images were hidden earlier in Start.
    /// </summary>
    private void ShowUpGameBrand()
    {
        gameBrandCentreImage.SetActive(true);
        gameBrandGoImage.SetActive(true);
    }

    private void Localize()
    {
        // Language names are the SystemLanguage enum names stored by CheckLanguage. The three
        // Chinese variants share one sprite, and any other language keeps the sprite set in the
        // scene.
        switch (PlayerPrefManager.GetLanguage())
        {
            case "ChineseTraditional":
                {
                    gameBrandCornerContainer.GetComponent<Image>().sprite = gameBrandCornerChi;
                    break;
                }
            case "Chinese":
                {
                    gameBrandCornerContainer.GetComponent<Image>().sprite = gameBrandCornerChi;
                    break;
                }
            case "ChineseSimplified":
                {
                    gameBrandCornerContainer.GetComponent<Image>().sprite = gameBrandCornerChi;
                    break;
                }
            case "Japanese":
                {
                    gameBrandCornerContainer.GetComponent<Image>().sprite = gameBrandCornerJap;
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

}
