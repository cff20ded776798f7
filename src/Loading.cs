/*
 * On start, loads the game scene asynchronously through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class Loading: MonoBehaviour {
	void Start () {
		StartCoroutine(loadScene ());
	}
	IEnumerator loadScene() {
		yield return Application.LoadLevelAsync("game");
	}
}
