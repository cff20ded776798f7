using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scene {
	public static void Load(string level) {
		// Reset runs before Register and LoadLevel, so the scenes are registered into fresh static
		// state.
		Engine.Reset();
		Scenes.Register();
		Application.LoadLevel(level);
	}
	public static T Find<T>(string name) where T : class => GameObject.Find(name).GetComponent<T>();
}

public class MenuTests {
	[Fact]
	public void StartAndPlayLoadTheGame() {
		Scene.Load("logo");
		Scene.Find<LogoSceneButton>("Start").Clicked();
		Assert.Equal(2, Application.loadedLevel);
		Scene.Load("logo");
		// Play first loads level 1. Level 2 follows only after 0.04 seconds of engine time.
		Scene.Find<Play>("Play").playgame();
		Assert.Equal(1, Application.loadedLevel);
		Engine.Step(0.04f);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void MoreGamesOpenTheStorePage() {
		Scene.Load("logo");
		Scene.Find<LogoSceneButton>("More Games").Clicked();
		Assert.StartsWith("https://play.google.com/store/apps/developer", Application.openedURL);
		// Clearing the URL means the next assertion proves that the store page button set it
		// itself.
		Application.openedURL = null;
		Scene.Find<MoreGames>("Store Page").getMoreGames();
		Assert.StartsWith("https://play.google.com/store/apps/developer", Application.openedURL);
	}

	[Fact]
	public void ExitButtonsQuitOrGoBackToTheLogo() {
		Scene.Load("logo");
		Scene.Find<LogoSceneButton>("Exit").Clicked();
		Assert.True(Application.quit);
		// Resetting the flag lets the Quit button's own call be checked.
		Application.quit = false;
		Scene.Find<Exit>("Quit").ExitBut();
		Assert.True(Application.quit);
		Scene.Load("game");
		Scene.Find<ExitButtonEvents>("Back").ExitBut();
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void RetryReloadsTheCurrentLevel() {
		Scene.Load("game");
		var hero = GameObject.Find("HeroCar");
		Scene.Find<RetryButtonEvents>("Retry").playgame();
		Assert.Equal(2, Application.loadedLevel);
		// A different HeroCar instance shows that the level was really reloaded.
		Assert.NotSame(hero, GameObject.Find("HeroCar"));
	}

	[Fact]
	public void BannerShowsAtStartAndHidesBigAdShowsSometimes() {
		Scene.Load("game");
		var admob = Scene.Find<GoogleAdMob>("GoogleAdMob");
		// The banner is checked only after a 0.02-second step.
		Engine.Step(0.02f);
		Assert.True(admob.GetBanner().shown);
		Scene.Find<GameManager>("GameManager").hideAD();
		Assert.False(admob.GetBanner().shown);
		var retry = Scene.Find<RetryButtonEvents>("Retry");
		// showBigAD does not always show the interstitial, so it is called up to 50 times until it
		// does.
		for (int i = 0; i < 50 && !admob.GetInterstitial().shown; i++) retry.showBigAD();
		Assert.True(admob.GetInterstitial().shown);
	}

	[Fact]
	public void ShopBuysOnlyWhenTheStoreAnswersPaid() {
		Scene.Load("game");
		Scene.Find<ShopButton>("Buy").Clicked();
		Assert.Equal("buy", AppStore.request);
		Scene.Find<ShopButton>("Restore").Clicked();
		Assert.Equal("restore", AppStore.request);
		// With status 0, four seconds pass with no purchase saved and the Buy button still
		// present.
		Engine.Step(4);
		Assert.Equal(0, PlayerPrefs.GetInt("buy", 0));
		Assert.NotNull(GameObject.Find("Buy"));
		try {
			AppStore.status = 1;
			Engine.Step(1);
		} finally {
			AppStore.status = 0;
		}
		Assert.Equal(1, PlayerPrefs.GetInt("buy", 0));
		Assert.Null(GameObject.Find("Buy"));
		Assert.NotNull(GameObject.Find("Restore"));
		// At the next start, Awake hides a bought buy button.
		Application.LoadLevel(2);
		Assert.Null(GameObject.Find("Buy"));
		Assert.NotNull(GameObject.Find("Restore"));
	}

	[Fact]
	public void ButtonGrowsOnPressAndGoesBackOnRelease() {
		Scene.Load("game");
		var button = Scene.Find<NGUI_ButtonScaleAni>("Retry");
		button.buttonPress();
		// A press scales to 1.02, and a release returns to 1.
		Assert.Equal(1.02f, button.transform.localScale.x);
		button.buttonRelease();
		Assert.Equal(1f, button.transform.localScale.x);
	}
}
