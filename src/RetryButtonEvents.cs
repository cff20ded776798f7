/*
 * Shows the banner ad on start, reloads the current scene on playgame, and shows an interstitial
 * ad when a 0–9 roll exceeds 3.
 */
using UnityEngine;

public class RetryButtonEvents : MonoBehaviour {
	private GoogleAdMob admob;

	public void playgame() {
		Application.LoadLevel (Application.loadedLevel);
	}
	void Awake() {
		admob = GameObject.Find ("GoogleAdMob").GetComponent<GoogleAdMob>();
	}
	void Start() {
		if (admob!=null) {
			admob.GetBanner().Show();
		}
	}

	public void showBigAD() {
		if(Random.Range(0,10)>3 && admob!=null) {
			admob.GetInterstitial().Show();
		}
	}
}
