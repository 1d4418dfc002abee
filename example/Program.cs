// The host's part: loads the scene that the scripts expect, then runs typed commands on the player
// loop at 30 frames a second and prints what the screen shows after each.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// One frame's time step; every Player.Frame call here uses it, so a wait of one second runs 30
/// frames.
/// </summary>
public static class Program {
	const float frame = 1f / 30;
	static GameManager game;
	static MenuManager menu;

	static void Main() {
		Console.WriteLine(load());
		string line;
		// Stops at end of input or once Application.Quit has set Player.quit, which a gameQuit
		// message sent to GlobalManager can cause.
		while (!Player.quit && (line = Console.ReadLine()) != null) {
			Console.WriteLine(run(line));
		}
	}

	public static string load() {
		// Clear empties the scene and input first, so load can run again for a fresh game, as each
		// test does.
		Player.Clear();
		GameObject global = add("GlobalManager", null);
		global.AddComponent<GlobalManager>();
		global.AddComponent<StoreManager>();
		game = add("GameManager", null).AddComponent<GameManager>();
		menu = add("MenuManager", null).AddComponent<MenuManager>();
		GameObject sound = add("SoundManager", null);
		sound.AddComponent<AudioSource>();
		SoundManager soundMgr = sound.AddComponent<SoundManager>();
		// Each public AudioClip field of SoundManager gets a clip named after the field, so
		// playing it prints that name, such as play clickTile.
		foreach (FieldInfo clip in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip))) {
			clip.SetValue(soundMgr, new AudioClip { name = clip.Name });
		}
		add("short", sound).AddComponent<AudioSource>();

		// Names here are the ones run and screen look up by Find; x,y offsets are local positions,
		// which tap coordinates hit directly.
		menu.menu_main = add("menu_main", null);
		add("game_name", menu.menu_main).AddComponent<GameNameAnim>();
		button("btn_play", menu.menu_main, 0, -100).AddComponent<Drigalo>();
		button("btn_more", menu.menu_main, 0, -300);

		menu.menu_game = add("menu_game", null);
		game._back = add("back", menu.menu_game).AddComponent<tk2dSlicedSprite>();
		GameObject top = add("gui_top", menu.menu_game, 0, 420);
		game.gui_top = top.transform;
		add("text", add("gui_left", top)).AddComponent<tk2dTextMesh>();
		add("text", add("gui_middle", top)).AddComponent<tk2dTextMesh>();
		button("btn_pause", top, 250, 0);
		game.panel = add("panel", menu.menu_game);
		game.panel1 = add("panel1", game.panel).AddComponent<tk2dSprite>();
		game.panel2 = add("panel2", game.panel).AddComponent<tk2dSprite>();
		game.panel3 = add("panel3", game.panel).AddComponent<tk2dSprite>();
		game.panel4 = add("panel4", game.panel).AddComponent<tk2dSprite>();
		game.gameButton = add("button", game.panel);
		game.gameButton.AddComponent<tk2dSlicedSprite>();
		// The tile's collider is 279 wide; screen reports it times the tile's lossy scale, so a
		// scale of two thirds reads 186.
		game.gameButton.AddComponent<BoxCollider>().size = new Vector3(279, 279, 1);
		game.gameButton.AddComponent<Buttons>();
		game.menu_pause = add("menu_pause", menu.menu_game);
		button("btn_resume", game.menu_pause, 0, 100);
		button("btn_main", game.menu_pause, 0, -100);

		menu.menu_go = add("menu_go", null);
		add("go_level", menu.menu_go).AddComponent<tk2dTextMesh>();
		add("splashText", menu.menu_go).AddComponent<tk2dTextMesh>();
		for (int i = 0; i < 5; i++) {
			add("star_ok", add("star_" + (i + 1), menu.menu_go, -300 + 150 * i, 200));
		}
		button("btn_replay", menu.menu_go, 0, -250);
		button("btn_share", menu.menu_go, -150, -400);
		button("btn_invite", menu.menu_go, 150, -400);
		button("btn_main", menu.menu_go, 0, -550);

		// One frame runs Awake, Start and the first Update of every active script, so the returned
		// screen already shows the state after startup.
		Player.Frame(frame);
		return screen();
	}

	static GameObject add(string name, GameObject parent, float x = 0, float y = 0) {
		GameObject o = new GameObject(name);
		if (parent != null) o.transform.parent = parent.transform;
		o.transform.localPosition = new Vector3(x, y, 0);
		return o;
	}

	static GameObject button(string name, GameObject parent, float x, float y) {
		GameObject o = add(name, parent, x, y);
		o.AddComponent<Buttons>();
		// A tap hits a button when it lands within 100 across and 50 up or down of its world
		// position, half the collider size each way.
		o.AddComponent<BoxCollider>().size = new Vector3(200, 100, 1);
		add("label", o);
		return o;
	}

	/// <summary>
	/// wait S runs S times 30 frames rounded, so wait 0.5 runs 15 and wait 0 none; escape holds the
	/// key one frame; tap x y taps a point; tap name taps an object's world position; send name
	/// method arg sends a message. Every command returns the screen.
	/// </summary>
	public static string run(string command) {
		string[] words = command.Split(' ');
		// Looked up before the command is known; only objects active in the hierarchy are found.
		GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
		if (words[0] == "wait") {
			frames((int)Math.Round(float.Parse(words[1]) * 30));
		} else if (words[0] == "escape") {
			Input.keyDown = KeyCode.Escape;
			frames(1);
			Input.keyDown = null;
		} else if (words[0] == "tap" && words.Length == 3) {
			tap(float.Parse(words[1]), float.Parse(words[2]));
		} else if (target == null) {
			Console.WriteLine("no active object " + (words.Length > 1 ? words[1] : ""));
		} else if (words[0] == "tap") {
			tap(target.transform.position.x, target.transform.position.y);
		} else if (words[0] == "send" && words.Length > 2) {
			target.SendMessage(words[2], words.Length > 3 ? words[3] : null, SendMessageOptions.DontRequireReceiver);
		}
		return screen();
	}

	/// <summary>
	/// Began then Ended at the same point on two frames, so a button sees a press begun and ended
	/// on itself; touches are then emptied so later frames see none.
	/// </summary>
	static void tap(float x, float y) {
		foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended }) {
			Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, y) } };
			frames(1);
		}
		Input.touches = new Touch[0];
	}

	static void frames(int count) {
		for (int i = 0; i < count; i++) Player.Frame(frame);
	}

	static string screen() {
		// Checked in order game over, main menu, pause, playing; the first active panel decides
		// the line.
		Transform over = menu.menu_go.transform;
		if (over.gameObject.activeSelf) {
			// Counts the stars whose star_ok child is active, 0 to 5.
			int stars = Enumerable.Range(1, 5).Count(i => over.Find("star_" + i + "/star_ok").gameObject.activeSelf);
			return "over level=" + text(over, "go_level") + " stars=" + stars + " splash=" + text(over, "splashText");
		}
		if (menu.menu_main.activeSelf) return "menu";
		string clock = "level=" + text(game.gui_top, "gui_left/text") + " time=" + text(game.gui_top, "gui_middle/text");
		if (game.menu_pause.activeSelf) return "paused " + clock;
		Transform tile = game.gameButton.transform;
		return "game " + clock + " grid=" + game.panel1.spriteName + " tile=" + tile.position.x + "," + tile.position.y
			+ " size=" + tile.GetComponent<BoxCollider>().size.x * tile.lossyScale.x + " alpha=" + tile.GetComponent<tk2dSlicedSprite>().color.a;
	}

	static string text(Transform parent, string path) {
		return parent.Find(path).GetComponent<tk2dTextMesh>().text;
	}
}
