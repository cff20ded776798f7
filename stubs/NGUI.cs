// Stand-in for NGUI, the UI plug-in, which cannot be had here: the widgets the game's scripts use,
// and the position tween.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text;
}

public class UIPanel : MonoBehaviour { }

public class UISprite : MonoBehaviour { }

/// <summary>After PlayForward, moves its object's local position from `from` to `to` over
/// `duration` seconds.</summary>
public class TweenPosition : MonoBehaviour {
	public Vector3 from, to;
	public float duration = 1f;
	float elapsed = -1f;

	public void PlayForward() {
		elapsed = 0f;
	}

	void Update() {
		if (elapsed < 0f) return;
		elapsed += Time.deltaTime;
		transform.localPosition = from + (to - from) * System.Math.Min(1f, elapsed / duration);
	}
}
