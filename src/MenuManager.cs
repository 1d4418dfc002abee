/*
 * Switches between the main, in-game and game-over screens, and starts or ends rounds through
 * GameManager. The game-over screen shows the reached level and animates one to five stars in
 * turn, each with a sound. It then pops in a rating word that shrinks from five times its size
 * while fading in.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour {
	private GlobalManager GlobalMgr;
	public GameObject menu_main;
	public GameObject menu_game;
	public GameObject menu_go;
	private Color splashTextColor = new Color(1f,1f,1f,1f);
	
	void Start () {
		GlobalMgr = GameObject.Find("GlobalManager").GetComponent<GlobalManager>();
		menu_game.SetActive(false);
		menu_go.SetActive(false);
		menu_main.SetActive(true);
	}
	
	public void startGame() {
		menu_game.SetActive(true);
		menu_main.SetActive(false);
		GlobalMgr.GameMgr.startGame();
	}
	
	public void exitToMenu() {
		menu_game.SetActive(false);
		menu_go.SetActive(false);
		menu_main.SetActive(true);
		// Clearing gameStarted stops the countdown and makes Escape open the quit dialog instead
		// of pausing.
		GlobalMgr.GameMgr.gameStarted=false;
	}
	
	public void showGameOver() {
		menu_game.SetActive(false);
		menu_go.SetActive(true);
		
		menu_go.transform.Find("go_level").GetComponent<tk2dTextMesh>().text=GlobalMgr.levelReached.ToString();
		
		int starsCount=1;
		
		// One star per ten levels: reaching level 23 gives 3 stars, and anything above 40 gives 5.
		if (GlobalMgr.levelReached<=10) { starsCount=1; }
		else if (GlobalMgr.levelReached<=20) { starsCount=2; }
		else if (GlobalMgr.levelReached<=30) { starsCount=3; }
		else if (GlobalMgr.levelReached<=40) { starsCount=4; }
		else { starsCount=5; }

		for(int a = 0; a<5; a++) {
			Transform star_ok = menu_go.transform.Find("star_"+(a+1)).Find("star_ok");
			if (a+1<=starsCount) {
				star_ok.gameObject.SetActive(true);

				star_ok.localScale=new Vector3(0,0,0);
				// Delays are staggered by 0.25 s per star, so star 3 starts at 0.75 s, and each
				// star plays its sound when its tween starts.
				Holoville.HOTween.HOTween.To(star_ok, 0.4f, new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(1f,1f,1f)).Ease(Holoville.HOTween.EaseType.EaseOutQuart).Delay(0.25f*(a+1)).OnStart(this.playStarSound));
			}
			else {
				star_ok.gameObject.SetActive(false);        
			}
		}
		
		Transform splashText = menu_go.transform.Find("splashText");
		
		if (starsCount==1) { splashText.GetComponent<tk2dTextMesh>().text = "FINE!"; }
		if (starsCount==2) { splashText.GetComponent<tk2dTextMesh>().text = "GOOD!"; }
		if (starsCount==3) { splashText.GetComponent<tk2dTextMesh>().text = "EXELLENT!"; }
		if (starsCount==4) { splashText.GetComponent<tk2dTextMesh>().text = "PERFECT!"; }
		if (starsCount==5) { splashText.GetComponent<tk2dTextMesh>().text = "UNBELIEVABLE!"; }

		splashText.localScale=new Vector3(5,5,5);
		// Alpha is zeroed for the invisible start colour, then set back to 1 so the same field
		// serves as the fade-in target.
		splashTextColor.a=0;
		splashText.GetComponent<tk2dTextMesh>().color=splashTextColor;
		splashTextColor.a=1;
		// The delay is 0.5 plus 0.25 per star: with 3 stars the word starts at 1.25 s, after the
		// last star's 0.4 s tween ends at 1.15 s.
		Holoville.HOTween.HOTween.To(splashText, 0.25f,new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(1f,1f,1f)).Ease(Holoville.HOTween.EaseType.Linear).Delay(0.5f+0.25f*starsCount).OnStart(GlobalMgr.SoundMgr.playAfterStars));
		Holoville.HOTween.HOTween.To(splashText.GetComponent<tk2dTextMesh>(), 0.25f,new Holoville.HOTween.TweenParms().Prop("color", splashTextColor).Ease(Holoville.HOTween.EaseType.Linear).Delay(0.5f+0.25f*starsCount));
	}
	
	private void playStarSound(){
		GlobalMgr.SoundMgr.playStar();
	}
	
	public void hideGameOver() {
		menu_game.SetActive(true);
		menu_go.SetActive(false);
	}
}
