/*
 * Runs a round of play. After a three-second countdown, it scores the player by distance driven
 * along x, updates and saves the best score, and spawns traffic ahead on two timers. Once HeroCar
 * reports a crash, it saves the best score, slides in the game-over panel, and two seconds later
 * slides in the menu panel.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class GameManager : Singleton<GameManager> {
	public GameObject player;
	public GameObject[] cars;
	public UILabel scorelabel,bestlabel;
	public UIPanel menuPanel,gameoverPanel;
	private Vector3 carPosition;
	private float carTimer,copCarTimer;
	private int index;
	private GameObject newcar,copcar;
	private Quaternion rotation;
	private Vector3 copCarPosition;
	private int score;
	private int best;
	private float initplayerx;
	private bool ismenushowed;
	public bool isGameStart;
	// Use this for initialization
	void Start () {
		isGameStart = false;
		carTimer = 1;
		copCarTimer = 3;
		initplayerx = player.transform.position.x;
		// The best score is kept in PlayerPrefs under "Best Score" and starts at 0 when nothing
		// has been saved.
		best = PlayerPrefs.GetInt ("Best Score", 0);
		bestlabel.text = "Best: " + best.ToString ();
		StartCoroutine (Countdown ());
	}

	// The 123 sound, then 3 s later the go sound: the score, the traffic and the hero car's
	// controls start.
	IEnumerator Countdown(){
		SoundManager.Instance.Play123Sound ();
		yield return new WaitForSeconds(3f);
		SoundManager.Instance.PlayGoSound ();
		isGameStart = true;
		player.GetComponent<CarControllerV2> ().canControl = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (isGameStart) {
			if (!player.GetComponent<HeroCar> ().crash) {
				// The score is whole units along x since the start, so a start at 10 and a
				// position of 135.7 give 125.
				score = (int)(player.transform.position.x - initplayerx);
				scorelabel.text = "Score: " + score.ToString ();
				if (score > best) {
					best = score;
					bestlabel.text = "Best: " + best.ToString ();
				}
				carTimer += Time.deltaTime;
				// Every 1.2 s a random car prefab spawns 240 to 299 units ahead of the player. Its
				// local z is then reset to between -8 and -18, and it gets a drive force of 1000
				// to 1999.
				if (carTimer >= 1.2f) {
					carTimer = 0; 
					index = Random.Range (0, cars.Length);
					carPosition.x = player.transform.position.x + Random.Range (240, 300);
					carPosition.y = cars [index].transform.position.y;
					carPosition.z = Random.Range (865, 974);
					rotation = cars [index].transform.rotation;
					newcar = PoolManager.Pools["PlayerPool"].Spawn (cars [index].transform, carPosition, rotation).gameObject;
					newcar.transform.localPosition = new Vector3 (newcar.transform.localPosition.x, newcar.transform.localPosition.y, Random.Range (-8f, -18f));
					newcar.GetComponent<MoveCar> ().force = Random.Range (1000, 2000);

				}
				copCarTimer += Time.deltaTime;
				// Every 3.2 s the first car prefab is spawned further ahead, from 270 to 339
				// units. It gets a random yaw from 30 to 119 degrees and has all rigidbody
				// constraints removed.
				if (copCarTimer >= 3.2f) {
					copCarTimer = 0; 
					index = Random.Range (0, cars.Length);
					copCarPosition.x = player.transform.position.x + Random.Range (270, 340);
					copCarPosition.y = cars [0].transform.position.y;
					copCarPosition.z = Random.Range (865, 974);
					copcar = PoolManager.Pools["PlayerPool"].Spawn (cars [0].transform, copCarPosition, Quaternion.Euler (new Vector3 (0, Random.Range (30, 120), 0))).gameObject;
					copcar.transform.localPosition = new Vector3 (copcar.transform.localPosition.x, copcar.transform.localPosition.y, Random.Range (-8f, -18f));
					copcar.rigidbody.constraints = RigidbodyConstraints.None;
				}
			} else if (!ismenushowed) {
				// The flag makes saving and the panel tween happen once, on the first frame after
				// the crash.
				ismenushowed = true;
				PlayerPrefs.SetInt ("Best Score", best);
				gameoverPanel.GetComponent<TweenPosition> ().PlayForward ();
				Gameover ();
			}
		}
	}

	IEnumerator PrepareAD(){
		// The two waits add up to 2 s before the menu panel tweens in.
		yield return new WaitForSeconds(1.5f);
		yield return new WaitForSeconds(0.5f);
		menuPanel.GetComponent<TweenPosition> ().PlayForward ();
	}
	
	public void Gameover()
	{ 
		StartCoroutine(PrepareAD());
	}
	public void hideAD(){
		// Looks up the object named "GoogleAdMob" on every call and hides its banner.
		GameObject.Find ("GoogleAdMob").GetComponent<GoogleAdMob>().GetBanner().Hide();
	}
}
