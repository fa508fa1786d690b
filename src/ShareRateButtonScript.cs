/*
 * ShareBtnPress picks the localized message, shows CanvasShareObj and starts a coroutine that
 * captures the screen and, outside the editor, opens the Android share chooser with the image and
 * text; isProcessing blocks a second share until the coroutine hides the panel. The other handlers
 * open fixed store or web links.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;
using System;

public class ShareRateButtonScript : MonoBehaviour {

	public GameObject CanvasShareObj;
	/// <summary>
	/// Set and cleared by ShareScreenshot; taps while it is true are ignored.
	/// </summary>
	bool isProcessing = false;
	bool isFocus = false;

	string sharingText = "Share with you this funny game! \nhttps://play.google.com/store/apps/details?id=com.norlafen.racengonew";

	public void ShareBtnPress()
	{
		if (!isProcessing) 
		{
			CheckLanguage ();
			CanvasShareObj.SetActive (true);
			StartCoroutine (ShareScreenshot ());
		}
	}

	IEnumerator ShareScreenshot()
	{
		isProcessing = true;
		// Lets the just-activated panel render before the capture.
		yield return new WaitForEndOfFrame();

		// Supersize 2 doubles the resolution; on device the relative name is saved under
		// persistentDataPath, matching destination below.
		ScreenCapture.CaptureScreenshot("screenshot.png",2);
		string destination = Path.Combine(Application.persistentDataPath, "screenshot.png");

		// Realtime, so a zero timeScale cannot stall it; gives the file time to be written before
		// it is shared.
		yield return new WaitForSecondsRealtime(0.3f);

		// In the editor only the capture and the panel hiding run.
		if (!Application.isEditor)
		{
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", new object[0]);
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), sharingText);
			intentObject.Call<AndroidJavaObject>("setType", "image/png");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			// The one-second wait below keeps the panel up while the chooser opens.
			AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share with you this funny game");
			currentActivity.Call("startActivity", chooser);

			yield return new WaitForSecondsRealtime(1.0f);
		}

		CanvasShareObj.SetActive (false);
		isProcessing = false;
	}

	private void OnApplicationFocus(bool focus)
	{
		isFocus = focus;
	}

	public void RateUs()
	{
		Application.OpenURL ("market://details?id=com.norlafen.racengonew");
	}

	public void PressMoreGame()
	{
		Application.OpenURL ("market://search?q=NorlaFen games");
	}

	public void PressPrivacyPolicy()
	{
		Application.OpenURL ("https://jaltetro1.github.io/index.html");
	}

	public void PressFacebook()
	{
		Application.OpenURL("fb://page/537485046398645");
	}

	void CheckLanguage()
	{
		switch (PlayerPrefManager.GetLanguage ())
		{
		case "ChineseTraditional":
			sharingText = "與您分享這個好玩巴士遊戲! \nhttps://play.google.com/store/apps/details?id=com.norlafen.racengonew&hl=zh-HK";
			break;
		case "Chinese":
			sharingText = "與您分享這個好玩巴士遊戲! \nhttps://play.google.com/store/apps/details?id=com.norlafen.racengonew&hl=zh-HK";
			break;
		case "ChineseSimplified":
			sharingText = "與您分享這個好玩巴士遊戲! \nhttps://play.google.com/store/apps/details?id=com.norlafen.racengonew&hl=zh-HK";
			break;
		case "Japanese":
			sharingText = "あなたとこの面白いゲームを共有する! \nhttps://play.google.com/store/apps/details?id=com.norlafen.racengonew&hl=ja";
			break;
		// Resetting to English here means switching back from a listed language restores the
		// English text.
		default:
			sharingText = "Share with you this funny game! \nhttps://play.google.com/store/apps/details?id=com.norlafen.racengonew";
			break;
		}
	}
}
