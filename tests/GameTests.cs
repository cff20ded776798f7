/*
 * Runs the game scene headless with xUnit: each test loads "game", drives it with Engine.Step and
 * the Input tables, then checks positions, labels, sounds, saved prefs and pool use. Simulated
 * time advances in 0.02 s frames, so each step length decides which frame a check falls on, around
 * a countdown that ends between 2.9 and 3.1 s. Helpers spawn enemy cars from the "PlayerPool"
 * pool, read panel heights and move the hero so the cleaner meets further road pieces.
 */
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;
using V = System.Numerics.Vector3;

public class GameTests {
	static HeroCar Hero => Scene.Find<HeroCar>("HeroCar");
	/// <summary>
	/// Spawns an active copy of the inactive "Car" template, turned like the hero so it faces +x;
	/// the pool reuses a despawned copy before making a new one.
	/// </summary>
	static Transform Car(Vector3 at) =>
		PoolManager.Pools["PlayerPool"].Spawn(Scene.Find<GameManager>("GameManager").cars[1].transform, at, Quaternion.Euler(0, 90, 0));
	static float Y(string panel) => GameObject.Find(panel).transform.localPosition.y;

	[Fact]
	public void CountdownThenTheThrottleDrives() {
		Scene.Load("game");
		Input.axes["Vertical"] = 1;
		var sound = Scene.Find<SoundManager>("SoundManager").otherSound;
		// 145 frames keep it inside the countdown, so the car has not moved yet; ten more frames
		// reach "go".
		Engine.Step(2.9f);
		Assert.Equal("123", sound.clip.name);
		Assert.Equal(0, Hero.transform.position.x);
		Assert.Null(Scene.Find<UILabel>("Score").text);
		Engine.Step(0.2f);
		Assert.Equal("go", sound.clip.name);
		Engine.Step(1);
		Assert.True(Hero.transform.position.x > 5);
	}

	[Fact]
	public void ScoreFollowsTheDistanceAndTheBestIsSavedAndShown() {
		Scene.Load("game");
		Input.axes["Vertical"] = 1;
		Engine.Step(5);
		// The int cast truncates the distance, as the label is expected to.
		int score = (int)Hero.transform.position.x;
		Assert.Equal("Score: " + score, Scene.Find<UILabel>("Score").text);
		Assert.Equal("Best: " + score, Scene.Find<UILabel>("Best").text);
		Hero.Damage(3000, Vector3.zero);
		Engine.Step(0.02f);
		Assert.Equal(score, PlayerPrefs.GetInt("Best Score", 0));
		// Level 2 is "game" by registration order.
		Application.LoadLevel(2);
		Engine.Step(0.02f);
		Assert.Equal("Best: " + score, Scene.Find<UILabel>("Best").text);
	}

	[Fact]
	public void TrafficComesAheadFromThePoolDrivesAndCrashes() {
		Scene.Load("game");
		Engine.Step(3.3f);
		var cars = Engine.objects.Where(g => g.activeInHierarchy && g.tag == "EnemyCar").ToList();
		Assert.Equal(2, cars.Count);
		// Both cars arrive parented under the pool's object and more than 200 ahead on x.
		Assert.All(cars, c => Assert.True(c.transform.parent == PoolManager.Pools["PlayerPool"].transform && c.transform.position.x > 200));
		var driving = Car(new Vector3(700, 0.5f, -13));
		var pushed = Car(new Vector3(500, 0.5f, -13));
		var stopped = Car(pushed.position);
		Engine.Step(0.1f);
		Assert.True(driving.rigidbody.velocity.x > 0);
		Assert.Equal(0, stopped.rigidbody.velocity.x);
		Assert.True(pushed.rigidbody.velocity.x > 0);
		// Placed below the road at y -1, this car is expected to turn inactive within six frames.
		var sunk = Car(new Vector3(600, -1, -13));
		Engine.Step(0.12f);
		Assert.False(sunk.gameObject.activeSelf);
	}

	// The cleaner meets the first road piece, then the car is moved on so that it meets the
	// second, and then the third at the caller's next frame.
	static CleanerOnMoto ThirdRoadPiece(float lastLeftBuildingX) {
		var cleaner = Scene.Find<CleanerOnMoto>("Cleaner");
		// Pins the last left building so the next building's position is known: 44.898 + 42.449 =
		// 87.347.
		cleaner.lastleftBuilding.transform.position = new Vector3(lastLeftBuildingX, 0, 20);
		foreach (float x in new[] { 7f, 20f }) {
			Engine.Step(0.02f);
			Hero.transform.position = new Vector3(x, 0.5f, -13);
		}
		return cleaner;
	}

	static bool BuildingAt(Transform side, float x) =>
		Engine.objects.Any(g => g.activeInHierarchy && g.transform.parent == side && System.Math.Abs(g.transform.position.x - x) < 0.01f);

	[Fact]
	public void RoadIsRecycledAndExtendedWithBuildingsOnBothSides() {
		Scene.Load("game");
		float last = Scene.Find<CleanerOnMoto>("Cleaner").lastroad.transform.position.x;
		var placed = new[] { GameObject.Find("Road"), GameObject.Find("Building") };
		var car = Car(new Vector3(-20, 0.5f, -13));
		var cleaner = ThirdRoadPiece(44.898f);
		var roads = Engine.objects.Where(g => g.activeInHierarchy && g.tag == "road").Select(g => g.GetComponent<HighWay>()).ToList();
		Assert.All(roads, r => Assert.All(r.Lamps, l => Assert.Equal(r.highWayNumber % 2 == 1, l.activeSelf)));
		var pooled = roads.Last();
		// With last at 90.433, the pooled piece lands at 90.433 + 2 * 12.919 = 116.271.
		Assert.Equal(last + 2 * 12.919f, pooled.transform.position.x, 2);
		Assert.Empty(placed.Intersect(Engine.objects));
		Assert.False(car.gameObject.activeSelf);
		pooled.Recycle();
		Assert.Contains(pooled.gameObject, Engine.objects);
		pooled.highWayNumber = 2;
		Engine.Step(0.02f);
		Assert.True(pooled.gameObject.activeSelf);
		Assert.Equal(last + 3 * 12.919f, pooled.transform.position.x, 2);
		Assert.All(pooled.Lamps, l => Assert.False(l.activeSelf));
		Assert.True(BuildingAt(cleaner.leftSide, 44.898f + 42.449f));
		Assert.True(BuildingAt(cleaner.rightSide, 44.898f + 42.449f));
	}

	[Fact]
	public void BuildingsAreSkippedWhenTheRowIs24OrMoreAhead() {
		Scene.Load("game");
		// 160 puts the row far ahead, so no building should appear at 202.449.
		var cleaner = ThirdRoadPiece(160f);
		Engine.Step(0.02f);
		Assert.False(BuildingAt(cleaner.leftSide, 160f + 42.449f));
	}

	[Fact]
	public void EachHitCosts1000AndTheLastCrashesOnce() {
		Scene.Load("game");
		Engine.Step(3.1f);
		var control = Hero.GetComponent<CarControllerV2>();
		var crashSound = Scene.Find<SoundManager>("SoundManager").carSound;
		Assert.True(control.engineSound.isPlaying);
		for (int hit = 0; hit < 3; hit++) {
			Assert.False(Hero.crash);
			// Each copy spawns on top of the hero; three such hits reach the 3000 health.
			Car(Hero.transform.position);
			Engine.Step(0.02f);
		}
		Assert.True(Hero.crash);
		Assert.False(control.engineSound.isPlaying);
		Assert.False(control.canControl);
		Assert.Equal("crash", crashSound.clip.name);
		Assert.True(crashSound.isPlaying);
		Assert.True(Hero.fireEffect.isPlaying);
		var effect = Scene.Find<PSManager>("PSManager").crashEffects[0];
		Assert.True(effect.isPlaying);
		Assert.Equal(Hero.transform.position.z, effect.transform.position.z, 2);
		// After the crash, hits cost nothing.
		crashSound.isPlaying = false;
		Car(Hero.transform.position);
		Engine.Step(0.02f);
		Assert.False(crashSound.isPlaying);
	}

	[Fact]
	public void WallScrapeCostsOnlyAfterHalfASecond() {
		Scene.Load("game");
		var wall = new GameObject("Wall") { tag = "wall" };
		wall.AddComponent<Collider>();
		wall.transform.position = Hero.transform.position;
		// 20 frames are under half a second of scraping; ten more frames pass it.
		Engine.Step(0.4f);
		Assert.False(Hero.crash);
		Engine.Step(0.2f);
		Assert.True(Hero.crash);
	}

	[Fact]
	public void GameOverPanelSlidesInThenTheMenu2sLater() {
		Scene.Load("game");
		Engine.Step(3.1f);
		Hero.Damage(3000, Vector3.zero);
		Engine.Step(0.6f);
		Assert.Equal(0, Y("Game Over"));
		// This sentinel is written after the save, and it survives, so nothing saves the best
		// score again.
		PlayerPrefs.SetInt("Best Score", -1);
		Engine.Step(1.3f);
		Assert.Equal(-1000, Y("Menu"));
		Engine.Step(0.7f);
		Assert.Equal(0, Y("Menu"));
		Assert.Equal(-1, PlayerPrefs.GetInt("Best Score", 0));
	}

	[Fact]
	public void CamerasFollowStopShortOfWallsSwitchViewsAndLookBack() {
		Scene.Load("game");
		var camera = Scene.Find<MotorCamera>("Main Camera").transform;
		Vector3 eye = Hero.transform.position + new Vector3(0, 5, 0);
		Engine.Step(0.02f);
		Assert.Equal(5, V.Distance(camera.position, eye), 3);
		var wall = new GameObject("Wall") { layer = 8 };
		wall.AddComponent<Collider>();
		wall.transform.position = eye + (camera.position - eye) * 0.6f;
		Engine.Step(0.02f);
		// The wall's centre is 0.6 of 5 = 3 from the eye; being a unit box, its face lies about
		// 0.5 nearer, hence a distance of about 2.5.
		Assert.Equal(2.5f, V.Distance(camera.position, eye), 1);
		foreach (var view in new[] { "Top View", "Side View", null }) {
			// Each C press moves on one view: top, then side, then back to following.
			Input.keysDown.Add(KeyCode.C);
			Engine.Step(0.02f);
			Assert.Equal(view == null ? 2.5f : 0, V.Distance(camera.position, view == null ? eye : GameObject.Find(view).transform.position), 1);
		}
		var rear = GameObject.Find("Rear Camera").transform;
		// Local forward mapped to -z means the rear camera looks back along the car.
		Assert.Equal(-1, (rear.localRotation * Vector3.forward).z, 3);
	}

	[Fact]
	public void FireEffectComesFromThePoolAndGoesBackAfterItsLifetime() {
		Scene.Load("game");
		Scene.Find<PSManager>("PSManager").PlayFireEffect(new Vector3(50, 1, -13));
		var fire = GameObject.Find("Fire Effect");
		Assert.Equal(50, fire.transform.position.x);
		Assert.True(fire.GetComponent<ParticleSystem>().isPlaying);
		// 105 frames run past the effect's 2 s lifetime.
		Engine.Step(2.1f);
		Assert.False(fire.activeSelf);
	}
}
