/*
 * Drives the whole game through Program.load and Program.run and checks the screen line they
 * return together with everything printed to the console, where the stubs report sounds, ads,
 * links and Facebook calls. Each test starts with load, which rebuilds the scene and redirects
 * output into printed, so checks on printed see only that test's output unless it is cleared
 * midway. The touch helper calls Player.Frame itself for touch phases that run's tap does not
 * produce.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// One class: the engine's state is global, so the tests run one after another.
public class Tests {
	StringWriter printed;

	string load() {
		Console.SetOut(printed = new StringWriter());
		return Program.load();
	}

	string run(params string[] commands) {
		string screen = null;
		foreach (string command in commands) screen = Program.run(command);
		return screen;
	}

	/// <summary>
	/// One frame with a single touch of the given phase, then idleFrames frames with no touch at
	/// all.
	/// </summary>
	void touch(TouchPhase phase, float x, float y, int idleFrames) {
		Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, y) } };
		Player.Frame(1f / 30);
		Input.touches = new Touch[0];
		for (int i = 0; i < idleFrames; i++) Player.Frame(1f / 30);
	}

	[Fact]
	public void startShowsMenuWithLoopingMusic() {
		Assert.Equal("menu", load());
		Assert.Matches("play main[123] loop", printed.ToString());
		Assert.Contains("FB SetInit", printed.ToString());
		Assert.Contains("init Activity end", printed.ToString());
	}

	[Fact]
	public void playStartsLevelOneWithTileInACell() {
		load();
		// The tile's cell is not fixed, so each coordinate may take either of two values.
		Assert.Matches("^game level=1 time=15 grid=net_1_part tile=(-140.5|138.5),(-140.5|138.5) size=279 alpha=0.475$", run("tap btn_play"));
	}

	[Fact]
	public void tileTapGoesToNextLevelAndOtherCellDoesNothing() {
		load();
		string screen = run("tap btn_play", "tap button");
		Assert.StartsWith("game level=2 time=15 grid=net_2_part", screen);
		Assert.Contains("size=186", screen);
		Assert.Contains("play clickTile", printed.ToString());
		Vector3 tile = GameObject.Find("button").transform.position;
		// Taps the point 186 to the side of the tile, toward the middle, which must leave the
		// level at 2.
		Assert.StartsWith("game level=2", run("tap " + (tile.x > 0 ? tile.x - 186 : tile.x + 186) + " " + tile.y));
	}

	[Fact]
	public void clockCountsDownToGameOver() {
		load();
		Assert.StartsWith("game level=1 time=14 ", run("tap btn_play", "wait 1"));
		// Sixteen seconds in all run past the 15 second clock; level 1 earns one star.
		Assert.Equal("over level=1 stars=1 splash=FINE!", run("wait 15"));
		Assert.Matches("activity chartboostShowAd\n(.|\n)*play showStar\n(.|\n)*play afterStars", printed.ToString());
	}

	[Fact]
	public void pauseStopsClockAndResumes() {
		load();
		run("tap btn_play");
		Assert.Equal("paused level=1 time=15", run("tap btn_pause", "wait 3"));
		// Find sees only objects active in the hierarchy, so null means the tile is hidden while
		// paused.
		Assert.Null(GameObject.Find("button"));
		Assert.StartsWith("game level=1 time=15 ", run("tap btn_resume"));
		Assert.Equal("paused level=1 time=15", run("escape"));
		Assert.StartsWith("game level=1 time=15 ", run("escape"));
	}

	[Fact]
	public void replayStartsAgainAtLevelOne() {
		load();
		Assert.Equal("over level=2 stars=1 splash=FINE!", run("tap btn_play", "tap button", "wait 16"));
		Assert.StartsWith("game level=1 time=15 ", run("tap btn_replay"));
	}

	[Fact]
	public void mainMenuFromPauseOrGameOver() {
		load();
		Assert.Equal("menu", run("tap btn_play", "tap button", "tap btn_pause", "tap btn_main"));
		Assert.StartsWith("game level=1 time=15 ", run("tap btn_play"));
		Assert.Equal("menu", run("wait 16", "tap btn_main"));
	}

	[Fact]
	public void moreGamesOpensPublisherSearch() {
		load();
		run("tap btn_more");
		Assert.Contains("open market://search?q=pub:", printed.ToString());
	}

	[Fact]
	public void shareLogsInWhenLoggedOutThenPosts() {
		load();
		// Two tile taps reach level 3, the count the posted text gives; output is cleared after
		// logging out so the check sees only the second share.
		run("tap btn_play", "tap button", "tap button", "wait 16", "tap btn_share", "send GlobalManager FB_logout");
		printed.GetStringBuilder().Clear();
		run("tap btn_share");
		Assert.Matches("FB login (.|\n)*FB feed I just tapped 3 tiles! Can you beat it\\? http", printed.ToString());
	}

	[Fact]
	public void inviteSendsAppRequest() {
		load();
		run("tap btn_play", "wait 16", "tap btn_invite");
		Assert.Contains("FB request Play Tap The Tile with me! Tap The Tile is awesome!", printed.ToString());
	}

	[Fact]
	public void backKeyOnMenuAsksQuitDialogAndGameQuitQuits() {
		load();
		Assert.Equal("menu", run("escape"));
		Assert.Contains("activity quitDialog", printed.ToString());
		run("send GlobalManager gameQuit");
		Assert.True(Player.quit);
	}

	[Fact]
	public void pressEnlargesLabelAndOnlyAPressBegunHereActs() {
		load();
		Transform label = GameObject.Find("btn_play").transform.Find("label");
		touch(TouchPhase.Began, 0, -100, 0);
		for (int i = 0; i < 5; i++) touch(TouchPhase.Stationary, 0, -100, 0);
		// After the press begins, five held frames enlarge the label to 1.1.
		Assert.Equal(1.1f, label.localScale.x);
		// One more held frame and four with no touch bring it back to 1.
		touch(TouchPhase.Stationary, 0, -100, 4);
		Assert.Equal(1f, label.localScale.x);
		touch(TouchPhase.Ended, 0, -100, 0);
		// A press that begins at 0,0, outside btn_play's box, and ends on the button must not
		// start the game; wait 0 runs no frame and only reads the screen.
		touch(TouchPhase.Began, 0, 0, 0);
		touch(TouchPhase.Ended, 0, -100, 0);
		Assert.Equal("menu", run("wait 0"));
	}

	[Fact]
	public void titleSwaysAndPlayButtonWobbles() {
		load();
		run("wait 0.5");
		Assert.InRange(Math.Abs(GameObject.Find("game_name").transform.localRotation.eulerAngles.z), 1f, 6f);
		Assert.InRange(Math.Abs(GameObject.Find("btn_play").transform.localRotation.eulerAngles.z), 0.1f, 9.9f);
	}

	[Fact]
	public void customActionReachesItsHandler() {
		load();
		string action = null;
		EventHandler handler = (sender, e) => action = ((PurchaseEventArgs)e).neededAction;
		StoreManager.CustomAction += handler;
		run("send GlobalManager wp8customAction rate");
		StoreManager.CustomAction -= handler;
		Assert.Equal("rate", action);
		// With the handler removed, the same message must still go through without throwing.
		run("send GlobalManager wp8customAction rate");
	}

	[Fact]
	public void levelTablesSetGridClockAndAlphaFloor() {
		load();
		string screen = run("tap btn_play");
		int level = 1;
		// Each entry starts with a level followed by what the screen must show there; the loop
		// taps the tile up to that level, for example from 8 to 11 for net_7.
		foreach (string expected in new[] { "3 time=15 grid=net_3", "4 time=15 grid=net_4", "6 time=15 grid=net_5", "8 time=15 grid=net_6",
			"11 time=10 grid=net_7", "17 time=10 grid=net_8", "21 time=7 grid=net_8", "26 time=5 grid=net_8", "36 time=3 grid=net_8" }) {
			for (; level < int.Parse(expected.Split(' ')[0]); level++) screen = run("tap button");
			Assert.StartsWith("game level=" + expected + "_part ", screen);
		}
		// At level 36 the tile's alpha has reached its floor.
		Assert.EndsWith(" alpha=0.06", screen);
	}

	[Fact]
	public void starsAndSplashFollowLevelReached() {
		load();
		string[] words = { "GOOD!", "EXELLENT!", "PERFECT!", "UNBELIEVABLE!" };
		for (int stars = 2; stars <= 5; stars++) {
			run(stars == 2 ? "tap btn_play" : "tap btn_replay");
			// Tapping (stars - 1) * 10 tiles reaches level (stars - 1) * 10 + 1, for example 21
			// for three stars; waiting 12 seconds outlasts that level's clock.
			for (int level = 1; level <= (stars - 1) * 10; level++) run("tap button");
			Assert.Equal("over level=" + ((stars - 1) * 10 + 1) + " stars=" + stars + " splash=" + words[stars - 2], run("wait 12"));
		}
		for (int i = 1; i <= 5; i++) {
			Assert.Equal(new Vector3(1, 1, 1), GameObject.Find("menu_go").transform.Find("star_" + i + "/star_ok").localScale);
		}
	}

	[Fact]
	public void adOnFirstGameOverThenEveryThird() {
		load();
		run("tap btn_play");
		string ads = "";
		for (int i = 0; i < 4; i++) {
			printed.GetStringBuilder().Clear();
			run("wait 16", "tap btn_replay");
			ads += printed.ToString().Contains("chartboostShowAd") ? "y" : "n";
		}
		// Four game overs in a row: an ad on the first and the fourth.
		Assert.Equal("ynny", ads);
	}
}
