using UnityEngine;

/// <summary>
/// The hero car's controller: while it can drive, the vertical axis is the throttle and the
/// horizontal axis steers, and the engine sound plays.
/// </summary>
public class CarControllerV2 : MonoBehaviour {
	public bool canControl;
	public float power = 20000f;
	public float steerTorque = 500f;
	public AudioSource engineSound;

	void FixedUpdate () {
		if (!canControl)
			return;
		if (!engineSound.isPlaying)
			engineSound.Play ();
		rigidbody.AddRelativeForce (Vector3.forward * power * Input.GetAxis ("Vertical"));
		rigidbody.AddTorque (new Vector3 (0, steerTorque * Input.GetAxis ("Horizontal"), 0));
	}

	public void StopSound () {
		engineSound.Stop ();
	}
}
