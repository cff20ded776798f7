using UnityEngine;

/// <summary>
/// Gives the scene's one T. It is looked up on each call, so a reloaded scene gives its own.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	public static T Instance {
		get { return (T)FindObjectOfType (typeof(T)); }
	}
}
