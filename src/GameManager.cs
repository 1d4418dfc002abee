/*
 * Runs one timed round. For each level it picks a grid size, places the button in a random cell,
 * tints the background, fades the button and starts a countdown. When time runs out it records the
 * level and shows game over plus an ad. nextLevel, replay and startGame all rebuild the round
 * through initGame, and Update handles pause, Escape and the per-frame countdown.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	private GlobalManager GlobalMgr;
	public GameObject menu_pause;
	public bool gamePaused = false;
	private int cellsLevel;
	private float cellHalf;
	public GameObject panel;
	public tk2dSprite panel1;
	public tk2dSprite panel2;
	public tk2dSprite panel3;
	public tk2dSprite panel4;
	public tk2dSlicedSprite _back;
	public GameObject gameButton;
	public Transform gui_top;
	private float startTime;
	private float leftTime;
	private tk2dTextMesh timeText;
	public bool gameStarted = false;
	private int level = 1;
	
	void Start () {
		GlobalMgr = GameObject.Find("GlobalManager").GetComponent<GlobalManager>();
	}
	
	public void nextLevel() {
		level++;
		initGame();
	}
	
	public void replay() {
		level = 1;
		initGame();
	}
	
	public void startGame() {
		level = 1;
		initGame();
	}
	
	public void initGame() {
		GlobalMgr.MenuMgr.hideGameOver();
		
		gameStarted = true;
		gamePaused = false;
		hidePause();
		
		// The grid side grows with level: level 1 gives a 2x2 grid, levels 4–5 give 5x5, and from
		// level 17 on it stays 9x9.
		if (level == 1) { cellsLevel = 2; }
		else if (level == 2) { cellsLevel = 3; }
		else if (level == 3) { cellsLevel = 4; }
		else if (level == 4 || level == 5) { cellsLevel = 5; }
		else if (level == 6 || level == 7) { cellsLevel = 6; }
		else if (level == 8 || level == 9 || level == 10) { cellsLevel = 7; }
		else if (level > 10 && level < 17) { cellsLevel = 8; }
		else { cellsLevel = 9; }
		
		panel1.SetSprite("net_"+(cellsLevel-1)+"_part");
		panel2.SetSprite("net_"+(cellsLevel-1)+"_part");
		panel3.SetSprite("net_"+(cellsLevel-1)+"_part");
		panel4.SetSprite("net_"+(cellsLevel-1)+"_part");
		
		setButtonPos();
		
		// Countdown seconds drop in steps, from 15 up to level 10 down to 3 past level 35.
		if (level <= 10) { startTime = 15f; }
		else if (level <= 20) { startTime = 10f; }
		else if (level <= 25) { startTime = 7f; }
		else if (level <= 35) { startTime = 5f; }
		else { startTime = 3f; }
		
		Color backColor = new Color(Random.Range(.15f,.44f),Random.Range(.15f,.44f),Random.Range(.15f,.44f),1);
		_back.color=backColor;
		
		// The button fades as level rises: level 1 gives 0.475 and level 10 gives 0.25. From level
		// 19 the value falls below 0.06 and is clamped there.
		float btnAlpha = 0.5f-(float)level/20*.5f;
		if (btnAlpha<0.06f)
		{
			btnAlpha=0.06f;
		}
		gameButton.GetComponent<tk2dSlicedSprite>().color=new Color(1f,1f,1f,btnAlpha);
		
		gui_top.Find("gui_left/text").GetComponent<tk2dTextMesh>().text=level.ToString();
		
		timeText = gui_top.Find("gui_middle/text").GetComponent<tk2dTextMesh>();
		timeText.text=startTime.ToString();
		leftTime = startTime;
	}
	
	private void setButtonPos() {
		// The 558-unit board is split into equal cells. With 3 cells, cellHalf is 93, so index 0
		// centres at -187 and index 2 at 185.
		cellHalf = 558f/cellsLevel*.5f;
		int row = Random.Range(0,cellsLevel);
		int col = Random.Range(0,cellsLevel);
		gameButton.transform.localPosition=new Vector3(-280+cellHalf+row*cellHalf*2, -280+cellHalf+col*cellHalf*2,gameButton.transform.localPosition.z);
		
		// A scale of 2/cellsLevel gives 1.0 on a 2x2 grid and 0.5 on a 4x4 grid.
		gameButton.transform.localScale=new Vector3(1f/cellsLevel*2,1f/cellsLevel*2,1);
	}
	
	public void switchPause() {
		if (gamePaused) { hidePause(); }
		else { showPause(); }
	}
	
	private void showPause() {
		gamePaused = true;
		panel.SetActive(false);
		menu_pause.SetActive(true);
	}
	
	private void hidePause() {
		gamePaused = false;
		panel.SetActive(true);
		menu_pause.SetActive(false);
	}
	
	private void updateGame() {
		leftTime-=Time.deltaTime;
		
		if (leftTime>0) {
			// The shown value is rounded, so 14.6 seconds displays as 15.
			timeText.text=Mathf.RoundToInt(leftTime).ToString();
		}
		else {
			GlobalMgr.levelReached = level;
			// Clearing gameStarted stops Update from calling this again, so game over fires once
			// per round.
			gameStarted=false;
			GlobalMgr.MenuMgr.showGameOver();
			GlobalMgr.storeMgr.showFullscreenAd();
		}
	}
	
	void Update () {
		// Escape toggles pause during a round; outside a round it opens the quit dialog.
		if(Input.GetKeyDown (KeyCode.Escape)) {
			if (gameStarted) {
				switchPause();
			}
			else {
				GlobalMgr.storeMgr.showQuitDialog();
			}
		}
		
		if (!gamePaused && gameStarted) {
			updateGame();
		}
	}
}
