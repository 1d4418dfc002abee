/*
 * Bridges to the Android activity for fullscreen ads and the quit dialog, and opens the store
 * search page. It also raises CustomAction with an action name and quits the app on request. Calls
 * into the activity happen only on Android.
 */
using UnityEngine;
using System;

public class StoreManager : MonoBehaviour {
	public static event EventHandler CustomAction;
	private GlobalManager GlobalMgr;
	private AndroidJavaClass _ActivityClass;
	public AndroidJavaObject _ActivityObject;
	
	//--CONFIG--
	private int fullscreenRequests = 5; //first ad will be shown on game over
	//--CONFIG END--
	
	void Start () {
		Debug.Log("StoreManager Start");
		GlobalMgr = GetComponent<GlobalManager>();
		if(Application.platform == RuntimePlatform.Android) {
			Debug.Log("init Activity");
			// Gets the running activity from the Unity player class; elsewhere _ActivityObject
			// stays null, and the platform checks below keep it from being used.
			_ActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			_ActivityObject = _ActivityClass.GetStatic<AndroidJavaObject>("currentActivity");
			Debug.Log("init Activity end");
		}
	}
	
	public void showFullscreenAd() {
		fullscreenRequests++;
		// The counter starts at 5, so the first call reaches 6 and shows an ad. After the reset,
		// an ad shows on every third call.
		if (fullscreenRequests>=3) {
			if(Application.platform == RuntimePlatform.Android) {
				_ActivityObject.Call("chartboostShowAd");
			}
			fullscreenRequests = 0;
		}
	}
	
	public void showQuitDialog() {
		if(Application.platform == RuntimePlatform.Android) {
			_ActivityObject.Call("quitDialog");
		}
	}
	
	public void showMoreGames() {
		Application.OpenURL("market://search?q=pub:Caltarix+Bridefen");
	}
	
	public void wp8customAction(string _action) {
		if (CustomAction != null) CustomAction(this, new PurchaseEventArgs { neededAction = _action });
	}
	
	/// <summary>
	/// Both quit methods ignore message and end the application.
	/// </summary>
	public static void gameQuitStatic(string message) {
		Debug.Log("Quit Received");
		Application.Quit();
	}
	
	public void gameQuit(string message) {
		Debug.Log("Quit Received");
		Application.Quit();
	}
}
