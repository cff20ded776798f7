// The start: it does the engine's part. It builds the scenes "logo", "loading" and "game" from the
// game's scripts with the values their inspectors would hold (art is left blank), then plays a
// game as a user would, from the logo screen to game over and back.
using System;
using UnityEngine;
using PathologicalGames;

/// <summary>
/// Each scene is a build action, and the order of AddScene calls sets its index: "logo" is level 0,
/// "loading" 1 and "game" 2. This is why the tests' LoadLevel(2) reloads the game.
/// </summary>
public static class Scenes {
	public static void Register() {
		Engine.AddScene("logo", Logo);
		Engine.AddScene("loading", () => New("Loading").AddComponent<Loading>());
		Engine.AddScene("game", Game);
	}

	/// <summary>
	/// The parent is set before localPosition because the parent setter keeps the world position.
	/// The coordinates given are therefore relative to the parent; for example, (0, 1, 3) under the
	/// hero lies three units ahead of it in the hero's own frame.
	/// </summary>
	static GameObject New(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged") {
		var g = new GameObject(name) { tag = tag };
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static Collider Box(GameObject g, float x, float y, float z) {
		var c = g.AddComponent<Collider>();
		c.size = new Vector3(x, y, z);
		return c;
	}

	static void Logo() {
		New("Start").AddComponent<LogoSceneButton>().type = LogoSceneButton.buttonType.startButton;
		New("More Games").AddComponent<LogoSceneButton>().type = LogoSceneButton.buttonType.moreGameButton;
		New("Exit").AddComponent<LogoSceneButton>().type = LogoSceneButton.buttonType.ExitButton;
		New("Play").AddComponent<Play>();
		New("Store Page").AddComponent<MoreGames>();
		New("Quit").AddComponent<Exit>();
	}

	/// <summary>
	/// A road piece is 12.919 wide in x, the same step the scene uses between pieces, and 30 deep,
	/// centred on the lane at z -13. Its two lamps and two objects are children, so they move with
	/// it.
	/// </summary>
	static Transform Road(int number, float x, bool pooled) {
		var road = New("Road", null, x, 0, -13, "road");
		Box(road, 12.919f, 1, 30);
		var highWay = road.AddComponent<HighWay>();
		highWay.highWayNumber = number;
		highWay.isPooled = pooled;
		highWay.Lamps = new[] { New("Lamp", road.transform, 0, 5, 3), New("Lamp", road.transform, 0, 5, -3) };
		highWay.Objects = new[] { New("Cone", road.transform, 3, 0, 12), New("Sign", road.transform, -3, 0, -12) };
		return road.transform;
	}

	static GameObject Building(Transform side, float x, bool pooled) {
		// The side is chosen by the parent's name: "Right" puts the building at z -45 and any
		// other name at z 20, matching rightPos and leftPos. Both side objects sit at the origin,
		// so local and world positions agree.
		var g = New("Building", side, x, 0, side.name == "Right" ? -45 : 20, "building");
		Box(g, 40, 20, 20);
		var building = g.AddComponent<Building>();
		building.isPooled = pooled;
		building.rightPos = new Vector3(0, 0, -45);
		building.leftPos = new Vector3(0, 0, 20);
		return g;
	}

	/// <summary>
	/// The 90 degree yaw turns local forward (+z) onto world +x, so the throttle force drives along
	/// the road. The collider box ignores rotation, so its 4 units lie along x, the direction of
	/// travel.
	/// </summary>
	static GameObject Car(string name, string tag) {
		var car = New(name, null, 0, 0.5f, -13, tag);
		car.transform.rotation = Quaternion.Euler(0, 90, 0);
		car.AddComponent<Rigidbody>().mass = 1000;
		car.rigidbody.drag = 0.5f;
		Box(car, 4, 1.5f, 2);
		return car;
	}

	/// <summary>
	/// Enemy cars are inactive templates: Find, physics, Start and Awake all skip them, and the
	/// pool spawns active copies.
	/// </summary>
	static GameObject EnemyCar(string name) {
		var car = Car(name, "EnemyCar");
		car.SetActive(false);
		car.AddComponent<MoveCar>();
		return car;
	}

	/// <summary>The game scene, as its scene file would hold it.</summary>
	public static void Game() {
		New("GoogleAdMob").AddComponent<GoogleAdMob>();
		// poolName is set after AddComponent, yet the pool still registers under it, because
		// LoadLevel holds Awake back until the whole scene is built.
		New("PlayerPool").AddComponent<SpawnPool>().poolName = "PlayerPool";

		var hero = Car("HeroCar", "Player");
		hero.AddComponent<CarControllerV2>().engineSound = hero.AddComponent<AudioSource>();
		var heroCar = hero.AddComponent<HeroCar>();
		heroCar.maxHealth = 3000;
		heroCar.fireEffect = New("Fire", hero.transform).AddComponent<ParticleSystem>();
		New("Rear Camera", hero.transform, 0, 1, 1).AddComponent<RearLookAt>().target = New("Rear Target", hero.transform, 0, 1, 3).transform;

		// The cleaner sits behind the car, across the road and both building rows.
		var cleaner = New("Cleaner", hero.transform, 0, 0, -20).AddComponent<CleanerOnMoto>();
		// The car's 90 degree turn maps the child's local -20 in z to 20 behind it in world x. The
		// axis-aligned box is 1 thin in x and 200 across z, from -113 to 87 around the lane, so it
		// spans the roads (z -28 to 2) and both building rows (10 to 30 and -55 to -35).
		var trigger = Box(cleaner.gameObject, 1, 50, 200);
		trigger.isTrigger = true;
		// This places ten pieces at x = -25.838 + 12.919 i, from -25.838 to 90.433. Each
		// assignment overwrites lastroad, so it ends on the tenth piece.
		for (int i = 0; i < 10; i++) cleaner.lastroad = Road(i, -25.838f + 12.919f * i, false).gameObject;
		cleaner.newroad = Road(1, 0, true).gameObject;
		cleaner.newroad.SetActive(false);
		cleaner.leftSide = New("Left").transform;
		cleaner.rightSide = New("Right").transform;
		for (int i = 0; i < 3; i++) {
			// Three buildings per side go at x -40, 2.449 and 44.898; the last pair is kept as
			// each row's last building.
			cleaner.lastleftBuilding = Building(cleaner.leftSide, -40 + 42.449f * i, false);
			cleaner.lastrightBuilding = Building(cleaner.rightSide, -40 + 42.449f * i, false);
		}
		cleaner.buildings = new[] { Building(cleaner.leftSide, 0, true), Building(cleaner.rightSide, 0, true) };
		foreach (var b in cleaner.buildings) b.SetActive(false);

		var manager = New("GameManager").AddComponent<GameManager>();
		manager.player = hero;
		manager.cars = new[] { EnemyCar("Cop Car"), EnemyCar("Car") };
		manager.scorelabel = New("Score").AddComponent<UILabel>();
		manager.bestlabel = New("Best").AddComponent<UILabel>();
		manager.gameoverPanel = New("Game Over", null, 0, 1000).AddComponent<UIPanel>();
		manager.menuPanel = New("Menu", null, 0, -1000).AddComponent<UIPanel>();
		// Neither tween sets its to value, so it stays zero. Once played, each panel slides from
		// its start height, 1000 or -1000, to 0 in half a second.
		foreach (var panel in new[] { manager.gameoverPanel, manager.menuPanel }) {
			var tween = panel.gameObject.AddComponent<TweenPosition>();
			tween.from = panel.transform.localPosition;
			tween.duration = 0.5f;
		}
		var retry = New("Retry", manager.menuPanel.transform);
		retry.AddComponent<RetryButtonEvents>();
		retry.AddComponent<NGUI_ButtonScaleAni>();
		New("Back", manager.menuPanel.transform).AddComponent<ExitButtonEvents>();
		New("Buy", manager.menuPanel.transform).AddComponent<ShopButton>().isBuyButton = true;
		New("Restore", manager.menuPanel.transform).AddComponent<ShopButton>().isRestoreButton = true;

		var sound = New("SoundManager").AddComponent<SoundManager>();
		sound.otherSound = sound.gameObject.AddComponent<AudioSource>();
		sound.clip123 = new AudioClip { name = "123" };
		sound.carSound = New("Car Sound", sound.transform).AddComponent<AudioSource>();
		sound.goClip = new AudioClip { name = "go" };
		sound.crashClip = new AudioClip { name = "crash" };

		var effects = New("PSManager").AddComponent<PSManager>();
		effects.crashEffects = new[] { New("Crash", effects.transform).AddComponent<ParticleSystem>() };
		var fire = New("Fire Effect");
		fire.SetActive(false);
		fire.AddComponent<ParticleSystem>();
		fire.AddComponent<SelfDel>().lifeTime = 2;
		effects.fireEffects = new[] { fire.transform };

		var camera = New("Main Camera").AddComponent<MotorCamera>();
		camera.transform.rotation = Quaternion.Euler(20, 90, 0);
		camera.target = camera.player = hero.transform;
		camera.cameraSwitchView = new[] { New("Top View", hero.transform, 0, 30, 0).transform, New("Side View", hero.transform, 15, 2, 0).transform };
		// Raycast tests the bit of the mask at the collider's layer, so 1 << 8 sees objects on
		// layer 8 alone.
		camera.lineOfSightMask = 1 << 8;
	}
}

public static class Program {
	/// <summary>
	/// GameObject.Find returns only active objects, so the name must belong to one that is active.
	/// </summary>
	static T Find<T>(string name) where T : class => GameObject.Find(name).GetComponent<T>();

	public static void Main() {
		Scenes.Register();
		Application.LoadLevel("logo");
		Console.WriteLine("logo: click Start");
		Find<LogoSceneButton>("Start").Clicked();
		Console.WriteLine("level " + Application.loadedLevel + ": hold the throttle");
		Input.axes["Vertical"] = 1;
		var hero = Find<HeroCar>("HeroCar");
		// The run lasts at most 120 simulated seconds, each made of 50 frames of 0.02 s, and stops
		// after the first second in which the hero crashed.
		for (int second = 1; second <= 120 && !hero.crash; second++) {
			Engine.Step(1);
			Console.WriteLine($"{second,3} s  {Find<UILabel>("Score").text}  {Find<UILabel>("Best").text}");
		}
		Console.WriteLine("crashed: " + hero.crash);
		for (int second = 1; second <= 3; second++) {
			Engine.Step(1);
			Console.WriteLine($"panels' heights: game over {GameObject.Find("Game Over").transform.localPosition.y}, menu {GameObject.Find("Menu").transform.localPosition.y}");
		}
		Console.WriteLine("Best Score saved: " + PlayerPrefs.GetInt("Best Score", 0));
		Find<RetryButtonEvents>("Retry").playgame();
		Engine.Step(0.02f);
		Console.WriteLine("Retry: level " + Application.loadedLevel + ", " + Find<UILabel>("Best").text);
		Find<ExitButtonEvents>("Back").ExitBut();
		Console.WriteLine("Exit: level " + Application.loadedLevel + (GameObject.Find("Start") != null ? ", the logo screen" : ""));
	}
}
