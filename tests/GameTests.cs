/*
 * Drives the example's Menu and Game scenes through Program.Start and Program.Do, then checks the
 * active objects, label texts, PlayerPrefs and the ad and store stubs. Fresh resets the static
 * state that outlives a test: it points PlayerPrefs at a deleted temp file and puts the ad, store
 * and volume switches back. Game seeds the games-played and deaths counters before booting and
 * returns the GameManager. Shown and TextOf use GameObject.Find, which sees only objects active in
 * their hierarchy, so Shown is a visibility check and TextOf fails on a hidden object. Waits count
 * frames of 1/64 s.
 */
using System;
using System.IO;
using EasyMobile;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

//Each test plays the example's scenes through its commands, on a fresh install
public class GameTests {

	/// <summary>
	/// Pointing path at the deleted file also empties the prefs in memory, because setting path
	/// clears them and finds no file to read.
	/// </summary>
	static void Fresh() {
		string file = Path.Combine(Path.GetTempPath(), "GameTests.PlayerPrefs.txt");
		File.Delete(file);
		PlayerPrefs.path = file;
		Advertising.rewardedAdSkipped = false;
		Advertising.rewardedAdReady = true;
		InAppPurchasing.paid = false;
		AudioListener.volume = 1;
	}

	static void Menu() {
		Fresh();
		Program.Start("Menu");
	}

	static GameManager Game(int gamesPlayed = 3, int timesDied = 0) {
		Fresh();
		PlayerPrefs.SetInt("stats_gamesPlayedTotal", gamesPlayed);
		PlayerPrefs.SetInt("stats_timesDied", timesDied);
		Program.Start("Game");
		return Object.FindObjectOfType<GameManager>();
	}

	static void Do(params string[] commands) {
		foreach (string command in commands)
			Program.Do(command);
	}

	static bool Shown(string name) {
		return GameObject.Find(name) != null;
	}

	static string TextOf(string name) {
		return GameObject.Find(name).GetComponent<Text>().text;
	}

	[Fact]
	public void MenuStartsTheGameOnReturnButNotOnAClickOverUI() {
		Menu();
		// A click over UI must not start the game. After return, the scene is still Menu at 0.5 s
		// (32 frames) and is Game 13 frames later.
		Do("click ui", "wait 1", "key return", "wait 0.5");
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Do("wait 0.2");
		Assert.Equal("Game", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void MenuKeepsTheMuteChoiceAndEscapeTogglesTheExitPanel() {
		Menu();
		Do("press Mute");
		Assert.Equal(0, AudioListener.volume);
		// With the volume set back by hand, the next Start must bring 0 back from the saved prefs.
		AudioListener.volume = 1;
		Program.Start("Menu");
		Assert.Equal(0, AudioListener.volume);
		Assert.True(Shown("muteButtonLine"));
		Do("key escape", "wait 0.1");
		Assert.True(Shown("ExitGamePanel"));
		Do("key escape", "wait 0.1");
		Assert.False(Shown("ExitGamePanel"));
	}

	[Fact]
	public void RemoveAdsIsBoughtOnlyWhenTheStoreAnswersPaid() {
		Menu();
		Do("press PurchaseRemoveAds");
		Assert.True(Shown("RemoveAdsButton"));
		Assert.False(Advertising.IsAdRemoved());
		// Only now does the stub store report the purchase completed.
		InAppPurchasing.paid = true;
		Do("press PurchaseRemoveAds");
		Assert.False(Shown("RemoveAdsButton"));
		Assert.True(Advertising.IsAdRemoved());
		Program.Start("Menu");
		Assert.False(Shown("RemoveAdsButton"));
	}

	[Fact]
	public void MusicStaysOneObjectFromMenuToGameAndBack() {
		Menu();
		Do("key return", "wait 1", "press BackToMenu", "wait 1");
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		// Each Menu scene builds a Music object, yet only one may be active after the round trip.
		Assert.Single(Object.FindObjectsOfType<Music>());
	}

	[Fact]
	public void RunShowsTimeDistanceAndProgress() {
		GameManager manager = Game();
		// 125.5 s is 8032 frames; 02:05 is its whole minutes and seconds.
		Do("wait 125.5");
		Assert.Equal("02:05", manager.timeLabel.text);
		Assert.Equal("3137", manager.distanceLabel.text);
		Assert.Equal(0.31375f, manager.ProgressSlider.value);
	}

	[Fact]
	public void GateScoresOnceAndOnlyForThePlayer() {
		GameManager manager = Game();
		Do("gate");
		// FindObjectOfType finds Gate1 again, the gate the command just used, so this repeat must
		// not score. Gate2 then gets an obstacle's collider.
		Object.FindObjectOfType<Gate>().gameObject.SendMessage("OnTriggerEnter", GameObject.Find("Body").GetComponent<Collider>());
		GameObject.Find("Gate2").SendMessage("OnTriggerEnter", GameObject.Find("Obstacle1").GetComponent<Collider>());
		Assert.Equal("1", manager.scoreLabel.text);
	}

	[Fact]
	public void CrashOffersAnExtraLifeThenEndsTheRun() {
		GameManager manager = Game();
		Do("wait 10", "gate", "crash", "wait 0.1");
		Assert.True(Shown("ExtraLifePanel"));
		Assert.Contains("(3)", manager.ExtraLifeYesText.text);
		// The offer counts down from (3) to (0) over 3 s while the time label stays at the crash's
		// 00:10.
		Do("wait 3");
		Assert.Contains("(0)", manager.ExtraLifeYesText.text);
		Assert.Equal("00:10", manager.timeLabel.text);
		Do("wait 1");
		Assert.False(Shown("ExtraLifePanel"));
		Assert.Contains("Score : 1<", TextOf("gameOverScoreLabel"));
		Assert.Contains("Distance : 250<", TextOf("gameOverDistanceLabel"));
		Assert.Null(GameObject.Find("Body").transform.parent);
		Assert.All(Object.FindObjectsOfType<BasicMovement>(), m => Assert.Equal(0, m.movespeed + m.rotateSpeed));
		Transform moving = GameObject.Find("Obstacle3").transform;
		Vector3 stopped = moving.position;
		Do("wait 1");
		Assert.Equal(stopped, moving.position);
		// 350 is Obstacle3's built z, so a different value shows it moved before the crash; the
		// equal positions show it then stopped.
		Assert.NotEqual(350, stopped.z);
	}

	[Fact]
	public void ContinueAfterACompletedAdGoesOnOnceAndASkippedOrMissingAdEndsTheRun() {
		GameManager manager = Game();
		Do("wait 10", "crash", "press ContinueGame", "wait 1");
		Assert.Equal(5, GameObject.Find("Car").transform.position.y);
		Assert.Equal("00:11", manager.timeLabel.text);
		// A second crash in the same run goes straight to game over.
		Do("crash", "wait 0.1");
		Assert.True(Shown("GameOverPanel"));
		Assert.False(Shown("ExtraLifePanel"));
		Game();
		// A skipped ad, and in the next run a missing one, must each end the run and leave time at
		// normal speed.
		Advertising.rewardedAdSkipped = true;
		Do("wait 10", "crash", "press ContinueGame", "wait 0.1");
		Assert.True(Shown("GameOverPanel"));
		Game();
		Advertising.rewardedAdReady = false;
		Do("wait 10", "crash", "press ContinueGame", "wait 0.1");
		Assert.True(Shown("GameOverPanel"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void RestartGameReloadsTheGame() {
		GameManager manager = Game();
		Do("wait 1", "crash", "wait 4", "press RestartGame", "wait 1");
		Assert.Equal("Game", SceneManager.GetActiveScene().name);
		Assert.NotSame(manager, Object.FindObjectOfType<GameManager>());
	}

	[Fact]
	public void TutorialShowsOnTheFirstThreeGamesOnly() {
		Game(gamesPlayed: 2);
		Do("wait 2");
		Assert.False(Shown("tutorialPanel"));
		// 0.02 s is one frame, so the panel must appear right at the 2 s mark.
		Do("wait 0.02");
		Assert.True(Shown("tutorialPanel") && Shown("thumb_right") && !Shown("thumb_left"));
		Do("wait 1");
		Assert.True(Shown("thumb_left") && !Shown("thumb_right"));
		Do("wait 3");
		Assert.False(Shown("tutorialPanel"));
		Game(gamesPlayed: 3);
		Do("wait 3");
		Assert.False(Shown("tutorialPanel"));
	}

	[Fact]
	public void ThirdDeathShowsItsRecord() {
		Game(timesDied: 2);
		Do("wait 1", "crash", "wait 4.5");
		Assert.Equal("3 Deaths", TextOf("Title"));
		Assert.Equal("Just got the game, eh?", TextOf("Text"));
		Assert.True(GameObject.Find("DeathRecordPanel").transform.position.x < 1300);
	}

	[Fact]
	public void EndedRunKeepsItsStats() {
		GameManager manager = Game();
		Do("wait 30", "gate", "gate", "crash", "wait 4");
		string file = PlayerPrefs.path;
		// Setting path to the same file rereads it, so the checks that follow see only what
		// reached the disk.
		PlayerPrefs.path = file;
		Assert.Equal(2, PlayerPrefs.GetInt("best"));
		Assert.Equal(2, PlayerPrefs.GetInt("stats_bestScoreEver"));
		Assert.Equal(750, PlayerPrefs.GetInt("stats_lastGameDistance"));
		Assert.Equal(266, PlayerPrefs.GetInt("stats_lastGameGPKM"));
		Assert.Contains("Gates Per KM : 2.66<", manager.gameOverBestLabel.text);
		Assert.Equal(4, PlayerPrefs.GetInt("stats_gamesPlayedTotal"));
		Assert.Equal(1, PlayerPrefs.GetInt("stats_timesDied"));
		Do("press StatsPanelOpenButton");
		Assert.Equal("4\n1\n2\n2", TextOf("ValuesLeft"));
		Assert.StartsWith("750\n750\n", TextOf("ValuesRight"));
		Do("press StatsPanelCloseButton");
		Assert.False(Shown("StatsPanel"));
		// pause sends OnApplicationPause(true) to every object, after which the file must hold the
		// last scene.
		Do("pause");
		Assert.Contains("myLastScene=Game", File.ReadAllText(file));
		Do("press RestartGame", "wait 1", "crash", "wait 4");
		Assert.Contains("(Best: 2.66)", TextOf("gameOverBestLabel"));
	}

	[Fact]
	public void InterstitialFollowsALongRunOnceTwoGamesArePlayed() {
		int shown = 0;
		Action<InterstitialAdNetwork, AdPlacement> count = (network, placement) => shown++;
		Advertising.InterstitialAdCompleted += count;
		try {
			Game(gamesPlayed: 0);
			Do("wait 30", "crash", "wait 4");
			Assert.Equal(0, shown);
			Game(gamesPlayed: 2);
			Do("wait 10", "crash", "wait 4");
			Assert.Equal(0, shown);
			Game(gamesPlayed: 2);
			Do("wait 75", "crash", "wait 4");
			Assert.Equal(1, shown);
		}
		finally {
			// The event is static, so the counter is removed even when an assert fails.
			Advertising.InterstitialAdCompleted -= count;
		}
	}
}
