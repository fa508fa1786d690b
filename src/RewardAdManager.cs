/*
 * Loads and shows a Google Mobile Ads rewarded video and turns the reward into a scene-specific
 * action. Start hooks the singleton ad's rewarded and closed events, reads the scene name and
 * requests the first ad. Each close requests the next ad, and OnDestroy unhooks the handlers. The
 * reward handler dispatches on the scene name to the matching manager on gameManager, and Update
 * shows forbiddenVideoImage over the button while no ad is loaded.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;
using Fabric.Answers;
using UnityEngine.SceneManagement;

public class RewardAdManager : MonoBehaviour
{
    private RewardBasedVideoAd rewardBasedVideo;
   
   
    public Image forbiddenVideoImage;
    public Button rewardVideoButton;
    public GameObject gameManager;
    [SerializeField]
    private string currentLevel;

    
    
   




    
    // Start is called before the first frame update
    void Start()
    {

        
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        // The ad object is a shared singleton, so these subscriptions are removed in OnDestroy;
        // otherwise its events would still call into a destroyed manager.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;



        //check current scene name to get request String on account type
        currentLevel = SceneManager.GetActiveScene().name;

        
        // Must follow the scene-name lookup, since the ad unit id chosen in RequestRewardedVideo
        // depends on currentLevel.
        RequestRewardedVideo();
    }


    private void RequestRewardedVideo()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/AAAAAAAAAA";
        
        // The two select scenes keep the first unit id; every other scene uses the second.
        if (currentLevel != "SelectCarScene" && currentLevel != "SelectLevelScene")
        {
            adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/BBBBBBBBBB";
        }



        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, adUnitId);

    }


    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {


        // Loading the next ad as soon as one closes keeps one ready for the next button press.
        RequestRewardedVideo();




    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        
        GoToLucyDrawAfterWatchVideo();
    }

    public void PressFreeCoinButton() {
        rewardBasedVideo.Show();

    }


    public void GoToLucyDrawAfterWatchVideo()
    {
        // Any scene other than the two select scenes falls to the default branch and calls
        // GetResurrect on GameManagerLevel.
        switch (currentLevel)
        {
            case "SelectCarScene":
                Answers.LogCustom("RewardVideo read SelectCarScene", null);
                gameManager.GetComponent<SelectCarManager>().PressRewardFilmButton();
                break;
            case "SelectLevelScene":
                Answers.LogCustom("RewardVideo read SelectLevelScene", null);
                gameManager.GetComponent<SelectLevelManager>().PressRewardFilmButton();
                break;
            default:
                Answers.LogCustom("RewardVideo read Resurrection", null);
                gameManager.GetComponent<GameManagerLevel>().GetResurrect();
                break;

        }

       
    }

   
    // Update is called once per frame
    void Update()
    {
        // The image is only updated while the button is visible; otherwise it is left as it was.
        if (rewardVideoButton.gameObject.activeSelf)
        {
            if (rewardBasedVideo.IsLoaded())
            {
                if (forbiddenVideoImage.gameObject.activeSelf)
                {
                    forbiddenVideoImage.gameObject.SetActive(false);
                }
            }
            else
            {
                if (!forbiddenVideoImage.gameObject.activeSelf)
                {
                    forbiddenVideoImage.gameObject.SetActive(true);
                }
            }
        }
    }

    void OnDestroy()
    {
        // unregister receive Admob SDK message when gameObject is destroyed
        rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
    }

}
