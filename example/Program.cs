// Plays the engine's part: builds the Menu and Game scenes in code and drives them from commands
// typed one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program {

	/// <summary>
	/// The car's Body collider, which the gate and crash commands present as the thing that
	/// touched.
	/// </summary>
	static Collider carPart;
	/// <summary>
	/// Turn counters for those commands; BuildGame resets both to 0.
	/// </summary>
	static int nextGate, nextObstacle;

	static void Main() {
		Start("Menu");
		string line;
		// Stops at the end of input, or once Application.Quit has set its flag.
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
			Do(line);
	}

	/// <summary>
	/// The zero-length frame gives each active behaviour Awake, OnEnable, Start and one Update with
	/// deltaTime 0, so the first Show prints the scene before any time passes.
	/// </summary>
	public static void Start(string scene) {
		Engine.scenes["Menu"] = BuildMenu;
		Engine.scenes["Game"] = BuildGame;
		Engine.Boot(scene);
		Engine.Frame(0);
		Show();
	}

	public static void Do(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string command = words.Length > 0 ? words[0] : string.Empty;
		string arg = words.Length > 1 ? words[1] : null;
		// The cast lets ?? join the two types: an active MainMenu, else the GameManager. Its
		// public parameterless methods serve as the buttons for press.
		MonoBehaviour buttons = (MonoBehaviour)Object.FindObjectOfType<MainMenu>() ?? Object.FindObjectOfType<GameManager>();
		// Type.EmptyTypes with the default binding flags matches only a public method that takes
		// no parameters; any other name leaves button null.
		MethodInfo button = arg == null ? null : buttons?.GetType().GetMethod(arg, Type.EmptyTypes);
		float seconds;
		// The invariant culture parses 0.5 with a point in any locale. Frames are 1/64 s: wait 1
		// runs 64, wait 0.02 rounds 1.28 to one, and wait 0.005 runs none.
		if (command == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
			for (int frames = (int)Math.Round(seconds * 64); frames > 0; frames--)
				Engine.Frame(1 / 64f);
		}
		else if (command == "key" && (arg == "return" || arg == "escape"))
			Input.keysDown.Add(arg == "return" ? KeyCode.Return : KeyCode.Escape);
		else if (command == "click" && (arg == null || arg == "ui")) {
			// Frame clears mouseDown and the keys at its end, so a click or key counts only if a
			// wait follows. pointerOverUI stays as this click set it.
			Input.mouseDown = true;
			EventSystem.current.pointerOverUI = arg == "ui";
		}
		else if (command == "press" && button != null)
			button.Invoke(buttons, BindingFlags.DoNotWrapExceptions, null, null, null);
		else if (command == "gate")
			Next(Object.FindObjectsOfType<Gate>(), ref nextGate)?.gameObject.SendMessage("OnTriggerEnter", carPart);
		else if (command == "crash")
			Next(Object.FindObjectsOfType<Obstacle>(), ref nextObstacle)?.gameObject.SendMessage("OnCollisionEnter", new Collision(carPart.gameObject));
		else if (command == "pause")
			foreach (GameObject o in new List<GameObject>(Engine.Objects))
				o.SendMessage("OnApplicationPause", true);
		else
			Console.WriteLine("Unknown command, or one without its argument: " + line);
		Show();
	}

	/// <summary>
	/// Wraps by modulo, in creation order: with three gates, calls 1 to 4 give Gate1, Gate2, Gate3,
	/// Gate1. When nothing matches it gives null, so no message is sent.
	/// </summary>
	static T Next<T>(T[] all, ref int index) where T : Component {
		return all.Length == 0 ? null : all[index++ % all.Length];
	}

	//What a player would see: the scene, each active text, slider, button and panel
	static void Show() {
		List<string> seen = new List<string> { "[" + SceneManager.GetActiveScene().name + "]" };
		foreach (GameObject o in Engine.Objects) {
			// && binds before ||, so this skips inactive objects and those with neither a UI
			// component nor a Canvas, such as the car or a hidden tutorialPanel.
			if (!o.activeInHierarchy || o.GetComponent<UIBehaviour>() == null && o.GetComponent<Canvas>() == null)
				continue;
			string text = o.GetComponent<Text>()?.text ?? o.GetComponent<Slider>()?.value.ToString(CultureInfo.InvariantCulture);
			// Newlines become commas so each scene stays on one output line: ValuesLeft holding 4,
			// 1, 2 and 2 on four lines prints as ValuesLeft: 4, 1, 2, 2.
			seen.Add(text == null ? o.name : o.name + ": " + text.Replace("\n", ", "));
		}
		Console.WriteLine(string.Join(" | ", seen));
	}

	static GameObject Make(string name, Transform parent, bool active = true) {
		GameObject o = new GameObject(name);
		// The parent setter keeps the world position, so a new child stays at the origin: Title
		// under DeathRecordPanel at x 1300 gets a local x of -1300.
		o.transform.parent = parent;
		o.SetActive(active);
		return o;
	}

	static T Add<T>(string name, Transform parent, bool active = true) where T : Component, new() {
		return Make(name, parent, active).AddComponent<T>();
	}

	static void BuildMenu() {
		MainMenu menu = Add<MainMenu>("MainMenu", null);
		menu.UIAnimator = menu.gameObject.AddComponent<Animator>();
		menu.Menu = Add<Canvas>("Menu", null).gameObject;
		menu.muteButtonLine = Add<Image>("muteButtonLine", menu.Menu.transform).gameObject;
		menu.RemoveAdsButton = Add<Button>("RemoveAdsButton", menu.Menu.transform).gameObject;
		Add<Canvas>("ExitGamePanel", menu.Menu.transform, false);
		Add<Music>("Music", null);
	}

	static void BuildGame() {
		GameManager manager = Add<GameManager>("GameManager", null);
		manager.gameOverAudio = manager.gameObject.AddComponent<AudioSource>();
		manager.dieSecondsForNoInterstitial = 20;
		manager.MainCanvas = Add<Canvas>("MainCanvas", null);
		Transform ui = manager.MainCanvas.transform;
		manager.UIAnimator = ui.gameObject.AddComponent<Animator>();
		manager.scoreLabel = Add<Text>("scoreLabel", ui);
		manager.scoreEffect = manager.scoreLabel.gameObject.AddComponent<Animator>();
		manager.timeLabel = Add<Text>("timeLabel", ui);
		manager.distanceLabel = Add<Text>("distanceLabel", ui);
		Add<Slider>("ProgressSlider", ui);
		Add<Image>("thumb_left", ui, false);
		Add<Image>("thumb_right", ui, false);
		Add<Canvas>("tutorialPanel", ui, false);
		manager.ExtraLifeYesText = Add<Text>("ExtraLifeYesText", Add<Canvas>("ExtraLifePanel", ui, false).transform);
		Transform gameOver = Add<Canvas>("GameOverPanel", ui, false).transform;
		manager.gameOverAnimator = gameOver.gameObject.AddComponent<Animator>();
		manager.gameOverScoreLabel = Add<Text>("gameOverScoreLabel", gameOver);
		manager.gameOverBestLabel = Add<Text>("gameOverBestLabel", gameOver);
		manager.gameOverDistanceLabel = Add<Text>("gameOverDistanceLabel", gameOver);
		Add<Button>("RestartGameButton", gameOver);
		Add<Button>("BackToMenu", gameOver);
		Transform deathRecord = Add<Canvas>("DeathRecordPanel", gameOver, false).transform;
		deathRecord.position = new Vector3(1300, 0, 0);
		Add<Text>("Title", deathRecord);
		Add<Text>("Text", deathRecord);
		Transform stats = Add<Canvas>("StatsPanel", ui, false).transform;
		foreach (string name in new[] { "PropsLeft", "PropsRight", "ValuesLeft", "ValuesRight" })
			Add<Text>(name, stats);

		GameObject car = Make("Car", null);
		car.tag = "Player";
		manager.car = car.AddComponent<Car>();
		carPart = Add<Collider>("Body", car.transform);
		Add<WorldGenerator>("WorldGenerator", null);
		Obstacle obstacle = null;
		// Gates go at z 100, 200 and 300, and obstacles 50 further on at x 5. After the loop,
		// obstacle is Obstacle3, the only one that moves.
		for (int i = 1; i <= 3; i++) {
			Gate gate = Add<Gate>("Gate" + i, null);
			gate.transform.position = new Vector3(0, 0, 100 * i);
			gate.scoreAudio = gate.gameObject.AddComponent<AudioSource>();
			gate.gameObject.AddComponent<Collider>();
			obstacle = Add<Obstacle>("Obstacle" + i, null);
			obstacle.transform.position = new Vector3(5, 0, 100 * i + 50);
			obstacle.gameObject.AddComponent<Collider>();
		}
		BasicMovement moving = obstacle.gameObject.AddComponent<BasicMovement>();
		moving.movespeed = 10;
		moving.rotateSpeed = 30;
		nextGate = nextObstacle = 0;
	}
}
