/*
 * Recycles road, building and enemy-car objects that enter this trigger, and builds the road ahead
 * as it goes. Each road piece it meets spawns a new piece one segment further along x. Every third
 * road piece may also add a building on each side. The x positions of the last road and buildings
 * are kept as running cursors, seeded in Start from the inspector objects. Everything spawned
 * comes from "PlayerPool" and goes back through its own Recycle.
 */
using UnityEngine;
using PathologicalGames;

public class CleanerOnMoto : MonoBehaviour {
	public GameObject lastroad,newroad;
	public GameObject lastleftBuilding;
	public GameObject lastrightBuilding;
	public GameObject[] buildings;
	private Vector3 lastvec,templastvec;
	private Quaternion rotation;
	private Vector3 lastleftvec,lastrightvec;
	private Vector3 templastleftvec,templastrightvec;
	private int count;
	private int index;
	private Quaternion rotationbuilding;
	public Transform rightSide;
	public Transform leftSide;
	// Use this for initialization
	void Start () {
		lastvec = lastroad.transform.position;
		rotation = lastroad.transform.rotation;
		lastleftvec = lastleftBuilding.transform.position;
		lastrightvec = lastrightBuilding.transform.position;
		rotationbuilding = lastrightBuilding.transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnTriggerEnter(Collider other) {
		if(other.tag == "road"){
			addNewRoad();
			other.GetComponent<HighWay>().Recycle();
		}else if (other.tag=="building"){
			other.GetComponent<Building>().Recycle();
		}
		else if(other.tag == "EnemyCar"){
			other.GetComponent<MoveCar>().Recycle();
		}
	}

	private void addNewRoad(){
		// Road pieces are laid end to end 12.919 units apart on x, so a last piece at x=0 puts the
		// next one at 12.919.
		templastvec = lastvec + new Vector3(12.919f, 0f,0f);
		PoolManager.Pools["PlayerPool"].Spawn(newroad.transform, templastvec , rotation).GetComponent<HighWay>().Init();
		lastvec = templastvec;
		count++;
		// Three road pieces advance 38.757 on x, but a building step is 42.449. This check skips
		// the buildings whenever the left cursor is already 24 or more units past the newest road,
		// so buildings do not drift further and further ahead.
		if(count >= 3){
			count = 0;
			if(lastleftvec.x< lastvec.x+24){
				addBuildingLeft();
				addBuildingRight();
			}
		}
	}
	
	private void addBuildingLeft(){
		index = Random.Range(0,buildings.Length);
		// Only the left cursor also moves 0.5 units back on z at every step; the right cursor
		// keeps its z.
		templastleftvec = lastleftvec + new Vector3(42.449f, 0f,-0.5f);
		lastleftvec = templastleftvec;
		GameObject temp = PoolManager.Pools["PlayerPool"].Spawn(buildings [index].transform, templastleftvec, rotationbuilding).gameObject;
		temp.transform.parent = leftSide;
		// Init receives false here and true on the right side, which tells the Building which side
		// it is on.
		temp.GetComponent<Building> ().Init (false);
		// After Init, x is set back to the cursor value while y and z are kept as they are.
		temp.transform.position = new Vector3 (templastleftvec.x, temp.transform.position.y, temp.transform.position.z);
	}
	
	private void addBuildingRight(){
		index = Random.Range(0,buildings.Length);
		templastrightvec = lastrightvec + new Vector3(42.449f, 0f,0f);
		lastrightvec = templastrightvec;
		GameObject temp = PoolManager.Pools["PlayerPool"].Spawn(buildings [index].transform, templastrightvec, rotationbuilding).gameObject;
		temp.transform.parent = rightSide;
		temp.GetComponent<Building> ().Init (true);
		temp.transform.position = new Vector3 (templastrightvec.x, temp.transform.position.y, temp.transform.position.z );
	}
}
