/*
 * Drives a traffic car forward with a constant relative force until it hits another enemy car.
 * Pooled cars are despawned and other cars are destroyed, either when they fall below y=0 or when
 * Recycle is called from outside.
 */
using UnityEngine;
using PathologicalGames;

public class MoveCar : MonoBehaviour {

	private bool isCrashed;
	public float force = 6f;
	public bool isPooled=true;
	// Use this for initialization
	void Start () {
		isCrashed = false;
		if (!isPooled) {
			// Non-pooled cars pick a force of 50 to 799 here; pooled cars keep the force they were
			// given.
			force = Random.Range (50, 800);
		}
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if (!isCrashed) {
			rigidbody.AddRelativeForce (Vector3.forward * force);
		}
		// The fall check only runs on every sixth frame.
		if (Time.frameCount % 6 == 0) {
			if (transform.position.y < 0) {
				Recycle ();
			}
		}
	}
	public void Recycle(){
		// Clearing the crash flag lets a pooled car drive again when it is spawned next time.
		isCrashed = false;
		if (isPooled) {
			PoolManager.Pools["PlayerPool"].Despawn(transform);
		}
		else
			Destroy (gameObject);
	}

	void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.tag == "EnemyCar"){
			// The roll is 0 to 9, so only 7, 8 or 9 start the fire effect, about 3 crashes in 10.
			if(Random.Range(0,10)>6){
				PSManager.Instance.PlayFireEffect(transform.position);
			}
			isCrashed = true;
			// The crashed car stops, spins about x, and pushes the other car along its own forward
			// axis with this car's force.
			rigidbody.velocity = Vector3.zero;
			rigidbody.AddTorque(new Vector3(Random.Range(5000,10000),0,0));
			if(collision.rigidbody!=null){
				collision.rigidbody.AddRelativeForce (Vector3.forward * force);
			}
		}
	}
}
