/*
 * Acts as the shared hub: it finds the game, menu and sound managers by object name and the store
 * on its own object, and other scripts reach each other through these fields. It also wraps the
 * Facebook SDK to share the reached level and send invites. Each frame it turns screen touches
 * into messages sent to every collider under each finger.
 */
using UnityEngine;

public class GlobalManager : MonoBehaviour {
	public GameManager GameMgr;
	public MenuManager MenuMgr;
	public SoundManager SoundMgr;
	public StoreManager storeMgr;
	public int levelReached;
	
	void Awake () {
		// This runs in Awake so the references exist before other components' Start methods look
		// up this object and use them.
		GameMgr = GameObject.Find("GameManager").GetComponent<GameManager>();
		MenuMgr = GameObject.Find("MenuManager").GetComponent<MenuManager>();
		SoundMgr = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		storeMgr = GetComponent<StoreManager>();
	}
	
	void Start () {
		FB.Init(SetInit, OnHideUnity);
	}
	
	private void SetInit() {
		Debug.Log("FB SetInit");
		
		if(FB.IsLoggedIn) {
			Debug.Log("FB Already logged in");
		}
	}
	
	private void OnHideUnity(bool isGameShown) {
	}
	
	/// <summary>
	/// When logged out, it asks for login, and LoginCallbackShare retries sharing only if login
	/// succeeded; a failed login ends there.
	/// </summary>
	public void FB_share() {
		if(FB.IsLoggedIn) {
			// GameManager sets levelReached at game over.
			var showText = "I just tapped "+levelReached+" tiles! Can you beat it?";
			FB.Feed(
				string.Empty,
				"http://www.sylelia.example/tap_the_tile.html",
				"Checkout my Tap The Tile greatness!",
				showText,
				string.Empty,
				"http://sylelia.example/promo_images/tap_the_tile/tap_the_tile_256x256.png",
				string.Empty,
				string.Empty
				,string.Empty
				,string.Empty
				, null
				,null
			);
		} else {
			FB.Login("email,publish_actions", LoginCallbackShare);
		}
	}
	public void FB_invite() {
		if(FB.IsLoggedIn) {
			FB.AppRequest(
				"Tap The Tile is awesome! Check it out.",
				null,
				null,
				null,
				null,
				"",
				"Play Tap The Tile with me!",
				appRequestCallback
			);
		} else {
			// This follows the same login-then-retry path as sharing, through LoginCallbackInvite.
			FB.Login("email,publish_actions", LoginCallbackInvite);
		}
	}
	
	void appRequestCallback(FBResult result) {
		Debug.Log("appRequestCallback");
	}
	
	void LoginCallbackShare(FBResult result) {
		if(FB.IsLoggedIn) FB_share();
	}
	
	void LoginCallbackInvite(FBResult result) {
		if(FB.IsLoggedIn) FB_invite();
	}
	
	public void FB_logout() {
		if(FB.IsLoggedIn) {
			FB.Logout();
		}
	}
	
	void sendTouchMessage (RaycastHit hit, int touchIndex)
	{
		// Each touch phase maps to its own message name; DontRequireReceiver lets colliders
		// without a matching handler ignore it.
		if (Input.touches[touchIndex].phase == TouchPhase.Began)
			hit.collider.SendMessage ("OnMouseDownHit", touchIndex, SendMessageOptions.DontRequireReceiver);
		if (Input.touches[touchIndex].phase == TouchPhase.Ended)
			hit.collider.SendMessage ("OnMouseUpHit", touchIndex, SendMessageOptions.DontRequireReceiver);    
		if (Input.touches[touchIndex].phase == TouchPhase.Canceled)
			hit.collider.SendMessage ("OnMouseCanceledHit", touchIndex, SendMessageOptions.DontRequireReceiver); 
		if (Input.touches[touchIndex].phase == TouchPhase.Moved)
			hit.collider.SendMessage ("OnMouseMovedHit", touchIndex, SendMessageOptions.DontRequireReceiver); 
		if (Input.touches[touchIndex].phase == TouchPhase.Stationary)
			hit.collider.SendMessage ("OnMouseStationaryHit", touchIndex, SendMessageOptions.DontRequireReceiver); 
	}
	
	void Update () {
		if (Input.touchCount > 0)
			for (var touchIndex = 0; touchIndex < Input.touchCount; touchIndex++) {
				Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.touches [touchIndex].position.x, Input.touches [touchIndex].position.y, 0));
				// RaycastAll means every collider along the ray gets the message, not just the
				// nearest.
				RaycastHit[] hits = Physics.RaycastAll(ray);
				foreach (RaycastHit hit in hits) {
					sendTouchMessage(hit, touchIndex);
				}
			}
	}
}
