/*
 * Runs the vehicle selection screen. It reads the stored pool of bus names, per-index lock flags
 * and prices from PlayerPrefManager, and shows one bus prefab at a time under QCarForSelect. The
 * player can cycle left or right with wrap-around, buy a locked bus with coins, or pick an
 * unlocked one to drive. busShownName and currentSelectBusPlace together track which pool entry is
 * on screen, and every car change routes through CheckLockStatusDotColorPrice to keep the dots,
 * lock button and selection button in step. Many steps are chained with Invoke timers: buttons
 * hide for 1.7 seconds after each change, the purchase animation runs in three timed stages, and
 * choosing a car loads SelectLevelScene four seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;

/// <summary>
/// Start and the button handlers use the public fields directly, so each one must be assigned in
/// the Inspector before the scene runs.
/// </summary>
public class SelectCarManager : MonoBehaviour {


	/// <summary>
	/// Name of the bus on display. The switch methods search the pool for this exact string to find
	/// its neighbour, so it has to match a pool entry.
	/// </summary>
	private string busShownName;
	public GameObject QCarForSelect;
	/// <summary>
	/// The instantiated prefab for the shown bus. Start, ReloadSelectCar and both switch methods
	/// destroy it before creating the next one.
	/// </summary>
	private GameObject choosenBusObject;


	public GameObject directionalLight;
	public GameObject spotLight;
	/// <summary>
	/// Activated in Start so this wheel object is visible under the display car.
	/// </summary>
	public GameObject Wheel;//勾引用
    /// <summary>
    /// Degrees per second for the loading icon, applied as rotateSpeed * Time.deltaTime in Update.
    /// At 60 fps, 400 gives about 6.67 degrees per frame.
    /// </summary>
    public float rotateSpeed = 400f;
	[SerializeField]
	private string[] busSelectionPoolNames;
    /// <summary>
    /// Parallel to busSelectionPoolNames: entry i holds PlayerPrefManager.GetBusLockStatus(i).
    /// CheckBusisLock treats only 1 as unlocked.
    /// </summary>
    private int[] busSelectionPoolLockStatus;//0是没买，1是买了
	
    /// <summary>
    /// Parallel to busSelectionPoolNames and used only for the price text. BuyCarButton asks
    /// PlayerPrefManager for the price again instead of reading this array.
    /// </summary>
    private int[] busSelectionPoolPrices;
	//bus进下的4个轮子位置
	public GameObject frontLeft;
	public GameObject frontRight;
	public GameObject rearLeft;
	public GameObject rearRight;

	//倒数第二个轮子头
	public GameObject rearLeftLast;
	public GameObject rearRightLast;

	public Button buttonChangeSelectionLeft;
	public Button buttonChangeSelectionRight;
    public Button selectionButton;//选择按钮，除非买车否则留这个按钮
    /// <summary>
    /// Hidden and shown together with the two arrow buttons, so the dot row cannot be used during
    /// the 1.7 second lockout.
    /// </summary>
    public Button dotBottonUnder;//下面的两个点
    public  GameObject freeCameraControl;
	public GameObject freeLookCamera;
	public GameObject mainCamera;


	public GameObject topBar;
	private RectTransform topBarRectTrans;

    //锁，花钱买车的所有图标
    public Button lockButton;
    public Text priceText;//下面的文字
	public Text priceTextShadow;//下面的价钱的影子
    public Image lockImage;
	public Image coinFlyingImage;
	/// <summary>
	/// Drives the flying-coin animation through its "GoAway" bool in UpdateLockImage and
	/// UpdateLockImageStepTwo.
	/// </summary>
	private Animator coinFlyingAnimator;//动画
    //左上角转来转去的图标
    public GameObject circularRotatingImagePanel;
    public GameObject circularRotatingIconWhole;
	public GameObject circularRotatingIcon;
	/// <summary>
	/// Cached in Start and rotated in Update while isRotate is true.
	/// </summary>
	private RectTransform circularRectComponent;//转的icon的组件
	/// <summary>
	/// Set true only in PressSelectionButton, and nothing here sets it back, so the icon keeps
	/// spinning until the next scene loads.
	/// </summary>
	bool isRotate=false;

    //左上角钱的样子
    public Image coinImage;
    public Text coinNumText;
    [SerializeField]
    private int currentSelectBusPlace;//记录现在选择的界面上是池子里的第几个
    public GameObject dotImageGroup;//那一小排显示白点的东西
    /// <summary>
    /// Shown by ShowUpNoMoneyPanel and hidden 1.5 seconds later by DeactivateNoMoneyPanel.
    /// </summary>
    public GameObject noMoneyPanel;//没有钱钱过1.5秒后消失
	public AudioClip noMoneySound;//没钱的声音
	public AudioClip buyCarSuccessSound;//买车成功的声音
	public GameObject seenFilmPanel;//label看了电影的panel
	/// <summary>
	/// Start hides it for good once PlayerPrefManager reports the present as taken.
	/// </summary>
	public GameObject oneOffPresentButton;//用户能一次拿300钻奖励
	public GameObject exitPanel;

	//声音部分
	private AudioSource defaultSound;//背景音乐
	public GameObject soundImageButton;
	public Sprite soundOnImage;
	public Sprite soundOffImage;
	/// <summary>
	/// Mirrors the stored sound preference and is refreshed by CheckSound. Every sound call in this
	/// class checks it first.
	/// </summary>
	private bool isSoundOn;
	public GameObject backgroundMusic;





	// Use this for initialization
	void Start () {
		//timeScale<0的话就勾出来，不然下面的时间就没法调整
		if (Time.timeScale <= 0) {
			// Invoke delays and Time.deltaTime both follow the time scale. At 0, the delayed
			// ActivateButtons and the other timed steps would never fire, so the scale is restored
			// to 1.
			Time.timeScale = 1;
		}

		//激活声音
		defaultSound=this.gameObject.GetComponent<AudioSource> ();
        topBarRectTrans = topBar.GetComponent<RectTransform> ();
		// The last stored choice. It is checked against the pool below and replaced if absent.
		busShownName = PlayerPrefManager.GetBusUsedName ();

		//勾选上轮子
		Wheel.SetActive (true);

		//BusSelectionNamePool这个是一个池子，池子里面存了用户能买的公车名字，从这个池子里取出来展示
		busSelectionPoolNames = PlayerPrefManager.GetBusSelectionPool();

		//加载公交车解锁状态这个池子,无论是1还是0，数组中的编号和本身车辆编号是一样的
        //这句话的作用是为方便展示解了锁的汽车，因为如果乱序的话就会出现可能车的编号在解锁，但是却显示没有解锁的可能
		busSelectionPoolLockStatus = new int[busSelectionPoolNames.Length];
		//0是锁了，1是解了锁
		for (int i = 0; i < busSelectionPoolNames.Length; i++) {
			// Lock flags and prices are fetched by pool position, so the pool order must match the
			// numbering PlayerPrefManager uses for each bus.
			busSelectionPoolLockStatus [i] = PlayerPrefManager.GetBusLockStatus(i);
		}

		//加载公交车价格，一一对应busname池子里的车辆
		busSelectionPoolPrices=new int[busSelectionPoolNames.Length];
		for (int i = 0; i < busSelectionPoolNames.Length; i++) {
			// Same indexing as the lock flags: price i belongs to busSelectionPoolNames[i].
			busSelectionPoolPrices [i] = PlayerPrefManager.GetBusPrice (i);
		}

		//获取左上角旋转物体的组件
		circularRectComponent=circularRotatingIcon.GetComponent<RectTransform>();

		//查看转着转着的icon是否消失
		circularRotatingImagePanel.SetActive (false);


		//检查左上角的money数
		CheckCoinNum ();

		//扩增下面的小白点
		for (int i = 0; i < busSelectionPoolNames.Length; i++) {
			// One dot per pool entry, appended as a child in pool order. ChangeDotImageColor
			// reaches them with GetChild(i), so any other child placed earlier under dotImageGroup
			// would shift every index.
			GameObject go = Instantiate (Resources.Load ("Prefabs/dotImage")) as GameObject;

			//把go放入dot的父列下面
			go.transform.SetParent (dotImageGroup.transform);
		}


		//判断用户上次选择的车辆是否在车辆池子里
		if (CheckBusAvailable ()) {
			//从车辆池子中选取上一次用户选择的汽车
			ShowSelectCar ();
		} else {
			//如果不在，则默认初始为QbusVictoryTwoBodySelect5c
			busShownName="QbusVictoryTwoBodySelect5c";
			// ShowSelectCar instantiates only names found in the pool, so this fallback must
			// itself be a pool entry for any car to appear.
			ShowSelectCar();
		}

		// Applied after the car is created, the same as in every later car change.
		RaiseCarUp ();

		//因为要播放进场的动画，所以要让用户不能乱点，有的按钮先不出现，看不到
		DeactivateButtons();
		// Keeps the arrows and dots hidden and the selection button unclickable while the entrance
		// plays. DeactivateButtons runs first, so the timer always restores them.
		Invoke ("ActivateButtons", 1.7f);
        //没钱panel显示
        noMoneyPanel.SetActive (false);
		// Cached here for UpdateLockImage and UpdateLockImageStepTwo, which run only after a
		// successful purchase.
		coinFlyingAnimator=coinFlyingImage.GetComponent<Animator> ();
		seenFilmPanel.SetActive (false);//播放视频未开始时，是假的

		//获得了一次奖励的用户，永远看不到一次奖励的按钮
		if (PlayerPrefManager.isOneOffPresentGot () == true) {
			// GotOneOffPresent is stored when the present is taken, so the button stays hidden in
			// every later visit.
			oneOffPresentButton.SetActive (false);
		} else {
			oneOffPresentButton.SetActive (true);
		}

		exitPanel.SetActive (false);

		//检查声音
		CheckSound();
		// Must follow CheckSound, because isSoundOn is false until CheckSound sets it.
		if (isSoundOn == true) {
			defaultSound.Play ();
		}



    }

	/// <summary>
	/// Rebuilds the display from the stored used-bus name without the pool check that Start makes.
	/// If that name is not in the pool, the old car is destroyed and ShowSelectCar creates nothing.
	/// </summary>
	public void ReloadSelectCar()
	{
		DeactivateButtons();
		Invoke ("ActivateButtons", 1.7f);
		busShownName = PlayerPrefManager.GetBusUsedName();
        Destroy(choosenBusObject);
		ShowSelectCar ();
		RaiseCarUp ();

		if (isSoundOn == true) {
			defaultSound.Play ();
		}

		Invoke ("ActivateButtons", 1.7f);
	}


	//判断用户上次选择的车辆是否在车辆池子里
	private bool CheckBusAvailable()
	{
		// Linear scan with exact, case-sensitive string equality. An empty pool returns false,
		// which sends Start to the fallback name.
		foreach (string busSelection in busSelectionPoolNames) 
		{
			if (busShownName == busSelection) 
			{
				return true;
            }
		}

		return false;
	}

	//检查左上角的coin数
    private void CheckCoinNum()
    {
        // Refreshes the text at once, then shakes the coin for 3 seconds. Pending Invokes are not
        // cancelled, so calls at t=0 and t=2 set the flag at both times, and the first timer
        // clears it at t=3.
        coinNumText.text = PlayerPrefManager.GetCoinNum().ToString();
        //硬币左右晃
        coinImage.GetComponent<Animator>().SetBool("heartBeat", true);
        Invoke("StopCoinImageBeat", 3f);
    }

    /// <summary>
    /// Target of the string Invoke in CheckCoinNum, so renaming it stops the shake from ever
    /// ending.
    /// </summary>
    private void StopCoinImageBeat()
    {
        coinImage.GetComponent<Animator>().SetBool("heartBeat", false);
    }

    /// <summary>
    /// The loop counter equals the pool index of the match. Scanning stops at the first match, so
    /// with duplicate names the first index is used, and with no match nothing is shown or updated.
    /// </summary>
    public void ShowSelectCar()
	{
		int count = 0;
		foreach(string busSelection in busSelectionPoolNames)
		{
			if (busSelection == busShownName) 
			{
				InstanitateCarObject (busShownName);
				CheckLockStatusDotColorPrice (count);
				break;
			}
			count++;
		}
	}

	/// <summary>
	/// Wheel anchors are placed before the prefab is created. The prefab is loaded from Resources
	/// at "Prefabs/" + busName, so a name without a matching prefab gives Instantiate a null and
	/// the call throws.
	/// </summary>
	public void InstanitateCarObject(string busName)
	{
		UpdateWheelPosition (busName);
		choosenBusObject=Instantiate (Resources.Load("Prefabs/"+busName)) as GameObject;
		// Assigning transform.parent keeps the world position the prefab spawned at, and from then
		// on the car moves with QCarForSelect.
		choosenBusObject.transform.parent = QCarForSelect.transform;
	}


	/// <summary>
	/// Hands the display car to driving. It switches to the main camera, gives CarControllerSelect
	/// a motor value of 5000, stores busShownName as the used bus, and leaves four seconds before
	/// the level-select scene loads.
	/// </summary>
	public void PressSelectionButton()
	{

		mainCamera.SetActive (true);
		freeLookCamera.SetActive (false);
		QCarForSelect.GetComponent<CarControllerSelect> ().motor = 5000;//给车一个初动力
		DeactivateButtons ();
		// Destroyed rather than deactivated, so CheckSound can no longer toggle this object within
		// this scene.
		Destroy (backgroundMusic);
		PlayerPrefManager.SetBusUsed(busShownName);
		freeCameraControl.SetActive (false);



        // Called by name through Invoke, so renaming LoadLevelScene silently stops the scene
        // change.
        Invoke("LoadLevelScene", 4f);

		//避免在selectScene中点击按钮，变白
		topBar.SetActive (false);
		topBar.SetActive (true);

        //左上角旋转物体显示出来开转
        circularRotatingImagePanel.SetActive (true);
		isRotate = true;

		//取消虚拟摇杆,test和selectCar是同一个，所以留和虚拟宣发有关的代码
		// remove all of the old input switches.
		if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.AxisExists ("Mouse Y")) {
			UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.UnRegisterVirtualAxis ("Mouse Y");
		}
		if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.AxisExists ("Mouse X")) {
			UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.UnRegisterVirtualAxis ("Mouse X");
		}

    }


    /// <summary>
    /// Advances one pool entry with wrap-around. For example, with 5 names and index 4 shown, the
    /// next shown is index 0. The current car is destroyed before the search, so a busShownName
    /// missing from the pool leaves no car on display.
    /// </summary>
    public void SwitchOptionRight()
    {
        Destroy(choosenBusObject);
        if (isSoundOn == true) {
			defaultSound.Play ();
		}

        //让用户有停顿时间看hd渲染的效果，在这个时间段里不能留游客乱点
        DeactivateButtons();
        Invoke("ActivateButtons", 1.7f);

        for (int i = 0; i < busSelectionPoolNames.Length; i++) {
			if (busSelectionPoolNames [i] == busShownName) {
				//如果还有下一个
				if (i + 1 < busSelectionPoolNames.Length) {
					busShownName = busSelectionPoolNames [i + 1];
					InstanitateCarObject (busSelectionPoolNames [i + 1]);
					// Each switch raises QCarForSelect again after the new car is created.
					RaiseCarUp ();
					CheckLockStatusDotColorPrice (i + 1);
				}
				//已经右滑到最后一个，跳到第一个
				else {
					busShownName = busSelectionPoolNames [0];
					InstanitateCarObject (busSelectionPoolNames [0]);
					RaiseCarUp ();
					CheckLockStatusDotColorPrice (0);
				}

				break;
			}
		}
	}

	/// <summary>
	/// Mirror of SwitchOptionRight: index 0 wraps to Length-1. Because it scans from the end,
	/// duplicate names are matched at their last occurrence here and at their first when moving
	/// right.
	/// </summary>
	public void SwitchOptionLeft()
	{
        Destroy(choosenBusObject);
        if (isSoundOn == true) {
			defaultSound.Play ();
		}


        //让用户有停顿时间看hd渲染的效果，在这个时间段里不能留游客乱点
        DeactivateButtons();
        Invoke("ActivateButtons", 1.7f);

        for (int i = busSelectionPoolNames.Length-1; i >= 0; i--) {
			if (busSelectionPoolNames [i] == busShownName) {
				//如果还有上一个
				if (i - 1 >= 0) {
					busShownName = busSelectionPoolNames [i - 1];
					InstanitateCarObject (busSelectionPoolNames [i - 1]);
					RaiseCarUp ();
					CheckLockStatusDotColorPrice (i-1);
				}
				//已经左滑到第一个，跳到最后一个
				else {
					busShownName = busSelectionPoolNames [busSelectionPoolNames.Length-1];
					InstanitateCarObject (busSelectionPoolNames [busSelectionPoolNames.Length-1]);
					RaiseCarUp ();
					CheckLockStatusDotColorPrice (busSelectionPoolNames.Length-1);
				}

				break;
			}
		}

	}

	//检查车辆是否解锁，将选择键，锁，和价钱进行更新
	private void CheckLockStatusDotColorPrice(int place)
	{
		//将place进行更新，置为当前正在显示的车辆在池子里的位置
		currentSelectBusPlace=place;

		//dot颜色变化
		ChangeDotImageColor(place);

		//if this bus is locked or not
		if (CheckBusisLock (place)) 
		{
			//没解锁
			lockButton.gameObject.SetActive(true);
			// Turned back on here because BuyCarButton disables it while a purchase or the
			// no-money panel is running. Locked cars show the lock and price and hide the
			// selection button, and unlocked cars do the reverse.
			lockButton.interactable=true;
			//把lock的粉红打开
			lockImage.gameObject.SetActive(true);
			//显示价格
			ShowBusPrice(place);
			//关掉选择按钮
			selectionButton.gameObject.SetActive(false);
		}
		else 
		{
			//解锁了
			lockButton.gameObject.SetActive(false);
			//把lock的粉红关掉
			lockImage.gameObject.SetActive(false);
			//打开选择按钮
			selectionButton.gameObject.SetActive(true);
		}


	}


	/// <summary>
	/// Any stored value other than 1 counts as locked. place must be a valid pool index, or the
	/// array access throws.
	/// </summary>
	private bool CheckBusisLock(int place)
	{
		if (busSelectionPoolLockStatus [place] == 1) {
			//已解锁
			return false;
		} 

		//未解锁
		return true;
	}




	//更新dot的颜色
	private void ChangeDotImageColor(int place)
	{
		// Every dot is recoloured on each call. The selected dot is red if locked and green if
		// unlocked, and other dots are white if locked and grey if unlocked. For example, with 3
		// cars, place 1 and only car 0 owned, the dots become grey, red and white.
		for (int i = 0; i < busSelectionPoolNames.Length; i++) {
			//不是选择的dot
			if (i != place) {
				if (CheckBusisLock (i)) {
					dotImageGroup.transform.GetChild (i).GetComponent<Image> ().color = Color.white;
				} else {
					dotImageGroup.transform.GetChild (i).GetComponent<Image> ().color = Color.grey;
				}
			}
			//是选择的dot
			else {
				if (CheckBusisLock (i)) {
					dotImageGroup.transform.GetChild (i).GetComponent<Image> ().color = Color.red;
				} else {
					dotImageGroup.transform.GetChild (i).GetComponent<Image> ().color = Color.green;
				}
			}
		}
	}

	//显示公交车价格
	private void ShowBusPrice(int place)
	{
		// The same string goes to both texts, so the shadow always matches the price.
		priceText.text = busSelectionPoolPrices [place].ToString();
		priceTextShadow.text = busSelectionPoolPrices [place].ToString();
	}

	//按下买车之后要判断钱够不够。够了要有动画
	public void BuyCarButton()
	{
		// Blocks repeat presses during the purchase. DeactivateNoMoneyPanel turns it back on after
		// a failure, and UpdateLockImageStepThree hides the button after a success.
		lockButton.interactable = false;

		//得到播放器现有币数
		int nowCoinNum=PlayerPrefManager.GetCoinNum();

		// An equal balance is enough to buy. For example, 500 coins against a price of 500
		// succeeds and leaves 0.
		if (nowCoinNum < PlayerPrefManager.GetBusPrice( currentSelectBusPlace))
        {
            // Refreshes the balance and shakes the coin as feedback alongside the no-money panel.
            CheckCoinNum();
            ShowUpNoMoneyPanel();
        }
		else {
			//买车成功的声音
			if (isSoundOn == true) {
				defaultSound.PlayOneShot (buyCarSuccessSound);
			}
		    //扣钱
			PlayerPrefManager.AddCoin (-PlayerPrefManager.GetBusPrice (currentSelectBusPlace));
		    //重查每辆汽车是否被解锁
			PlayerPrefManager.UnlockBus(currentSelectBusPlace);
			// After UnlockBus the whole lock array is re-read from storage, so CheckBusisLock and
			// ChangeDotImageColor see the new state. The lock image and buttons change only at the
			// end of the animation, two seconds later.
			busSelectionPoolLockStatus = new int[busSelectionPoolNames.Length];
			//0是锁了，1是解了锁
			for (int i = 0; i < busSelectionPoolNames.Length; i++) {
				busSelectionPoolLockStatus [i] = PlayerPrefManager.GetBusLockStatus(i);
			}
			//产生美好的动画
			UpdateLockImage();

			//汽车购买成功，钱减掉了，刷新一下左上角的币数
			CheckCoinNum();

		}
    }
	//让购买成功之后的硬币动起来，移动出屏幕之外
	private void UpdateLockImage()
	{
		// First of three timed stages. The coin animates away for 1.5 seconds, stays hidden for
		// 0.5 seconds, and is restored at 2.0 seconds.
		coinFlyingAnimator.SetBool ("GoAway", true);
		Invoke ("UpdateLockImageStepTwo", 1.5f);
	}

	//将硬币消失，同时更改dot以及把按钮选择上
	private void UpdateLockImageStepTwo()
	{
		// Clearing the bool lets the Animator leave the fly-away state before the image is made
		// visible again in step three.
		coinFlyingAnimator.SetBool ("GoAway", false);
		//设置透明度0
		coinFlyingImage.color = new Color (1, 1, 1, 0);
		Invoke ("UpdateLockImageStepThree", 0.5f);
	}

	//将硬币恢复原位，为下一次移动做准备，同时更改dot以及把按钮选择上
	private void UpdateLockImageStepThree()
	{
		//设置回1
		coinFlyingImage.color=new Color(1,1,1,1);
		//把lock的粉红关掉
		lockImage.gameObject.SetActive(false);
		// Uses currentSelectBusPlace as it stands when this step runs, not when the purchase
		// started.
		ChangeDotImageColor (currentSelectBusPlace);
		lockButton.gameObject.SetActive (false);
		selectionButton.gameObject.SetActive (true);

	}

    //没钱动画时间
    private void ShowUpNoMoneyPanel()
    {
        // The panel and sound are feedback only. No coins or lock flags change on this path.
        noMoneyPanel.SetActive (true);
		//声音
		if (isSoundOn == true) {
			defaultSound.PlayOneShot (noMoneySound);
		}
		Invoke ("DeactivateNoMoneyPanel", 1.5f);
	}

	private void DeactivateNoMoneyPanel()
	{
		noMoneyPanel.SetActive (false);
		// Only now is the lock button clickable again, 1.5 seconds after the failed attempt.
		lockButton.interactable = true;
	}

	//点击了播放电影之后
	public void PressRewardFilmButton()
	{
		// Shows the reward panel, whose button later calls PressGetCoinButton.
		seenFilmPanel.SetActive (true);
	}

	//点击了播放电影label获得钻
	public void PressGetCoinButton(int coinNum)
	{
		// coinNum comes from the UI event's argument. The coins are stored at once, but the
		// balance text updates only when AddCoinStopCoinImageBeat runs 2 seconds later.
		seenFilmPanel.SetActive (false);

		//声音
		if (isSoundOn == true) {
			defaultSound.PlayOneShot (buyCarSuccessSound);
		}

		//加钻
		PlayerPrefManager.AddCoin (coinNum);

		//硬币左右晃
		coinImage.GetComponent<Animator>().SetBool("heartBeat", true);
		// AddCoinStopCoinImageBeat both stops the shake and writes the new balance to the text.
		Invoke("AddCoinStopCoinImageBeat", 2f);

	}

	//加硬币只后硬币还得晃
	private void AddCoinStopCoinImageBeat()
	{
		// Reads the balance from storage, so it shows the total after any coin changes made during
		// the 2 second wait.
		coinNumText.text = PlayerPrefManager.GetCoinNum().ToString();
		coinImage.GetComponent<Animator>().SetBool("heartBeat", false);
	}

	//点击一次拿300label之后
	public void PressOneOffPresentButton()
	{
		// The button is hidden before the 300 coins are added, and GotOneOffPresent stores the
		// claim so Start keeps it hidden on later visits.
		oneOffPresentButton.SetActive (false);

		//声音
		if (isSoundOn == true) {
			defaultSound.PlayOneShot (buyCarSuccessSound);
		}

		//加300钻
		PlayerPrefManager.AddCoin (300);
		//将用户奖励置为true
		PlayerPrefManager.GotOneOffPresent();


		//硬币左右晃
		coinImage.GetComponent<Animator>().SetBool("heartBeat", true);
		// Same delayed text refresh as in PressGetCoinButton.
		Invoke("AddCoinStopCoinImageBeat", 2f);
	}



	private void RaiseCarUp()
	{
		// Translate works in local space by default and adds to the current position, so each call
		// lifts the car 3 more units. After Start and two switches, QCarForSelect sits 9 units
		// above where it began.
		QCarForSelect.transform.Translate (Vector3.up * 3);
	}

    /// <summary>
    /// Restores the arrows and dots and makes the selection button clickable. Whether that button
    /// is visible is left to CheckLockStatusDotColorPrice.
    /// </summary>
    private void ActivateButtons() {

        buttonChangeSelectionLeft.gameObject.SetActive(true);
        buttonChangeSelectionRight.gameObject.SetActive(true);
        dotBottonUnder.gameObject.SetActive (true);
        selectionButton.interactable = true;
    }

    private void DeactivateButtons()
    {
        // The selection button stays visible but cannot be clicked, and the lock button is not
        // touched here.
        buttonChangeSelectionLeft.gameObject.SetActive(false);
        buttonChangeSelectionRight.gameObject.SetActive(false);
        dotBottonUnder.gameObject.SetActive (false);

        selectionButton.interactable = false;

    }



	/// <summary>
	/// Places the wheel anchors to fit each prefab. Across all cases the x values are ±1.53 and y
	/// is 0, so only the z values differ. Names with no case fall through to default, which leaves
	/// the previous car's positions and rear-pair visibility in place.
	/// </summary>
	private void UpdateWheelPosition(string busName)
	{
		switch (busName) 
		{
		// This case and the three QbusNowBodySelect cases after it are the only ones that switch
		// the middle rear pair back on. Every other named case turns it off.
		case "QbusNowBodySelect1a":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(true);
			rearRight.SetActive(true);
			rearLeft.transform.position = new Vector3 (-1.53f ,0,-1.78f);
			rearRight.transform.position = new Vector3 (1.53f, 0, -1.78f);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-3.07f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-3.07f);
			break;
		case "QbusNowBodySelect6d":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(true);
			rearRight.SetActive(true);
			rearLeft.transform.position = new Vector3 (-1.53f ,0,-1.78f);
			rearRight.transform.position = new Vector3 (1.53f, 0, -1.78f);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-3.07f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-3.07f);
			break;
		case "QbusNowBodySelect15":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(true);
			rearRight.SetActive(true);
			rearLeft.transform.position = new Vector3 (-1.53f ,0,-1.78f);
			rearRight.transform.position = new Vector3 (1.53f, 0, -1.78f);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-3.07f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-3.07f);
			break;
		case "QbusNowBodySelect70":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(true);
			rearRight.SetActive(true);
			rearLeft.transform.position = new Vector3 (-1.53f ,0,-1.78f);
			rearRight.transform.position = new Vector3 (1.53f, 0, -1.78f);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-3.07f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-3.07f);
			break;
		// From here on, cases hide the middle pair and set only the front and rearmost pairs.
		case "QtruckVolk":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-2.45f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-2.45f);
			break;
		case "QbusVictoryTwoBodySelect36":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-2.03f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-2.03f);
			break;
		case "QbusVictoryTwoBodySelect5c":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-2.03f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-2.03f);
			break;
		case "QbusVictoryTwoBodySelect7":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-2.03f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-2.03f);
			break;
		case "QbusVictoryTwoBodySelect9":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-2.03f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-2.03f);
			break;
		case "QbusVictoryTwoBodySelect36b":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-2.03f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-2.03f);
			break;
		case "QbusVictoryTwoBodySelect68":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-2.03f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-2.03f);
			break;
		case "QbusVictoryTwoBodySelect93":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-2.03f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-2.03f);
			break;
		case "QbusJumboDaimlerSelect5":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.332f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.332f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-2.41f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-2.41f);
			break;
		case "QbusJumboDaimlerSelect2":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.332f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.332f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-2.41f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-2.41f);
			break;
		case "QbusJumboDaimlerSelect2e":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.332f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.332f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-2.41f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-2.41f);
			break;

		//4车daimler
		case "QbusDaimlerASelectTopLess":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-3.07f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-3.07f);
			break;
		case "QbusDaimlerASelect9":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-3.07f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-3.07f);
			break;
		case "QbusDaimlerASelect6":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-3.07f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-3.07f);
			break;
		case "QbusDaimlerASelect5k":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-3.07f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-3.07f);
			break;
		case "QbusRoutemasterAEC":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-3.15f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-3.15f);
			break;
		case "QbusDaimlerASelect3c":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-3.07f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-3.07f);
			break;
		case "QtruckOnly":
			// This case and the next three set localPosition, relative to each wheel's parent,
			// while the other cases set world position.
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.localPosition = new Vector3 (-1.53f ,0,-2.63f);
			rearRightLast.transform.localPosition = new Vector3 (1.53f,0,-2.63f);
			frontLeft.transform.localPosition = new Vector3 (-1.53f, 0, 1.482f);
			frontRight.transform.localPosition = new Vector3 (1.53f, 0, 1.482f);

			break;
		case "QtruckOldUDug":
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.localPosition = new Vector3 (-1.53f ,0,-2.63f);
			rearRightLast.transform.localPosition = new Vector3 (1.53f,0,-2.63f);
			frontLeft.transform.localPosition = new Vector3 (-1.53f ,0,1.482f);
			frontRight.transform.localPosition = new Vector3 (1.53f, 0, 1.482f);
			break;
		case "QbusJapanShort":
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.localPosition = new Vector3 (-1.53f ,0,-2.45f);
			rearRightLast.transform.localPosition = new Vector3 (1.53f,0,-2.45f);
			frontLeft.transform.localPosition = new Vector3 (-1.53f ,0,1.482f);
			frontRight.transform.localPosition = new Vector3 (1.53f, 0, 1.482f);
			break;
		case "QbusJapanShortPurple":
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.localPosition = new Vector3 (-1.53f ,0,-2.45f);
			rearRightLast.transform.localPosition = new Vector3 (1.53f,0,-2.45f);
			frontLeft.transform.localPosition = new Vector3 (-1.53f, 0, 1.482f);
			frontRight.transform.localPosition = new Vector3 (1.53f, 0, 1.482f);
			break;
		case "QbusJapanLong":
			frontLeft.transform.position = new Vector3 (-1.53f, 0, 1.332f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.332f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-1.6f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-1.6f);
			break;
		case "QbusTaiwan":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-2.55f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-2.55f);
			break;
		case "QbusAlbion56":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-3.07f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-3.07f);
			break;
		case "QbusAlbion3b":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-3.07f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-3.07f);
			break;
		case "QbusGuyArabFiveBlue":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-3.07f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-3.07f);
			break;
		case "QbusGuyArabFiveRed":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-3.07f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-3.07f);
			break;
		case "QbusTripGreen":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-3.07f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-3.07f);
			break;
		case "QbusTripRed":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-3.07f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-3.07f);
			break;
		case "QbusTripBlue":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-3.07f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-3.07f);
			break;
		case "QcarBeetleVWRed":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-2.52f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-2.52f);
			break;
		case "QbusDaimlerLeyland":
			frontLeft.transform.position = new Vector3 (-1.53f ,0,1.45f);
			frontRight.transform.position = new Vector3 (1.53f, 0, 1.45f);
			rearLeft.SetActive(false);
			rearRight.SetActive(false);
			rearLeftLast.transform.position = new Vector3 (-1.53f ,0,-2.29f);
			rearRightLast.transform.position = new Vector3 (1.53f,0,-2.29f);
			break;
		// An unknown name changes nothing, so the wheels stay where the previous car left them.
		default:
			break;
		}
	}

	// Update is called once per frame
	void Update () {

		//左上角旋转物体
		if (isRotate) {
			// Rotates around z, since the icon is a UI element facing the screen.
			circularRectComponent.Rotate (0, 0, rotateSpeed * Time.deltaTime);
		}

		//calculate the fov of camera based on the orientation of the device
		if (Screen.orientation == ScreenOrientation.Portrait) {
			// The field of view is reassigned every frame, so turning the device takes effect at
			// once. Only Portrait gets 47, and every other orientation gets 36. The camera must
			// sit two levels down, at GetChild(0).GetChild(0) of freeLookCamera.
			freeLookCamera.transform.GetChild (0).GetChild (0).gameObject.GetComponent<Camera> ().fieldOfView = 47;
		} else {
			freeLookCamera.transform.GetChild (0).GetChild (0).gameObject.GetComponent<Camera> ().fieldOfView = 36;
		}

		//用户按Escape进入退出界面
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape is also what Unity reports for the Android back button, so the back key opens
			// the exit panel.
			PressExitButton ();
		}

	}
	//播放背景声音
    #region chooseSound
	//提前调用声音信息
	public void CheckSound()
	{
		// Applies the stored preference to the icon sprite, isSoundOn and the backgroundMusic
		// object in one place. Start and PressSoundButton both rely on it to stay consistent.
		if (PlayerPrefManager.CheckSound () == true) {
			soundImageButton.GetComponent<Image>().overrideSprite=soundOnImage;
			//如果声音没开，就自动打开
			isSoundOn=true;
			backgroundMusic.SetActive (true);
		} else {
			soundImageButton.GetComponent<Image>().overrideSprite=soundOffImage;
			//声音关掉了
			isSoundOn=false;
			backgroundMusic.SetActive (false);

		}
	}

	//点击声音小按钮
	public void PressSoundButton()
	{
		//如果声音是调开的状态，就关掉
		if (PlayerPrefManager.CheckSound () == true) {
			// Only the stored flag is flipped here. CheckSound then applies it to the icon and
			// background music, but a clip already playing on defaultSound is not stopped.
			PlayerPrefManager.SetSoundOn (false);
		}
		//如果声音是关掉的状态，就打开
		else {
			PlayerPrefManager.SetSoundOn (true);
		}

		//声音花样更新，让商场立即更新声音的图标
		CheckSound();
	}
    #endregion
    #region 选择音乐
    //点击选择音乐按钮
    public void PressChoosenOneButton()
	{
        //重新加载汽车，播放音乐
		ReloadSelectCar ();
	}
    #endregion

    //点击了退出的大按钮
    public void PressExitButton()
	{
		//播放一个弹出panel
		exitPanel.SetActive(true);
	}

	//点击进入主Panel
	public void PressExitPanelYes()
	{
		// Goes straight to Application.Quit, with no save step in between.
		QuitGame();
	}

	//点击进入主Panel
	public void PressExitPanelNo()
	{
		// Hides the panel and leaves the rest of the screen as it was.
		exitPanel.SetActive(false);
	}



	private void QuitGame()
	{

		// Application.Quit has no effect in the Unity editor, so the app only exits in a built
		// player.
		Application.Quit();

	}

    //加载主游戏Scene
    public void LoadLevelScene()
    {
        // Loaded by name, so SelectLevelScene must be in the build's scene list.
        // PressSelectionButton reaches this method through a string Invoke.
        SceneManager.LoadScene("SelectLevelScene");
    }
}
