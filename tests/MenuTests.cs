using UnityEngine;
using Xunit;

// The engine stand-in keeps static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests {
	[Fact]
	public void StartButtonLoadsGame() {
		Engine.Reset();
		Engine.AddScene("logo", () => new GameObject("Start").AddComponent<LogoSceneButton>());
		Engine.AddScene("game", () => { });
		Application.LoadLevel("logo");
		GameObject.Find("Start").GetComponent<LogoSceneButton>().Clicked();
		Assert.Equal(1, Application.loadedLevel);
		Assert.Null(GameObject.Find("Start"));
	}
}
