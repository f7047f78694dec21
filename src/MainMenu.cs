/*
 * Runs the main menu. Start restores the mute setting, sets up Flurry analytics, hides the
 * remove-ads button when ads are already removed and shows a bottom banner. Enter, or a click away
 * from the UI, loads the Game scene after a short delay, and Escape toggles the exit panel. A
 * completed Remove_Ads purchase removes ads and records the flag that GameManager reads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using EasyMobile;
using FlurrySDK;
using UnityEngine.EventSystems;

public class MainMenu : MonoBehaviour {
	public static MainMenu instance;

	public Animator UIAnimator;                 //Animator responsible for animating main menu UI.
	public GameObject muteButtonLine;
	public GameObject Menu;
	public GameObject RemoveAdsButton;
	public Canvas exitPanel;

	private readonly string FLURRY_API_KEY = "YOUR_FLURRY_API_KEY";
	private readonly string REMOVE_ADS_PRODUCT = "Remove_Ads";

	void Start () {

		// The Audio preference stores 1 for muted, so it is flipped into a volume: a stored 1
		// gives volume 0 and shows the mute line.
		int sound = PlayerPrefs.GetInt("Audio");      //stores sound preference
		sound = sound == 0 ? 1 : 0;                   //ternary operator(a > b ? a : b)
		AudioListener.volume = sound;                 //sound preference persists through saves
		muteButtonLine.SetActive (sound == 0);        //toggle for volume

		exitPanel = Menu.transform.Find ("ExitGamePanel").GetComponent<Canvas>();


		//FLURRY INIT
		new Flurry.Builder()
			.WithCrashReporting(true)
			.WithLogEnabled(true)
			.WithLogLevel(Flurry.LogLevel.VERBOSE)
			.Build(FLURRY_API_KEY);
		Debug.Log("AgentVersion: " + Flurry.GetAgentVersion());
		Debug.Log("ReleaseVersion: " + Flurry.GetReleaseVersion());
		Flurry.SetGender(Flurry.Gender.MALE);
		Flurry.SetReportLocation(true);

		//FLURRY CUSTOM EVENT 'MENU START'
		Flurry.LogEvent("Menu Start");

		//EASY MOBILE
		if(Advertising.IsAdRemoved()) {
			RemoveAdsButton.transform.gameObject.SetActive(false);
		}
		Advertising.ShowBannerAd(BannerAdPosition.Bottom);
	}

	void Update () {
		//Verifica TECLA ENTER ou MOUSE CLICK
		if ( Input.GetKeyDown(KeyCode.Return) || Input.GetMouseButtonDown(0) && EventSystem.current.IsPointerOverGameObject() == false) {
			// A touch that is just beginning on a UI element is left to that element instead of
			// starting the game.
			if (Input.touchCount>0 && Input.GetTouch(0).phase == TouchPhase.Began && EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
			{
			}
			else
			{
				StartGame();
			}
		}

		if ( Input.GetKeyDown(KeyCode.Escape) ) {
			exitPanel.transform.gameObject.SetActive(!exitPanel.transform.gameObject.activeSelf);
		}

	}

	//Muda o Scene para modo de JOGO
	public void StartGame() {
		UIAnimator.SetTrigger("Start");
		StartCoroutine(LoadScene("Game"));
	}

	//Audio Toggle
	public void Mute() {
		// Toggles between full volume and silence and stores the inverse flag, with 1 meaning
		// muted, matching what Start reads.
		AudioListener.volume = AudioListener.volume == 0 ? 1 : 0;
		muteButtonLine.SetActive (AudioListener.volume == 0);
		PlayerPrefs.SetInt("Audio", AudioListener.volume == 0 ? 1 : 0);
	}

	//Scene Manager
	IEnumerator LoadScene(string scene) {
		yield return new WaitForSeconds(0.6f);
		SceneManager.LoadScene (scene);
	}

	/// <summary>
	/// Awake runs before Start, so the Easy Mobile runtime is ready before Start queries ads and
	/// shows the banner.
	/// </summary>
	void Awake () {
		//EASY MOBILE

		if (!EasyMobile.RuntimeManager.IsInitialized())
		{
			EasyMobile.RuntimeManager.Init();
		}	

	}

	public void QuitApp () {
		Application.Quit();
	}

	public void CloseExitPanel () {
		exitPanel.transform.gameObject.SetActive(false);
	}

	void OnApplicationQuit()
	{
	}

	void OnEnable()
	{
		InAppPurchasing.PurchaseCompleted += PurchaseCompletedHandler;
		InAppPurchasing.PurchaseFailed += PurchaseFailedHandler;
	}

	void OnDisable()
	{
		InAppPurchasing.PurchaseCompleted -= PurchaseCompletedHandler;
		InAppPurchasing.PurchaseFailed -= PurchaseFailedHandler;
	}

	public void PurchaseRemoveAds() {
		InAppPurchasing.Purchase(REMOVE_ADS_PRODUCT);
	}

	void PurchaseCompletedHandler(IAPProduct product)
	{
		// Only the remove-ads product is handled; the stored flag is what GameManager reads as
		// iapRemoveAds.
		if (product.Name == REMOVE_ADS_PRODUCT) {
			Advertising.RemoveAds();
			RemoveAdsButton.transform.gameObject.SetActive(false);
			PlayerPrefs.SetInt("stats_iapRemoveAds", 1);
		}
	}

	void PurchaseFailedHandler(IAPProduct product)
	{
		Debug.Log("Purchase of " + product.Name + " failed");
	}
}
