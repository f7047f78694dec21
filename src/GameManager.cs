/*
 * Runs one play session of an endless driving game. Update advances a clock that sets distance at
 * 25 units per second, gates raise the score through UpdateScore, and obstacle hits call GameOver.
 * The first death in a scene pauses the game and offers an extra life for four real-time seconds.
 * A completed rewarded ad resumes play, while refusal, timeout, a skipped ad or no ready ad lead
 * through ExtraLifeNo to KillPlayer. KillPlayer counts the death, may show an interstitial and
 * freezes every BasicMovement. Player statistics are loaded from and written back to PlayerPrefs,
 * and the stored bests are only ever raised.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FlurrySDK;
using UnityEngine;
using System;
using EasyMobile;


public class GameManager : MonoBehaviour {

	//TEXT STUFF
	public Text scoreLabel;
	public Text timeLabel;
	public Text distanceLabel;

	public Text gameOverScoreLabel;
	public Text gameOverBestLabel;
	public Text gameOverDistanceLabel;

	// ANIMATIONS ETC
	public Animator scoreEffect; //ANIMATATION FOR SCORE TEXT
	public Animator UIAnimator;  //THE UI THAT APPEARE ON WHEN THE GAME IS OVER
	public Animator gameOverAnimator; //ANIMATION WHEN GAME OVER
	//AUDIO
	public AudioSource gameOverAudio; //SOUND EFFECT

	float time, distance;		//TIME TO KEEP TRACK ON HOW LONG YOU SURVIVED AND HOW FAR YOU TRAVELED
	float continueButtonTimer = 0.0f;
	/// <summary>
	/// Real-time deadline of the extra-life offer, set four seconds ahead in GameOver; real time is
	/// used because the offer runs with Time.timeScale at zero.
	/// </summary>
	float endTime = 0.0f;
	/// <summary>
	/// Real-time deadline of the tutorial, set six seconds after Start; the tutorial itself only
	/// appears once distance passes 50, which takes two seconds of play.
	/// </summary>
	float startTime = 0.0f;
	int score = 0;				//SCORE TO KEEP TRACK ON HOW MANY GATES/OUTPOSTS YOU HAVE PASSED
	bool continuedGame; //Did user see rewarded ADs for continue
	/// <summary>
	/// Set once the offer is declined, times out, is skipped or cannot be served; together with
	/// continuedGame this means a scene grants at most one extra life.
	/// </summary>
	bool refusedContinue;
	/// <summary>
	/// Keeps car.FallApart to a single call even if KillPlayer runs again.
	/// </summary>
	bool killedPlayerAnim;
	bool showTutorial;
	bool gameOver = false; //IS IT GAME OVER?
	public float dieSecondsForNoInterstitial; //Conditional of seconds for showing an Interstitial after die

	public Canvas MainCanvas;
	Canvas GameOverPanel;
	Canvas ExtraLifePanel;
	Canvas DeathRecordPanel;
	Canvas tutorialPanel;
	Canvas StatsPanel;
	public Text ExtraLifeYesText;

	public GameObject PlayerCar;
	public Slider ProgressSlider;

	public Car car;

	WorldGenerator WorldGen;

	//STATS VALUES
	public int gamesPlayedTotal = 0;
	public int gamesPlayedLastSession = 0;

	public int gamesPlayedThisSession = 0;

	public int bestScoreEver = 0;
	public int bestScoreLastSession = 0;
	public int lastGameScore = 0;

	public int bestDistanceEver = 0;
	public int bestDistanceLastSession = 0;
	public int lastGameDistance = 0;

	public int bestGPKMEver = 0;
	public int bestGPKMLastSession = 0;
	public int lastGameGPKM = 0;

	public int adsViewedBanners = 0;
	public int adsViewedInterstitial = 0;
	public int adsViewedRV = 0;

	public bool iapRemoveAds = false;

	public int timesDiedFast = 0;

	//TOTAL DIED TIMES
	public int timesDied = 0;
	/// <summary>
	/// Death counts that trigger a milestone message in isDeathRecord; timesDied must equal one of
	/// them exactly.
	/// </summary>
	int[] dieRecords = { 3,10,18,30,50,100 };

	List<GameMissionModel> MissionsList;

	//GAMEOVER PANEL
	int maxDistanceStage1 = 10000;
	Text dieRecordTitle;
	Text dieRecordText;

	Text statsPropsLeft;
	Text statsPropsRight;

	Text statsValuesLeft;
	Text statsValuesRight;

	Image thumbLeft;
	Image thumbRight;

	bool showLeftThumb = true;
	/// <summary>
	/// Per-frame step of the death-record panel's slide; it grows by 0.5 each frame, so the panel
	/// moves 0.5, 1.0, 1.5 and so on to the left, speeding up until its x reaches 1204.
	/// </summary>
	float deltaPosX = 0;

	/// <summary>
	/// Name of the running scene, stored in PlayerPrefs as myLastScene when the app is paused.
	/// </summary>
	string sceneName = System.String.Empty;

	/// <summary>
	/// Loads stats before gamesPlayedTotal is read for the tutorial check, then looks up UI pieces
	/// by fixed child paths under MainCanvas, so each of those paths must exist. Finally it logs a
	/// Flurry start event carrying the previous game's numbers.
	/// </summary>
	void Start() {
		// Zero points sets the label to 0 without playing the score animation.
		UpdateScore(0);
		InitPlayerStats();

		GameOverPanel = MainCanvas.transform.Find("GameOverPanel").GetComponent<Canvas>();
		ExtraLifePanel = MainCanvas.transform.Find("ExtraLifePanel").GetComponent<Canvas>();

		DeathRecordPanel = MainCanvas.transform.Find("GameOverPanel/DeathRecordPanel").GetComponent<Canvas>();
		dieRecordTitle = MainCanvas.transform.Find("GameOverPanel/DeathRecordPanel/Title").GetComponent<Text>();
		dieRecordText = MainCanvas.transform.Find("GameOverPanel/DeathRecordPanel/Text").GetComponent<Text>();

		thumbLeft = MainCanvas.transform.Find("thumb_left").GetComponent<Image>();
		thumbRight = MainCanvas.transform.Find("thumb_right").GetComponent<Image>();
		tutorialPanel = MainCanvas.transform.Find("tutorialPanel").GetComponent<Canvas>();

		StatsPanel = MainCanvas.transform.Find("StatsPanel").GetComponent<Canvas>();
		statsPropsLeft = MainCanvas.transform.Find("StatsPanel/PropsLeft").GetComponent<Text>();
		statsPropsRight = MainCanvas.transform.Find("StatsPanel/PropsRight").GetComponent<Text>();
		statsValuesLeft = MainCanvas.transform.Find("StatsPanel/ValuesLeft").GetComponent<Text>();
		statsValuesRight = MainCanvas.transform.Find("StatsPanel/ValuesRight").GetComponent<Text>();

		ProgressSlider = MainCanvas.transform.Find("ProgressSlider").GetComponent<Slider>();
		WorldGen = GameObject.FindObjectOfType<WorldGenerator>();
		PlayerCar = GameObject.Find("Car");
		Button btnRestart = MainCanvas.transform.Find("GameOverPanel/RestartGameButton").GetComponent<Button>();
		Button btnBack = MainCanvas.transform.Find("GameOverPanel/BackToMenu").GetComponent<Button>();

		// Players with fewer than three completed games get the thumb tutorial.
		if (gamesPlayedTotal < 3)
		{
			showTutorial = true;
		}

		startTime = Time.realtimeSinceStartup + 6;

		//TEST FOR AVAILABLE ADS FIRST
		EasyMobile.Advertising.IsRewardedAdReady();
		EasyMobile.Advertising.IsInterstitialAdReady();

		//FLURRY EVENT COUNT LOG START GAME 
		sceneName = SceneManager.GetActiveScene().name;
		Flurry.LogEvent("Game Start");

		// The values sent come from the previous game, as loaded by InitPlayerStats.
		IDictionary<string, string> gsParams = new Dictionary<string, string>();
		gsParams.Add("gamesPlayedTotal", string.Empty + gamesPlayedTotal);
		gsParams.Add("lastGameScore", string.Empty + lastGameScore);
		gsParams.Add("lastGameDistance", string.Empty + lastGameDistance);
		Flurry.LogEvent("Game Start", gsParams, true);
		Flurry.EndTimedEvent("Game Start Params Timed");
	}

	/// <summary>
	/// Handles the per-frame state: the clock while alive, the game-over panel after death, the
	/// offer countdown, the tutorial pause and the progress bar.
	/// </summary>
	void Update() {
		if (!gameOver) {
			UpdateTimer();
		}

		if (gameOver) {
			if (!continuedGame && !refusedContinue) {
				ExtraLifePanel.transform.gameObject.SetActive(true);
			}
			else
			{
				ExtraLifePanel.transform.gameObject.SetActive(false);
				GameOverPanel.transform.gameObject.SetActive(true);

				//SHOW DEATH MESSAGE
				if(isDeathRecord())
				{
					DeathRecordPanel.transform.gameObject.SetActive(true);
					float deathX = DeathRecordPanel.transform.position.x;
					if (deathX > 1204)
					{
						deltaPosX += 0.5f;
						DeathRecordPanel.transform.position-=new Vector3(deltaPosX,0,0);
					}
				}
			}
		}

		// The countdown uses real time because the game is paused while the offer is up. For
		// example, 3.2 seconds left shows (3), and reaching zero counts as refusing.
		if (ExtraLifePanel.transform.gameObject.activeSelf) {
			float t = endTime - Time.realtimeSinceStartup;
			if (t < 0.0f) t = 0.0f;
			ExtraLifeYesText.text = "    Extra Life? <size=20>(" + (int)t + ")</size>";
			if (t <= 0.0f)
				ExtraLifeNo();
		}

		// distance stops growing while timeScale is zero, so once past 50 the tutorial keeps the
		// game paused until the real-time deadline passes.
		if(showTutorial && distance>50)
		{
			float tTut = startTime - Time.realtimeSinceStartup;
			if (tTut < 0.0f) tTut = 0.0f;
			// Whole seconds left pick the thumb: 3.7 gives 3, which is odd, so the right thumb
			// shows; 2.4 gives 2, which is even, so the left one shows.
			int roundTut = (int)tTut;
			if (roundTut % 2 == 0)
			{
				showLeftThumb = true;
			}
			else
			{
				showLeftThumb = false;
			}
			thumbLeft.transform.gameObject.SetActive(showLeftThumb);
			thumbRight.transform.gameObject.SetActive(!showLeftThumb);

			tutorialPanel.transform.gameObject.SetActive(true);
			// When the deadline passes, the tutorial is hidden for good and normal speed returns.
			if (tTut <= 0.0f)
			{
				showTutorial = false;
				Time.timeScale = 1.0f;
				thumbLeft.transform.gameObject.SetActive(false);
				thumbRight.transform.gameObject.SetActive(false);
				tutorialPanel.transform.gameObject.SetActive(false);
			}
			else {
				Time.timeScale = 0.0f;
			}
		}

		//PROGRESS
		if (distance > maxDistanceStage1)
		{
			// Beyond 10000 units, which takes 400 seconds of play, the bar is hidden.
			ProgressSlider.transform.gameObject.SetActive(false);
		}
		else
		{
			// Fraction of the stage covered; for example, 2500 / 10000 gives 0.25.
			ProgressSlider.value = distance / maxDistanceStage1;
		}
	}

	/// <summary>
	/// Does nothing until KillPlayer has set gameOver; the reload starts 0.6 seconds after the
	/// Start trigger.
	/// </summary>
	public void RestartGame() {
		//restart the scene
		if (gameOver) {
			UIAnimator.SetTrigger ("Start");
			StartCoroutine(LoadScene(SceneManager.GetActiveScene().name));
		}
	}

	public void StatsPanelCloseButton() {
		StatsPanel.transform.gameObject.SetActive(false);
	}

	/// <summary>
	/// Reloads stats from PlayerPrefs so the panel shows saved values. Gates-per-km values are
	/// stored multiplied by 100, so 1234 is shown as 12.34.
	/// </summary>
	public void StatsPanelOpenButton() {
		//KEPT STATS, ONE A LINE
		InitPlayerStats();
		statsPropsLeft.text = "Games Played\nDeaths\nBest Score\nLast Score";
		statsValuesLeft.text = gamesPlayedTotal + "\n" + timesDied + "\n" + bestScoreEver + "\n" + lastGameScore;
		statsPropsRight.text = "Best Distance\nLast Distance\nBest Gates Per KM\nLast Gates Per KM";
		statsValuesRight.text = bestDistanceEver + "\n" + lastGameDistance + "\n" + (bestGPKMEver/100f) + "\n" + (lastGameGPKM/100f);
		StatsPanel.transform.gameObject.SetActive(true);
	}

	/// <summary>
	/// Accumulates scaled game time, so the clock stops while timeScale is zero. For a time of
	/// 75.9, secs is 75, shown as 01:15, and distance is 1897.5, shown as 1897.
	/// </summary>
	void UpdateTimer() {
		//update the timer
		time += Time.deltaTime;

		int secs = (int)time;

		int seconds = secs%60;
		int minutes = secs/60;

		string strSecs = ((seconds<10)?"0":string.Empty) + seconds; 
		string strMin = ((minutes<10)?"0":string.Empty) + minutes; 


		timeLabel.text = strMin + ":" + strSecs;

		distance = 25 * time;		//distance is fixed at 25 units per second
		distanceLabel.text = (int)distance + string.Empty;
	}

	/// <summary>
	/// Adds points to the running score; only non-zero points trigger the Score animation.
	/// </summary>
	public void UpdateScore(int points) {
		//update the score
		score += points;
		scoreLabel.text = string.Empty + score;

		if (points != 0) {
			scoreEffect.SetTrigger ("Score");
		}
	}

	/// <summary>
	/// Called by obstacles on collision, and it returns at once only after KillPlayer has set
	/// gameOver. Last-game score, distance and gates per km are saved before the offer, even if
	/// play later continues.
	/// </summary>
	public void GameOver() {
		if (gameOver)
			return;

		//set up the game over panel
		lastGameScore = score;
		SetScore();
		SavePlayerStats();

		//SHOW REWARDED ADS ON CONINUE GAME
		if (!continuedGame && !refusedContinue ) {
			ExtraLifePanel.transform.gameObject.SetActive(true);
			Time.timeScale = 0.0f;
			endTime = Time.realtimeSinceStartup + 4;
		}
		else
		{
			// After a continue or a refusal, the next death ends the run directly.
			GameOverPanel.transform.gameObject.SetActive(true);
			ExtraLifePanel.transform.gameObject.SetActive(false);
			KillPlayer();			
		}

	}

	//NO TO CONINUE
	public void ExtraLifeNo() {
		// Reached from the No button, the offer timeout, a skipped rewarded ad or no ready ad; it
		// restores normal speed and ends the run.
		refusedContinue = true;
		Time.timeScale = 1.0f;

		//set up the game over panel
		lastGameScore = score;
		SetScore();
		SavePlayerStats();


		ExtraLifePanel.transform.gameObject.SetActive(false);
		GameOverPanel.transform.gameObject.SetActive(true);

		KillPlayer();
	}

	/// <summary>
	/// Counts the finished game and the death and saves them, then decides on an interstitial. Runs
	/// longer than dieSecondsForNoInterstitial whole seconds qualify, and the first game ever is
	/// excluded. Six stored fast deaths force an interstitial and reset the fast-death count.
	/// </summary>
	void KillPlayer() {
		gamesPlayedThisSession++;
		gamesPlayedTotal++;
		timesDied++; //Total died times
		SavePlayerStats();

		bool adsConditionalInterstitial = false;
		//Condition for fast deaths.
		int secs = (int)time; 
		int seconds = secs%60;
		int minutes = secs/60;
		// With dieSecondsForNoInterstitial at 5, a run of 4.9 seconds gives secs 4 and counts as
		// fast, while 6.2 gives 6 and qualifies; any run of a minute or more qualifies.
		if (minutes > 0 || seconds > dieSecondsForNoInterstitial)
		{
			adsConditionalInterstitial = true;
		}
		else
		{
			timesDiedFast++;
			PlayerPrefs.SetInt("stats_timesDiedFast",timesDiedFast);
		}

		//Ignore condition for first interstital after startup
		if (gamesPlayedTotal < 2)
			adsConditionalInterstitial = false;

		//Interstitial condition for too many fast deaths
		if (timesDiedFast >= 6)
			adsConditionalInterstitial = true;

		//Announce the record!
		if(isDeathRecord())
		{
			DeathRecordAnnounce();
		}

		//SHOW INTERSTITIAL ON DIE
		if( adsConditionalInterstitial ) {
			if (timesDiedFast >= 6)
			{
				PlayerPrefs.SetInt("stats_timesDiedFast",0);
				timesDiedFast = 0;
			}

			// The interstitial count only rises when an ad is actually shown, and it is written at
			// the next SavePlayerStats.
			if(EasyMobile.Advertising.IsInterstitialAdReady()) {				
				EasyMobile.Advertising.ShowInterstitialAd();
				adsViewedInterstitial++;
			}
		}

		gameOverAudio.Play();
		// Setting gameOver here makes later GameOver calls return at once and lets RestartGame
		// act.
		gameOver = true;
		if ( !killedPlayerAnim ) car.FallApart();
		//NO MORE MOVEMENT FOR CARS
		var objMove = FindObjectsOfType<BasicMovement>();
		foreach (var o in objMove)
		{
			o.movespeed=0;
			o.rotateSpeed=0;
		}
		killedPlayerAnim = true; //fallapart não execute se já foi executado
	}

	//Announcing that the player has beated the record :)
	void DeathRecordAnnounce()
	{
	}

	/// <summary>
	/// Returns true only when timesDied equals one of the milestone counts, and fills the
	/// death-record title and text as a side effect. For example, timesDied 18 matches index 2 and
	/// shows "18 Deaths" and "18 deaths and counting!".
	/// </summary>
	bool isDeathRecord()
	{
		bool record = false;
		for(int d=0; d<dieRecords.Length; d++)
		{
			if (dieRecords[d] == timesDied)
			{
				switch(d)
				{
					case 0:
						dieRecordTitle.text = dieRecords[d] + " Deaths";
						dieRecordText.text = "Just got the game, eh?";
						break;
					case 1:
						dieRecordTitle.text = dieRecords[d] + " Deaths";
						dieRecordText.text = "Getting warmed up!";
						break;
					case 2:
						dieRecordTitle.text = dieRecords[d] + " Deaths";
						dieRecordText.text = dieRecords[d] + " deaths and counting!";
						break;
					case 3:
						dieRecordTitle.text = dieRecords[d] + " Deaths! Respect!";
						dieRecordText.text = "It's nothin but a number!";
						break;
					case 4:
						dieRecordTitle.text = "MasterDeathor!";
						dieRecordText.text = "Life begins at " + dieRecords[d];
						break;
					case 5:
						dieRecordTitle.text = "GrandMasterDeathor!";
						dieRecordText.text = dieRecords[d] + ". Life is about rebirth.";
						break;
					default:
						dieRecordTitle.text = "Death by tray!";
						dieRecordText.text = "We solute you!";
						break;
				}
				record = true;
			}
		}
		return record;
	}

	/// <summary>
	/// Fills the game-over labels and the last-game values and raises the separate best key. The
	/// Best values shown are those loaded at scene start, so they exclude this game.
	/// </summary>
	void SetScore() {
		//set up the game over panel with the correct information 
		if (score > PlayerPrefs.GetInt ("best")) {
			PlayerPrefs.SetInt ("best", score);
		}
		// Gates per kilometre, kept as an int times 100: 12 gates over 3000 units gives 4, which
		// is stored as 400 and shown as 4.
		float gatesPerKm = score / (distance/1000f);
		lastGameGPKM = (int)(gatesPerKm*100);
		lastGameDistance = (int)distance;
		lastGameScore = score;
		gameOverScoreLabel.text = "<b>Score : " + score + "</b> <size=25>(Best: " + bestScoreEver + ")</size>";
		gameOverBestLabel.text = "<b>Gates Per KM : " + (lastGameGPKM/100f) + "</b> <size=25>(Best: " + (bestGPKMEver/100f) + ")</size>";
		gameOverDistanceLabel.text = "<b>Distance : " + lastGameDistance + "</b> <size=25>(Best: "+ bestDistanceEver +")</size>";
	}

	/// <summary>
	/// WaitForSeconds counts scaled time, so the delay only elapses while timeScale is above zero.
	/// </summary>
	IEnumerator LoadScene(string scene) {
		yield return new WaitForSeconds(0.6f);
		SceneManager.LoadScene (scene);
	}

	/// <summary>
	/// Reads every stat from PlayerPrefs; keys never written read as 0, so a fresh install starts
	/// all counters at zero.
	/// </summary>
	void InitPlayerStats() {
		gamesPlayedTotal = PlayerPrefs.GetInt("stats_gamesPlayedTotal");
		gamesPlayedLastSession = PlayerPrefs.GetInt("stats_gamesPlayedLastSession");

		bestScoreEver = PlayerPrefs.GetInt("stats_bestScoreEver");
		bestScoreLastSession = PlayerPrefs.GetInt("stats_bestScoreLastSession");
		lastGameScore = PlayerPrefs.GetInt("stats_lastGameScore");

		bestGPKMEver = PlayerPrefs.GetInt("stats_bestGPKMEver");
		bestGPKMLastSession = PlayerPrefs.GetInt("stats_bestGPKMLastSession");
		lastGameGPKM = PlayerPrefs.GetInt("stats_lastGameGPKM");

		bestDistanceEver = PlayerPrefs.GetInt("stats_bestDistanceEver");
		bestDistanceLastSession = PlayerPrefs.GetInt("stats_bestDistanceLastSession");
		lastGameDistance = PlayerPrefs.GetInt("stats_lastGameDistance");

		//AD COUNTERS
		adsViewedBanners = PlayerPrefs.GetInt("stats_adsViewedBanners");
		adsViewedInterstitial = PlayerPrefs.GetInt("stats_adsViewedInterstitial");
		adsViewedRV = PlayerPrefs.GetInt("stats_adsViewedRV");

		//IAP
		iapRemoveAds = false;
		// Any non-zero stored value counts as ads removed; MainMenu writes 1 after the purchase.
		if (PlayerPrefs.GetInt("stats_iapRemoveAds") != 0) iapRemoveAds = true;

		timesDiedFast = PlayerPrefs.GetInt("stats_timesDiedFast");
		timesDied = PlayerPrefs.GetInt("stats_timesDied");
	}

	/// <summary>
	/// Totals, bests and ad counts are only written when larger than the stored values, so they
	/// never decrease. Last-game values and death counters are always overwritten, and Save flushes
	/// everything to disk.
	/// </summary>
	void SavePlayerStats() {
		//GAMES PLAYED TOTAL
		if (gamesPlayedTotal > PlayerPrefs.GetInt("stats_gamesPlayedTotal"))
		{
			PlayerPrefs.SetInt("stats_gamesPlayedTotal", gamesPlayedTotal);
		}

		//GAMES PLAYED LAST SEASSION
		if (gamesPlayedLastSession > PlayerPrefs.GetInt("stats_gamesPlayedLastSession"))
		{
			PlayerPrefs.SetInt("stats_gamesPlayedLastSession", gamesPlayedLastSession);
		}

		//GAME SCORE

		//Zero score gauranteed to be BESTEVER record ;)
		if (lastGameScore > PlayerPrefs.GetInt("stats_bestScoreEver"))
		{
			PlayerPrefs.SetInt("stats_bestScoreEver", lastGameScore);
		}

		if (lastGameScore > PlayerPrefs.GetInt("stats_bestScoreLastSession"))
		{
			PlayerPrefs.SetInt("stats_bestScoreLastSession", lastGameScore);
		}

		//GAME DISTANCE

		//Zero distance gauranteed to be BESTEVER record ;)
		if (lastGameDistance > PlayerPrefs.GetInt("stats_bestDistanceEver"))
		{
			PlayerPrefs.SetInt("stats_bestDistanceEver", lastGameDistance);
		}

		if (lastGameDistance > PlayerPrefs.GetInt("stats_bestDistanceLastSession"))
		{
			PlayerPrefs.SetInt("stats_bestDistanceLastSession", lastGameDistance);
		}

		//GAME GPKM

		//Zero gpkm gauranteed to be BESTEVER record ;)
		if (lastGameGPKM > PlayerPrefs.GetInt("stats_bestGPKMEver"))
		{
			PlayerPrefs.SetInt("stats_bestGPKMEver", lastGameGPKM);
		}

		if (lastGameGPKM > PlayerPrefs.GetInt("stats_bestGPKMLastSession"))
		{
			PlayerPrefs.SetInt("stats_bestGPKMLastSession", lastGameGPKM);
		}

		//remaining last game records
		PlayerPrefs.SetInt("stats_lastGameScore",lastGameScore);
		PlayerPrefs.SetInt("stats_lastGameDistance",lastGameDistance);
		PlayerPrefs.SetInt("stats_lastGameGPKM",lastGameGPKM);

		PlayerPrefs.SetInt("stats_timesDiedFast",timesDiedFast);
		PlayerPrefs.SetInt("stats_timesDied",timesDied);

		//count ADs 
		if (adsViewedBanners > PlayerPrefs.GetInt("stats_adsViewedBanners"))
		{
			PlayerPrefs.SetInt("stats_adsViewedBanners", adsViewedBanners);
		}
		if (adsViewedInterstitial > PlayerPrefs.GetInt("stats_adsViewedInterstitial"))
		{
			PlayerPrefs.SetInt("stats_adsViewedInterstitial", adsViewedInterstitial);
		}
		if (adsViewedRV > PlayerPrefs.GetInt("stats_adsViewedRV"))
		{
			PlayerPrefs.SetInt("stats_adsViewedRV", adsViewedRV);
		}

		PlayerPrefs.Save();
	}

	//CHAMADA DE CONTINUE NOVO JOGO
	public void ContinueGame() {
		// Hiding the panel first stops the countdown in Update, which only runs while the panel is
		// active.
		ExtraLifePanel.transform.gameObject.SetActive(false);
		// If no rewarded ad is ready the offer counts as refused and the run ends.
		if (EasyMobile.Advertising.IsRewardedAdReady())
		{
			EasyMobile.Advertising.ShowRewardedAd();
			adsViewedRV++;
		}
		else
		{
			ExtraLifeNo();
		}
	}

	//Saving the game
	void OnApplicationPause(bool paused)
	{
		// Only the pause transition stores the scene; resuming writes nothing.
		if (paused) {
			PlayerPrefs.SetString("myLastScene",sceneName);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Goes to the Menu scene after the same 0.6-second scaled delay.
	/// </summary>
	public void BackToMenu() {
		StartCoroutine(LoadScene("Menu"));
	}

	//ADS CALLBACKS - THESE CALLS NEED TO BE HERE, AS DIFFERENT INSTANCE WONT RECEIVE CALLBACKS
	void OnEnable()
	{
		// These subscriptions are paired with OnDisable, so a disabled or unloaded manager stops
		// receiving ad events.
		Advertising.InterstitialAdCompleted += InterstitialAdCompletedHandler;
		Advertising.RewardedAdCompleted += RewardedAdCompletedHandler;
		Advertising.RewardedAdSkipped += RewardedAdSkippedHandler;
	}

	void InterstitialAdCompletedHandler(InterstitialAdNetwork network, AdPlacement location)
	{
	}

	void OnDisable()
	{
		Advertising.InterstitialAdCompleted -= InterstitialAdCompletedHandler;
		Advertising.RewardedAdCompleted -= RewardedAdCompletedHandler;
		Advertising.RewardedAdSkipped -= RewardedAdSkippedHandler;
	}

	/// <summary>
	/// Grants the extra life: lifts the car 5 units, marks the continue as used so the next death
	/// skips the offer, and resumes play.
	/// </summary>
	void RewardedAdCompletedHandler (RewardedAdNetwork network, AdPlacement location)
	{
		PlayerCar.transform.position += Vector3.up*5;
		continuedGame = true;
		Time.timeScale = 1.0f;
		gameOver = false;
	}

	void RewardedAdSkippedHandler (RewardedAdNetwork network, AdPlacement location)
	{
		// Skipping the ad counts as refusing the extra life.
		ExtraLifeNo();
	}


}
/// <summary>
/// Plain data for one mission entry; it holds no logic.
/// </summary>
[System.Serializable]
public class GameMissionModel
{
	public int MissionIndex { get; set; }
	public string MissionId { get; set; }
	public string MissionName { get; set; }
	public string MissionText { get; set; }
	public int MissionTargetValue { get; set; }
	public int MissionTargetValueCondition { get; set; }
	public string MissionType { get; set; }
	public bool MissionCompleted { get; set; }
	public string NextMissionId { get; set; }
}
